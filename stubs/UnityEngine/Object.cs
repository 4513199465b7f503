// Stand-in for UnityEngine.Object: name, Instantiate (copies the object tree and its components' fields), Destroy at the end of the frame, Find*, and the null check that treats destroyed objects as null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;

        [NonSerialized] int m_instanceId = ++s_nextId;
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] string m_name = "";

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_destroyed); }
        public override int GetHashCode() { return m_instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // ---- Instantiate ----

        public static Object Instantiate(Object original) { return Instantiate(original, null, false); }
        public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return CloneAndPlace(original, parent, instantiateInWorldSpace, null, null);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return CloneAndPlace(original, null, true, position, rotation);
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        static Object CloneAndPlace(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcGo == null && srcComp != null) srcGo = srcComp.gameObject;
            if (srcGo == null)
            {
                // a plain asset (material, text...): a shallow copy
                Object copy = (Object)original.MemberwiseClone();
                // The clone shares the original's lists, arrays and class instances, whereas Unity
                // copies an asset's serialized data, so Unity's clone gets its own.
                copy.m_instanceId = ++s_nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject root;
            GameObject.s_holdMessages++;
            try
            {
                root = CloneTree(srcGo, map);
                foreach (var pair in map)
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, map);
                Transform t = root.transform;
                Transform src = srcGo.transform;
                if (parent != null) t.SetParent(parent, false);
                if (position.HasValue)
                {
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
                else if (parent == null || worldStays)
                {
                    // where the original is in the world (with a parent and no world space: its local values)
                    t.position = src.position;
                    t.rotation = src.rotation;
                }
                root.name = srcGo.name + "(Clone)";
            }
            finally { GameObject.s_holdMessages--; }
            root.AddToScene();
            root.WakeTree();
            if (srcComp != null) return map[srcComp];
            return root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_activeSelf = src.m_activeSelf;
            if (src.transform is RectTransform) go.AddComponent(typeof(RectTransform));
            Transform st = src.transform, t = go.transform;
            map[src] = go;
            map[st] = t;
            t.m_localPosition = st.m_localPosition;
            t.m_localRotation = st.m_localRotation;
            t.m_localScale = st.m_localScale;
            foreach (Component c in src.m_components)
            {
                if (c is Transform) continue;
                Component copy = go.AddComponent(c.GetType());
                map[c] = copy;
            }
            foreach (Transform child in st.m_children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(t, false);
            }
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> CopiedFields(Type type)
        {
            List<FieldInfo> list;
            if (s_fields.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field that is not marked NonSerialized is copied, including
                    // private ones, whereas Unity copies only public fields and those marked
                    // SerializeField. In Unity, a private unmarked field keeps its initializer
                    // value in the clone.
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    list.Add(f);
                }
            s_fields[type] = list;
            return list;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopiedFields(src.GetType()))
            {
                object v = f.GetValue(src);
                object nv;
                if (CopyValue(v, f.FieldType, map, out nv)) f.SetValue(dst, nv);
            }
        }

        // false: the field is not copied (the copy keeps what its constructor gave it)
        static bool CopyValue(object v, Type declared, Dictionary<Object, Object> map, out object result)
        {
            result = v;
            if (v == null) return true;
            // The copy follows the value's runtime type, whereas Unity without SerializeReference
            // writes a field by its declared type, so a subclass instance comes back as the
            // declared class there.
            Type type = v.GetType();
            // Structs are copied as they stand, so an Object reference inside a struct still
            // points into the original tree, where Unity remaps it to the clone.
            if (type.IsValueType || v is string) return true;
            Object o = v as Object;
            if (o != null)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) result = mapped;
                return true;
            }
            if (type.IsArray)
            {
                Array a = (Array)v;
                Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
                // Elements are remapped but not copied, so an array or list of serializable class
                // instances shares those instances with the original, where Unity gives the clone
                // its own copies.
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v;
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object e in l) copy.Add(Remap(e, map));
                result = copy;
                return true;
            }
            if (type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && !type.Namespace.StartsWithOrdinal("System"))
            {
                // as the engine: the parameterless constructor where there is one, else none runs
                object copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(v, copy, map);
                result = copy;
                return true;
            }
            return false;
        }

        static object Remap(object e, Dictionary<Object, Object> map)
        {
            Object o = e as Object;
            Object mapped;
            if (o != null && map.TryGetValue(o, out mapped)) return mapped;
            return e;
        }

        // ---- Destroy ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            FrameLoop.QueueDestroy(obj, Time.time + Math.Max(0f, t));
        }
        public static void DestroyImmediate(Object obj) { DestroyNow(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null) { go.DestroyTree(); return; }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                c.gameObject.RemoveComponent(c);
                return;
            }
            obj.m_destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            // Marks the top of target's hierarchy without any message, whereas Unity logs a
            // warning when target is not a root object or on one.
            if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
            return result;
        }
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (Component c in go.m_components)
                    if (type.IsInstanceOfType(c)) result.Add(c);
            }
            return result.ToArray();
        }
    }

    static class StringExt
    {
        public static bool StartsWithOrdinal(this string s, string prefix) { return s != null && s.StartsWith(prefix, StringComparison.Ordinal); }
    }
}
