using Com.Common.GUI;
using UnityEngine;

namespace Com.Diluvian.DayCycleHandling.UI
{
    public class DayUI : DayObject
    {
        #region Fields

        [SerializeField] private UIValue_Float m_CurrentDayRenderer;
        [SerializeField] private UIValue_Text m_CurrentDayPartRender;

        [SerializeField] private DayWheel m_DayWheel;
        #endregion

        #region Methods

        public void OnButtonClick()
        {
            // Clicks are ignored while the wheel turns, so one phase cannot be ended twice.
            if (!m_DayWheel.IsRotating)
            {
                // On dit au DayCycle que notre phase est terminée. (Ca arrête toutes les actions lancées.)
                DayCycle.EndDayPart();

                // On monte le cadran => Quand c'est terminé, on envoit un Callback sur DayCycle pour passer à la phase suivante.
                m_DayWheel.GoToNextStep(DayCycle.StartNextDayPart); 
            }
        }
        #endregion

        #region Overridden methods

        protected override void StartDay()
        {
            base.StartDay();

            // Reads the static day counter, which StartDay has already incremented.
            m_CurrentDayRenderer.Value = DayCycle.CurrentDay;
        }

        protected override void StartDayPart(E_DayPart dayPart)
        {
            base.StartDayPart(dayPart);

            // Shows the static current part rather than the argument; both match since DayCycle
            // passes its own value.
            m_CurrentDayPartRender.Text = DayCycle.CurrentDayPart.ToString();
        }
        #endregion


        #region Unity lifecycle

        protected void Awake() => Activate(true);

        protected void OnDestroy() => Activate(false);
        #endregion
    }
}
