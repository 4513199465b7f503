// Stand-in for Yodo1U3dCallback (the Yodo1 bridge): the shape of a result callback, a method taking the result text
// (the bridge passes its name to the native side, which calls it back by message).
public class Yodo1U3dCallback
{
    public delegate void onResult(string result);
}
