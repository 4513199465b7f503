// Stand-in for the CodeStage.AntiCheat.ObscuredTypes namespace (Anti-Cheat Toolkit): src/ only names it in a `using`, so it needs only to exist.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class NamespaceMarker { }
}
