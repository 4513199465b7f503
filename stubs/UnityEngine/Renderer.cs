// Stands in for UnityEngine.Renderer: what draws an object (enabled, sorting, material, bounds, visibility); nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_enabled = true;
        string m_sortingLayerName = "Default";
        int m_sortingOrder;
        Material m_sharedMaterial;
        [NonSerialized] bool m_materialInstanced;
        bool m_hasBounds;
        Bounds m_bounds;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public string sortingLayerName
        {
            get { return m_sortingLayerName; }
            set { m_sortingLayerName = value ?? "Default"; }
        }

        public int sortingOrder
        {
            get { return m_sortingOrder; }
            set { m_sortingOrder = value; }
        }

        // the renderer's own copy of its material, made on first use as the engine does
        public Material material
        {
            get
            {
                if (!m_materialInstanced)
                {
                    Material source = m_sharedMaterial;
                    m_sharedMaterial = source != null ? new Material(source) : new Material(Shader.Find(DefaultShaderName));
                    m_sharedMaterial.name = (source != null ? source.name : DefaultShaderName) + " (Instance)";
                    m_materialInstanced = true;
                }
                return m_sharedMaterial;
            }
            set { m_sharedMaterial = value; m_materialInstanced = true; }
        }

        internal virtual string DefaultShaderName { get { return "Standard"; } }

        // The stand-in has no mesh or sprite geometry: unless the host sets them, the bounds are a box of one
        // unit per unit of scale around the object's position.
        public Bounds bounds
        {
            get
            {
                if (m_hasBounds) return m_bounds;
                Transform t = transform;
                Vector3 s = t.lossyScale;
                return new Bounds(t.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
            set { m_bounds = value; m_hasBounds = true; }
        }

        // seen by a camera: drawn (enabled on an active object) and inside an enabled camera's view
        public bool isVisible
        {
            get
            {
                if (!m_enabled || gameObject == null || !gameObject.activeInHierarchy) return false;
                Bounds b = bounds;
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (!cam.enabled) continue;
                    Vector3 a = cam.WorldToViewportPoint(b.min), c = cam.WorldToViewportPoint(b.max);
                    if (Math.Max(a.x, c.x) >= 0f && Math.Min(a.x, c.x) <= 1f && Math.Max(a.y, c.y) >= 0f && Math.Min(a.y, c.y) <= 1f)
                        return true;
                }
                return false;
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) { }
    }
}
