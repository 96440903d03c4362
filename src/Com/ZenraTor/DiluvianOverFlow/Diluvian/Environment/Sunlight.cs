/*
 * Tints a 2D light by time of day: each day-part event from the DayObject picks a position on a
 * gradient built from four tints, and the light takes that gradient's color. The gradient is
 * rebuilt from the tint fields on every editor validation and saved with the component. Awake
 * activates the DayObject and subscribes; OnDestroy unsubscribes and then deactivates it.
 */
using Com.Diluvian.DayCycleHandling;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

namespace Com.ZenraTor.DiluvianOverFlow.Diluvian.Environment
{
    [RequireComponent(typeof(DayObject), typeof(Light2D))]
    public class Sunlight : MonoBehaviour
    {
        #region Fields / Properties
        [SerializeField, HideInInspector()]
        private DayObject m_DayObject;
        [SerializeField, HideInInspector()]
        private Light2D m_Light;
        [SerializeField]
        protected Color m_Tint_Dawn;
        [SerializeField]
        protected Color m_Tint_SunUp;
        [SerializeField]
        protected Color m_Tint_Dusk;
        [SerializeField]
        protected Color m_Tint_Night;
        [SerializeField, HideInInspector()]
        protected Gradient m_Tint_Gradient;
        #endregion

        #region Methods
        protected virtual void Awake()
        {
            m_DayObject.Activate(true);
            m_DayObject.OnDayPart += DayObject_OnDayPart;
            m_DayObject.OnDayEnd += DayObject_OnDayEnd;
        }

        private void Start()
        {
           
        }

        private void DayObject_OnDayEnd()
        {
        }

        private void DayObject_OnDayPart(E_DayPart dayPart)
        {
            float evaluate_value;

            // Positions match the gradient keys: Dawn 0, Dusk 0.99 and Night 1 give their exact
            // tints and Noon 0.5 the SunUp tint; Morning 0.3 blends three fifths of the way from
            // Dawn to SunUp, and AfterNoon 0.6 about a fifth of the way from SunUp to Dusk.
            switch (dayPart)
            {
                case E_DayPart.Dawn:
                    evaluate_value = 0;
                    break;
                case E_DayPart.Morning:
                    evaluate_value = 0.3f;
                    break;
                case E_DayPart.Noon:
                    evaluate_value = 0.5f;
                    break;
                case E_DayPart.AfterNoon:
                    evaluate_value = 0.6f;
                    break;
                case E_DayPart.Dusk:
                    evaluate_value = 0.99f;
                    break;
                case E_DayPart.Night:
                    evaluate_value = 1f;
                    break;
                // Any other day part falls back to the Dawn tint.
                default:
                    evaluate_value = 0f;
                    break;
            }
            m_Light.color = m_Tint_Gradient.Evaluate(evaluate_value);
        }

        protected virtual void OnValidate()
        {
            if (!m_DayObject)
            {
                m_DayObject = GetComponent<DayObject>();
            }
            if (!m_Light)
            {
                m_Light = GetComponent<Light2D>();
            }

            m_Tint_Gradient = new Gradient();
            // With Dusk at 0.99 and Night at 1, nearly the whole second half of the gradient runs
            // from SunUp to Dusk, and the change to Night happens in the last hundredth.
            var colorKeys = new GradientColorKey[]
            {
                new(this.m_Tint_Dawn, 0),
                new(this.m_Tint_SunUp, 0.5f),
                new(this.m_Tint_Dusk, 0.99f),
                new(this.m_Tint_Night, 1f)
            };
            // Both alpha keys are 1, so the light color stays fully opaque.
            var alphaKeys = new GradientAlphaKey[]
            {
                new(1f,0f),
                new(1f,1f)
            };
            m_Tint_Gradient.SetKeys(colorKeys, alphaKeys);
        }

        protected virtual void OnDestroy()
        {
            m_DayObject.OnDayPart -= DayObject_OnDayPart;
            m_DayObject.OnDayEnd -= DayObject_OnDayEnd;
            m_DayObject.Activate(false);
        }
        #endregion
    }
}
