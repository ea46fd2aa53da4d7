// Stand-in for the Unity engine: Object (names, destroyed == null rule, Instantiate as deep copy, Destroy, Find).
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Engine objects with Unity's destroyed-equals-null rule, where Destroy only queues the object
    /// on Engine.destroyQueue with a due time and Instantiate copies a whole GameObject tree,
    /// re-pointing every reference into the tree at the copies. The copy follows its own field
    /// rules rather than Unity's serializer.
    /// </summary>
    public class Object
    {
        internal string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public int GetInstanceID() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => o == null ? m_Destroyed : ReferenceEquals(this, o);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        internal static bool Dead(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
        public static bool operator ==(Object a, Object b) { bool da = Dead(a), db = Dead(b); return da || db ? da && db : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static Object Instantiate(Object original) => Clone(original, null, true, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (Dead(obj) || IsAsset(obj)) return;
            Engine.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, t)));
        }
        static bool IsAsset(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.gameObject;
            if (ReferenceEquals(g, null) || !g.IsAsset) return false;
            Debug.LogError("Destroying assets is not permitted to avoid data loss.");
            return true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (!Dead(go)) go.transform.root.gameObject.m_Kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => Found(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) => Found(type).ToArray();
        static IEnumerable<Object> Found(Type type)
        {
            foreach (var go in Engine.objects.ToArray())
            {
                if (!Engine.IsLive(go) || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- Instantiate: deep copy of the GameObject tree, fields inside the tree re-pointed to the copies ----
        static readonly object Skip = new object();

        static Object Clone(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (ReferenceEquals(src, null))
            {
                // An object with no GameObject, such as a ScriptableObject, is copied shallowly
                // here, so reference fields like lists and arrays stay shared with the original,
                // unlike Unity, which makes a serialized deep copy.
                var o = (Object)original.MemberwiseClone();
                o.m_Destroyed = false;
                o.m_Name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.suspend++;
            try
            {
                root = CopyTree(src, null, map);
                foreach (var pair in map.ToArray()) if (pair.Key is Component c) CopyFields(c, pair.Value, c.GetType(), typeof(Component), map);
                root.m_Name = src.name + "(Clone)";
                var t = root.transform;
                if (!Dead(parent)) t.SetParent(parent, false);
                if (hasPose) { t.position = pos; t.rotation = rot; }
                else if (worldStays && !ReferenceEquals(src.transform.m_Parent, null)) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            }
            finally { Engine.suspend--; }
            Engine.RefreshTree(root);
            return original is Component oc ? (Object)map[oc] : root;
        }

        static GameObject CopyTree(GameObject src, GameObject parentCopy, Dictionary<object, object> map)
        {
            var g = new GameObject(false) { m_Name = src.m_Name, m_Tag = src.m_Tag, m_Layer = src.m_Layer, m_Active = src.m_Active };
            map[src] = g;
            foreach (var c in src.m_Components)
            {
                if (c.m_Destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(cc);
                map[c] = cc;
            }
            if (parentCopy != null) { g.transform.m_Parent = parentCopy.transform; parentCopy.transform.m_Children.Add(g.transform); }
            foreach (var child in src.transform.m_Children) CopyTree(child.gameObject, g, map);
            return g;
        }

        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<object, object> map)
        {
            foreach (var f in Fields(type, stop))
            {
                if (Plain(f.FieldType)) { if (from != to) f.SetValue(to, f.GetValue(from)); continue; }
                var v = CopyValue(f.GetValue(from), map);
                if (v != Skip) f.SetValue(to, v);
            }
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        /// <summary>
        /// Private fields are copied too unless marked NonSerialized, unlike Unity's Instantiate,
        /// which copies only public fields and fields marked SerializeField, so a private field set
        /// at run time survives cloning here but not in Unity.
        /// </summary>
        static FieldInfo[] Fields(Type type, Type stop)
        {
            if (s_Fields.TryGetValue(type, out var fs)) return fs;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && t != stop && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)) l.Add(f);
            return s_Fields[type] = l.ToArray();
        }

        static readonly Dictionary<Type, bool> s_Plain = new Dictionary<Type, bool>();
        static bool Plain(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (!t.IsValueType) return false;
            if (s_Plain.TryGetValue(t, out var p)) return p;
            s_Plain[t] = true;
            return s_Plain[t] = Fields(t, typeof(ValueType)).All(f => Plain(f.FieldType));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Delegate) return Skip;
            if (t.IsValueType)
            {
                // A struct type without the Serializable attribute is still copied whole by value
                // here, whereas Unity's serializer leaves such a field at its default in the copy.
                if ((t.Attributes & TypeAttributes.Serializable) == 0) return v;
                CopyFields(v, v, t, typeof(ValueType), map);
                return v;
            }
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a && t.GetArrayRank() == 1)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map); na.SetValue(e == Skip ? null : e, i); }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var e in (IList)v) { var c = CopyValue(e, map); nl.Add(c == Skip ? null : c); }
                return nl;
            }
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System"))
            {
                var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                CopyFields(v, n, t, typeof(object), map);
                return n;
            }
            return Skip;
        }
    }
}
