// Part of the plain stand-in for the Unity engine: Object (identity, null-on-destroy, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{

    public class Object
    {
        static int nextId;
        int m_InstanceID = ++nextId;
        string m_Name = "";
        internal bool m_Destroyed;

        /// <summary>
        /// The name stays readable after the object is destroyed in this stub; Unity throws a
        /// MissingReferenceException when the name of a destroyed object is read.
        /// </summary>
        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public int GetInstanceID() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o == null ? IsNull(this) : ReferenceEquals(this, o); }
        public override int GetHashCode() { return m_InstanceID; }

        // ---- Instantiate ----
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An object that is neither a GameObject nor a component is copied with
                // MemberwiseClone. Arrays, lists and other reference fields stay shared with the
                // original, and non-serialized fields are copied too. Unity clones such an object
                // through serialization, which gives it its own copies of serialized lists and
                // arrays.
                var copy = (Object)original.MemberwiseClone();
                copy.m_InstanceID = ++nextId;
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Engine.suspend++;
            GameObject root;
            try
            {
                root = CloneTree(srcGo, map);
                foreach (var pair in map)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
                root.name = srcGo.name + "(Clone)";
                if (parent != null)
                {
                    root.transform.SetParent(parent, worldStays);
                }
                if (position.HasValue)
                {
                    root.transform.position = position.Value;
                    root.transform.rotation = rotation.Value;
                }
            }
            finally
            {
                Engine.Resume();
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform.GetType());
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform)
            {
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                    }
                }
            }
        }

        // what Unity serializes: public or [SerializeField] fields, not [NonSerialized], readonly or const, of a type it can
        // store; the clone keeps its own initial value of any other field
        static bool IsSerialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral
                && CanSerialize(f.FieldType);
        }

        static bool CanSerialize(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // Nested containers such as int[][] or List<List<int>> pass this check and are
                // copied. Unity does not serialize nested containers, so in Unity the clone keeps
                // its own initial value of such a field.
                return CanSerialize(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && CanSerialize(t.GetGenericArguments()[0]);
            }
            return t.IsClass && t.IsSerializable && t != typeof(object) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is Object o)
            {
                return map.TryGetValue(o, out var m) ? m : o;
            }
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                }
                return na;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v)
                {
                    nl.Add(CopyValue(e, map, depth));
                }
                return nl;
            }
            if (depth < 10 && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = Activator.CreateInstance(type);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                Engine.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.m_DontDestroy = true;
            }
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindAll(type).FirstOrDefault(); }

        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in Engine.sceneObjects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (var c in go.components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }
    }
}
