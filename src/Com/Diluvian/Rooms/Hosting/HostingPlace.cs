/*
 * Container of hosting emplacements that accepts only hostables not yet hosted. It shows a fire
 * camp while any of its emplacements is occupied.
 */
using Com.Common.Emplacements;
using Com.Diluvian.ResourceHandling;
using UnityEngine;

namespace Com.Diluvian.Rooms.Hosting
{
    public class HostingPlace : EmplacementContainer<I_Hostable>
    {
        [SerializeField]
        protected GameObject m_FireCamp;
        protected override bool CheckContainerAvailability(Occupant<I_Hostable> occupant)
        {
            return !occupant.GetValue().IsHosted();
        }

        protected override void DoEmptyEmplacement(Emplacement<I_Hostable> emplacement)
        {
            // As in StoringRoom, the leaving occupant is still counted in Occupants here. A count
            // of 1 therefore means the last guest is leaving, which turns the fire off.
            if (Occupants.Count <= 1)
            {
                m_FireCamp.SetActive(false);
            }
        }

        protected override void DoFillEmplacement(Emplacement<I_Hostable> emplacement)
        {
            if (!m_FireCamp.activeSelf)
            {
                m_FireCamp.SetActive(true);
            }
        }

        private void Start()
        {
            m_FireCamp.SetActive(false);
        }
    }
}
