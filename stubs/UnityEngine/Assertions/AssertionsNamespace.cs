// Stands in for the UnityEngine.Assertions namespace: src/ only names it in a using, so it holds the least that makes it exist.
namespace UnityEngine.Assertions
{
    internal static class AssertionsNamespace
    {
    }
}
