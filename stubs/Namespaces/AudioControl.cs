// Stand-in for the AudioControl namespace (an audio plug-in): src/ only names it in a `using`, so it needs only to exist.
namespace AudioControl
{
    internal static class NamespaceMarker { }
}
