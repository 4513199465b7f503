// Stand-in for UnityEngine.Camera: the main camera and its screen/viewport/world conversions (orthographic, or perspective) over the Screen size; rendering does nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_cameras = new List<Camera>();
        float m_aspect = -1f;

        public Camera() { s_cameras.Add(this); }

        /// <summary>
        /// Starts orthographic here, unlike a new Unity camera, which starts in perspective.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }

        // ---- cameras ----

        // the first enabled camera tagged MainCamera
        public static Camera main
        {
            get
            {
                foreach (Camera c in Live())
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public static void SetupCurrent(Camera cur) { }

        static List<Camera> Live()
        {
            s_cameras.RemoveAll(c => c.m_destroyed);
            var list = new List<Camera>();
            foreach (Camera c in s_cameras)
                if (c.enabled && c.m_gameObject != null && c.m_gameObject.IsLive) list.Add(c);
            return list;
        }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which renders the camera's view at once.
        /// </summary>
        public void Render() { }

        // ---- the picture's size ----

        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
            }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        public float aspect
        {
            get
            {
                if (m_aspect > 0f) return m_aspect;
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set { m_aspect = value; }
        }

        // ---- conversions ----

        // half the view's height at a distance in front of the camera
        float HalfHeight(float distance)
        {
            return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float half = HalfHeight(v.z);
            Vector3 local = new Vector3((v.x * 2f - 1f) * half * aspect, (v.y * 2f - 1f) * half, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float half = HalfHeight(local.z);
            if (half == 0f) half = 1e-6f;
            return new Vector3(local.x / (half * aspect) * 0.5f + 0.5f, local.y / half * 0.5f + 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            Rect p = pixelRect;
            return new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
    }
}
