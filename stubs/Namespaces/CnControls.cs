// Stand-in for the CnControls namespace (CN Controls, on-screen joystick): src/ only names it in a `using`, so it needs only to exist.
namespace CnControls
{
    internal static class NamespaceMarker { }
}
