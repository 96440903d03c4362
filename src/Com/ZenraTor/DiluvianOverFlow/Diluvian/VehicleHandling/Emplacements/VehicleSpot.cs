/*
 * Emplacement for hostable occupants that shows an "occupied" object while filled and hides it
 * while empty. The object is hidden again each time the spot is enabled.
 */
using Com.Common.Emplacements;
using Com.Diluvian.Rooms.Hosting;
using UnityEngine;

namespace Com.ZenraTor.DiluvianOverFlow.Diluvian.VehicleHandling.Emplacements
{
    public class VehicleSpot : Emplacement<I_Hostable>
    {
        [SerializeField]
        private GameObject m_OccupiedRenderer;

        /// <summary>
        /// Always true, so availability never refuses an occupant here.
        /// </summary>
        protected override bool CheckAvailability(Occupant<I_Hostable> occupant)
        {
            return true;
        }

        public override void DoEmpty()
        {
            m_OccupiedRenderer.SetActive(false);
        }

        public override void DoFill()
        {
            m_OccupiedRenderer.SetActive(true);
        }

        private void OnEnable()
        {
            m_OccupiedRenderer.SetActive(false);
        }

    }
}
