// Stand-in for the Unity engine (not the real thing): the GameObject, its components and its active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true, isPrefab;
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = new Transform();
            Engine.Attach(this, m_Transform);
            Engine.RegisterGameObject(this);
            if (components != null) foreach (var t in components) AddComponent(t);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted and compared here, whereas Unity rejects a tag that is not
        /// defined in the project, with an error both when it is set and in CompareTag.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) => this.tag == tag;

        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.parent) if (!t.gameObject.activeSelfFlag) return false;
                return true;
            }
        }
        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Engine.AddComponent(this, type);

        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy) { var c = GetComponent<T>(); if (c != null) return c; }
            foreach (var child in m_Transform.children)
            {
                var c = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (c != null) return c;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }
        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy) foreach (var c in components) if (c is T t) list.Add(t);
            foreach (var child in m_Transform.children) child.gameObject.CollectInChildren(list, includeInactive);
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = m_Transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
    }
}
