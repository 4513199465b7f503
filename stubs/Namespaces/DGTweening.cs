// Stand-in for the DG.Tweening namespace (DOTween): src/ only names it in a `using`, so it needs only to exist.
namespace DG.Tweening
{
    internal static class NamespaceMarker { }
}
