// Stand-in for the Unity engine (not the real thing): Time, Debug, Resources, Application, JsonUtility, yield
// instructions, serialization callbacks and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.DeltaTime;
        public static float time => (float)Engine.time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
        /// <summary>
        /// Warnings and errors go to standard output with a text prefix, unlike Unity, which
        /// records them in its log with their own log type and a stack trace.
        /// </summary>
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        // The game ships no Resources folder: nothing is found.
        public static T Load<T>(string path) where T : Object => null;
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            using (var doc = JsonDocument.Parse(json)) return Read(doc.RootElement, type);
        }
        static object Read(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (t.IsPrimitive) return Convert.ChangeType(e.ValueKind == JsonValueKind.String ? (object)e.GetString() : e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                if (e.ValueKind == JsonValueKind.Array) foreach (var item in e.EnumerateArray()) list.Add(Read(item, et));
                if (!t.IsArray) return list;
                var a = Array.CreateInstance(et, list.Count); list.CopyTo(a, 0); return a;
            }
            // A type derived from Object gives null here, unlike Unity's JsonUtility, which throws
            // when asked to create a new instance of such a type.
            if (typeof(Object).IsAssignableFrom(t) || e.ValueKind != JsonValueKind.Object) return null;
            var obj = Activator.CreateInstance(t, true);
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
                        && e.TryGetProperty(f.Name, out var v) && !typeof(Object).IsAssignableFrom(f.FieldType))
                        f.SetValue(obj, Read(v, f.FieldType));
            // The result is returned without calling OnAfterDeserialize, unlike Unity's
            // JsonUtility, which calls it on types that implement ISerializationCallbackReceiver.
            return obj;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal long lastFrame;
        internal bool done;
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
            : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public readonly string oldName;
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
    }
}

namespace UnityEngine.Playables
{
    // src imports this namespace without using anything from it; a type is needed for the namespace to exist.
    internal static class NamespaceAnchor { }
}
