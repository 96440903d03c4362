// Stand-in for the Unity engine (not the real thing): the base object, Instantiate, Destroy and the null semantics.
namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        /// <summary>
        /// Ids count up from 1, unlike Unity, which gives objects created at runtime negative
        /// instance IDs.
        /// </summary>
        readonly int m_Id = ++s_NextId;
        string m_Name = "";
        internal bool destroyed, awoken, enabledCalled;

        public Object() { Engine.RegisterObject(this); }

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value;
        public int GetInstanceID() => m_Id;

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        static bool Same(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return Same(this, other as Object);
        }
        public override int GetHashCode() => m_Id;
        public override string ToString() => destroyed ? "null" : $"{name} ({GetType().FullName})";

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false, null, null);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
    }
}
