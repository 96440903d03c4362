// Stand-in for the Unity engine's UI and events (and for TextMeshPro), not the real thing.
// Nothing is drawn: every value is kept so the game and the host can read it back; the host clicks a
// button with button.onClick.Invoke().
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call wired in the Inspector: a method of a Unity object, found by name (serialized, so clones keep it,
    // retargeted at the clone when the target is inside the cloned hierarchy).
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        private List<Delegate> m_Calls = new List<Delegate>();

        // Host side: wires target.methodName as the Inspector does.
        public void AddPersistentListener(Object target, string methodName)
            => (m_PersistentCalls ??= new List<PersistentCall>()).Add(new PersistentCall { target = target, methodName = methodName });

        protected void AddCall(Delegate call) { if (call != null) (m_Calls ??= new List<Delegate>()).Add(call); }
        protected void RemoveCall(Delegate call) => m_Calls?.RemoveAll(c => c.Equals(call));

        // Persistent calls first, then runtime listeners, as Unity; listeners added during the call wait for the next one.
        protected void InvokeAll(object[] args, Action<Delegate> run)
        {
            foreach (var pc in (m_PersistentCalls ?? new List<PersistentCall>()).ToArray())
            {
                if (pc == null || pc.target == null || string.IsNullOrEmpty(pc.methodName)) continue;
                MethodInfo m = FindMethod(pc.target.GetType(), pc.methodName, args.Length);
                if (m == null) { Debug.LogError("UnityEvent: no method " + pc.methodName + " on " + pc.target); continue; }
                m.Invoke(pc.target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
            }
            if (m_Calls == null) return;
            foreach (var call in m_Calls.ToArray())
                if (!(call.Target is Object o) || o != null) run(call); // skips listeners of destroyed objects, as Unity

        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MethodInfo noArgs = null;
            for (Type t = type; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(flags))
                {
                    if (m.Name != name) continue;
                    int n = m.GetParameters().Length;
                    if (n == argCount) return m;
                    if (n == 0 && noArgs == null) noArgs = m;
                }
            return noArgs;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke() => InvokeAll(Array.Empty<object>(), c => ((UnityAction)c)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 }, c => ((UnityAction<T0>)c)(arg0));
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour { }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        // As Unity's: the value is clamped, and onValueChanged fires only when it changes.
        public float value { get => m_Value; set => Set(value); }

        private void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = "";
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text { get => m_Text; set => m_Text = value ?? ""; }
        // The host ends an edit with inputField.text = s; inputField.onEndEdit.Invoke(s).
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
    }
}

namespace TMPro
{
    using UnityEngine.UI;

    // Stand-in for TextMeshPro (not the real thing).
    public class TMP_Text : MaskableGraphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
