// Stands in for UnityEngine.Sprite: a named image asset (no pixels).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}
