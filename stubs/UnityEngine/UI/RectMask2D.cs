// Stands in for UnityEngine.UI.RectMask2D: clips the UI under it to its rectangle, for raycasts too (Graphic.Contains).
namespace UnityEngine.UI
{
    public class RectMask2D : MonoBehaviour
    {
    }
}
