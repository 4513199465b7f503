// Stand-in for the GA_SDK namespace (GameAnalytics SDK): src/ only names it in a `using`, so it needs only to exist.
namespace GA_SDK
{
    internal static class NamespaceMarker { }
}
