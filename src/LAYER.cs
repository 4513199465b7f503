// physics layers the code compares by number
public enum LAYER
{
    TRAP = 12,
}
