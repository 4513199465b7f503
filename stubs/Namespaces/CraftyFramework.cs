// Stand-in for the CraftyFramework namespace (a plug-in framework): src/ only names it in a `using`, so it needs only to exist.
namespace CraftyFramework
{
    internal static class NamespaceMarker { }
}
