/*
 * Slot for a hostable that shows an occupied marker and a staying-day counter. DoFill subscribes
 * to the occupant's day changes and shows the marker. DoEmpty unsubscribes and hides the marker,
 * so the counter tracks only the current occupant.
 */
using Com.Common.Emplacements;
using Com.Common.GUI;
using Com.Diluvian.ResourceHandling;
using UnityEngine;

namespace Com.Diluvian.Rooms.Hosting
{
    public class HostingEmplacement : Emplacement<I_Hostable>
    {
        [SerializeField]
        private GameObject m_OccupatedRenderer;
        [SerializeField]
        protected UIValue_Float m_DayRenderer;
        private void Hostable_OnStayingDayChange()
        {
            // Negative counts display as 0; for example, -1 days shows 0.
            m_DayRenderer.SetValue(Mathf.Max(Occupant.GetValue().GetStayingDays(), 0));
        }
        protected override bool CheckAvailability(Occupant<I_Hostable> occupant)
        {
            return true;
        }

        public override void DoEmpty()
        {
            Occupant.GetValue().OnStayingDayChange -= Hostable_OnStayingDayChange;
            m_OccupatedRenderer.SetActive(false);
        }
        public override void DoFill()
        {
            I_Hostable data = Occupant.GetValue();
            data.OnStayingDayChange += Hostable_OnStayingDayChange;
            // The first value comes straight from the occupant; only later updates pass through
            // the clamp above.
            m_DayRenderer.SetValue(data.GetStayingDays());
            m_OccupatedRenderer.SetActive(true);
        }

        /// <summary>
        /// With no occupant, the counter can be hidden but is never shown, so hovering an empty
        /// slot displays nothing.
        /// </summary>
        public void DisplayStayingDays(bool display)
        {
            if (Occupant != null)
            {
                m_DayRenderer.Show = display;
            }
            else if(!display)
            {
                m_DayRenderer.Show = false;
            }
        }

        private void Start()
        {
            m_OccupatedRenderer.SetActive(false);
            m_DayRenderer.Show = false;
        }
    }
}
