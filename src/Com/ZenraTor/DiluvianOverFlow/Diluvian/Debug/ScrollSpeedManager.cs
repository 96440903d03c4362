/*
 * Debug panel that writes the slider's value into the input field as text whenever the slider
 * moves, and parses the field's text as a float when editing ends.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Com.ZenraTor.DiluvianOverFlow.Diluvian.Debug
{
    public class ScrollSpeedManager : MonoBehaviour
    {
        [SerializeField]
        private MainCamera m_Camera;
        [SerializeField]
        private Slider m_Slider;
        [SerializeField]
        private InputField m_Text;

        public void OnValueChange(float value)
        {
            m_Text.text = value.ToString();
        }

        public void OnInputChange(string value)
        {
            float.TryParse(value, out float result);
        }

        private void Awake()
        {
            // Listeners are added in Awake, so they are in place even while this component is
            // disabled.
            m_Text.onEndEdit.AddListener(OnInputChange);
            m_Slider.onValueChanged.AddListener(OnValueChange);
        }

        private void OnDestroy()
        {
            m_Slider.onValueChanged.RemoveListener(OnValueChange);
        }
    }
}
