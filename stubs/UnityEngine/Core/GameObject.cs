// Stand-in for the Unity engine: GameObject, its component list, activation and lookups by name/tag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal string m_Tag = "Untagged";
        internal int m_Layer;
        internal bool m_Active = true, m_Asset, m_Kept;

        internal GameObject(bool withTransform)
        {
            m_Name = "New Game Object";
            Engine.objects.Add(this);
        }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components) : this(false)
        {
            m_Name = name;
            var tt = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            Attach((Component)Activator.CreateInstance(tt, true));
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is Transform t && ReferenceEquals(m_Transform, null)) m_Transform = t;
            Engine.components.Add(c);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Unity throws when a tag that is not defined in its tag list is assigned; this setter
        /// stores any string, and CompareTag and the tag finders below also accept any tag.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        /// <summary>
        /// Unity logs an error for a layer outside 0 to 31; this setter stores any int.
        /// </summary>
        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        public bool CompareTag(string t) => m_Tag == t;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy
        {
            get { for (var t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent) if (!t.gameObject.m_Active) return false; return !m_Destroyed; }
        }
        internal bool IsAsset => m_Transform.root.gameObject.m_Asset;
        public void SetActive(bool value)
        {
            if (m_Active == value || m_Destroyed) return;
            m_Active = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(m_Transform)) return m_Transform;
                return m_Transform.ReplaceWith((Transform)Activator.CreateInstance(type, true));
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (need != null && !need.IsAbstract && GetComponent(need) == null) AddComponent(need);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => InChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren<T>(includeInactive).ToArray();
        /// <summary>
        /// Unity skips inactive objects here by default; this walk returns the first match on any
        /// ancestor, active or not.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
        IEnumerable<T> InChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in m_Components.ToArray()) if (c is T t) yield return t;
            foreach (var ch in m_Transform.m_Children.ToArray())
                foreach (var t in ch.gameObject.InChildren<T>(includeInactive)) yield return t;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.IsLive(this) || !activeInHierarchy) return;
            bool found = false;
            foreach (var c in m_Components.ToArray()) found |= Engine.Send(c, methodName, value, value != null);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        static IEnumerable<GameObject> Active() => Engine.objects.ToArray().Where(g => Engine.IsLive(g) && g.activeInHierarchy);
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (var g in Active())
            {
                var t = g.m_Transform;
                int i = parts.Length - 1;
                for (; i >= 0 && !ReferenceEquals(t, null); i--, t = t.m_Parent)
                {
                    if (rooted && i == 0) break;
                    if (t.gameObject.m_Name != parts[i]) break;
                }
                if ((rooted && i == 0 && ReferenceEquals(t, null)) || (!rooted && i < 0)) return g;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => Active().FirstOrDefault(g => g.m_Tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Active().Where(g => g.m_Tag == tag).ToArray();
    }
}
