// Stand-in for the Unity engine (not the real thing): Component, Behaviour, MonoBehaviour and ScriptableObject.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool started;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set { if (enabledFlag == value) return; enabledFlag = value; if (go != null) Engine.Sync(this); }
        }
        public bool isActiveAndEnabled => enabledFlag && go != null && !destroyed && go.activeInHierarchy;
    }

    /// <summary>
    /// Only the Coroutine-object overloads exist here; Unity's MonoBehaviour also has string-name
    /// coroutine overloads, StopAllCoroutines and Invoke.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, routine);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.WakeAsset(so);
            return so;
        }
    }
}
