// Stands in for UnityEngine.Canvas: the root of a UI tree, with its sorting order and the camera it renders for.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        int m_sortingOrder;
        Camera m_worldCamera;

        public int sortingOrder { get { return m_sortingOrder; } set { m_sortingOrder = value; } }
        public Camera worldCamera { get { return m_worldCamera; } set { m_worldCamera = value; } }

        // brings every canvas's layout up to date; the stand-in lays nothing out, so there is nothing pending
        public static void ForceUpdateCanvases() { }
    }
}
