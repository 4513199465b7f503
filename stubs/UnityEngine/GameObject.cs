// Stand-in for UnityEngine.GameObject: name, tag, layer, active flags, components, Find by name/tag, and the SendMessage family; scene objects are the ones the frame loop drives.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        static readonly List<GameObject> s_scene = new List<GameObject>();
        internal static int s_holdMessages;     // > 0 while Instantiate builds a copy

        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_inScene;
        internal bool m_dontDestroyOnLoad;
        string m_tag = "Untagged";
        Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            AddToScene();
            if (components != null)
                foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_tag; }
            // Any non-empty string is kept and CompareTag only compares strings, so a misspelt tag
            // silently never matches; Unity gives an error for a tag not defined in the tag
            // manager, both when setting it and in CompareTag.
            set { m_tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }
        public bool CompareTag(string tag) { return m_tag == tag; }

        // ---- active flags ----

        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.gameObject.m_activeSelf) return false;
                return true;
            }
        }
        internal bool IsLive { get { return m_inScene && !m_destroyed && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            if (value)
            {
                m_activeSelf = true;
                WakeTree();
            }
            else
            {
                if (IsLive) SendDisable(this);
                m_activeSelf = false;
            }
        }

        // OnDisable for every enabled, awoken component of the tree that is active now; coroutines stop.
        static void SendDisable(GameObject go)
        {
            if (!go.m_activeSelf) return;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) mb.StopAllCoroutines();
                if (c.m_awoken && c.IsEnabledBehaviour) Messages.Send(c, "OnDisable", null, false);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray()) SendDisable(child.gameObject);
        }

        // Awake (once) and OnEnable for the components of the tree that are now active in the scene.
        internal void WakeTree()
        {
            if (s_holdMessages > 0 || !IsLive) return;
            WakeObject(this);
        }

        static void WakeObject(GameObject go)
        {
            if (!go.m_activeSelf || go.m_destroyed) return;
            foreach (Component c in go.m_components.ToArray())
                WakeComponent(c);
            foreach (Transform child in go.m_transform.m_children.ToArray()) WakeObject(child.gameObject);
        }

        internal static void WakeComponent(Component c)
        {
            if (c.m_destroyed || !c.gameObject.IsLive) return;
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                Messages.Send(c, "Awake", null, false);
            }
            if (c.IsEnabledBehaviour && c.gameObject.IsLive && !c.m_destroyed) Messages.Send(c, "OnEnable", null, false);
        }

        // ---- scene membership ----

        internal void AddToScene()
        {
            if (m_inScene) return;
            m_inScene = true;
            s_scene.Add(this);
            foreach (Transform child in m_transform.m_children) child.gameObject.AddToScene();
        }

        // a prefab handed to Resources: out of the scene, no messages
        internal void RemoveFromScene()
        {
            if (m_inScene) { m_inScene = false; s_scene.Remove(this); }
            foreach (Transform child in m_transform.m_children) child.gameObject.RemoveFromScene();
        }

        internal static List<GameObject> SceneObjects() { return new List<GameObject>(s_scene); }

        internal void DestroyTree()
        {
            if (m_destroyed) return;
            if (IsLive) SendDisable(this);
            DestroyMarked();
            if (m_transform.m_parent != null) m_transform.m_parent.m_children.Remove(m_transform);
            m_transform.m_parent = null;
        }

        void DestroyMarked()
        {
            foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.DestroyMarked();
            foreach (Component c in m_components.ToArray())
            {
                if (c.m_awoken && m_inScene) Messages.Send(c, "OnDestroy", null, false);
                c.m_destroyed = true;
            }
            m_destroyed = true;
            if (m_inScene) { s_scene.Remove(this); m_inScene = false; }
        }

        internal void RemoveComponent(Component c)
        {
            if (c.m_destroyed) return;
            if (IsLive && c.m_awoken)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) mb.StopAllCoroutines();
                if (c.IsEnabledBehaviour) Messages.Send(c, "OnDisable", null, false);
                Messages.Send(c, "OnDestroy", null, false);
            }
            c.m_destroyed = true;
            m_components.Remove(c);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            if (c is Transform) ReplaceTransform((Transform)c);
            else m_components.Add(c);
            // (a copy made by Instantiate gets the original's components instead)
            if (s_holdMessages == 0)
                foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                {
                    // Only the first type a RequireComponent names is added here, and abstract
                    // types, Collider2D and Collider are skipped; Unity also adds the second and
                    // third types the attribute can name.
                    Type t = req.m_Type0;
                    if (t != null && !t.IsAbstract && t != typeof(Collider2D) && t != typeof(Collider) && GetComponent(t) == null) AddComponent(t);
                }
            if (s_holdMessages == 0) WakeComponent(c);
            return c;
        }

        // a RectTransform takes the place of the plain Transform
        void ReplaceTransform(Transform t)
        {
            Transform old = m_transform;
            t.m_localPosition = old.m_localPosition;
            t.m_localRotation = old.m_localRotation;
            t.m_localScale = old.m_localScale;
            t.m_children.AddRange(old.m_children);
            foreach (Transform child in t.m_children) child.m_parent = t;
            t.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = t;
            m_components[m_components.IndexOf(old)] = t;
            m_transform = t;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in m_transform.m_children)
            {
                if (!includeInactive && !child.gameObject.m_activeSelf) continue;
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            if (includeInactive || activeInHierarchy) CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }
        void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            list.AddRange(GetComponents(type));
            foreach (Transform child in m_transform.m_children)
                if (includeInactive || child.gameObject.m_activeSelf)
                    child.gameObject.CollectInChildren(type, includeInactive, list);
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            // The walk also returns a component from an inactive parent or from this object when
            // it is inactive; Unity's GetComponentInParent without includeInactive returns
            // components only from active objects.
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return Cast<T>(GetComponentsInParent(typeof(T), includeInactive)); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            for (Transform t = m_transform; t != null; t = t.m_parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents(type));
            return list.ToArray();
        }

        static T[] Cast<T>(Component[] all)
        {
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)(object)all[i];
            return result;
        }

        // ---- find ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool path = name.Contains("/");
            string trimmed = name.TrimStart('/');
            foreach (GameObject go in s_scene.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (!path)
                {
                    if (go.name == name) return go;
                    continue;
                }
                // a path: from a root (leading '/') or from any object
                if (name.StartsWith("/") && go.m_transform.m_parent != null) continue;
                string first = trimmed.Split('/')[0];
                if (go.name != first) continue;
                string rest = trimmed.Substring(first.Length).TrimStart('/');
                Transform found = rest.Length == 0 ? go.m_transform : go.m_transform.Find(rest);
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = SendToObject(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (Transform t = m_transform; t != null; t = t.m_parent)
                received |= t.gameObject.SendToObject(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // the message goes to every behaviour of an active object that has the method (disabled ones too, as the engine does)
        bool SendToObject(string methodName, object value)
        {
            if (m_destroyed || !activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in m_components.ToArray())
                if (!c.m_destroyed) received |= Messages.Send(c, methodName, value, true);
            return received;
        }
    }
}
