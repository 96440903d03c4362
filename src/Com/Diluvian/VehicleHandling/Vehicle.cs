/*
 * Fills a vehicle with passengers: Activate(true) caches the vehicle's own hostable occupant, and
 * CreatePassengers then spawns one passenger per emplacement from the pool, giving each the
 * vehicle's staying days before it enters.
 */
using Com.Common.Emplacements;
using Com.Diluvian.ActionHandling.Actors.Exileds.Characters;
using Com.Diluvian.ExiledObjects;
using Com.Diluvian.ExiledObjects.Generation;
using Com.Diluvian.Rooms.Hosting;
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.VehicleHandling
{
    public class Vehicle : EmplacementContainer<I_Hostable>, I_ActorComponent
    {
        #region Fields
        [SerializeField]
        protected SO_ExiledPool m_PassengerPool;
        protected Occupant<I_Hostable> m_Hostable_self;
        #endregion

        #region Methods
        public void CreatePassengers()
        {
            // One passenger per emplacement: a vehicle with three emplacements spawns three
            // passengers.
            for (int i = 0; i < Emplacements.Count; i++)
            {
                var passenger = m_PassengerPool.Create();
                // m_Hostable_self is null until Activate(true) has run, so calling this earlier
                // throws.
                passenger.GetValue().SetStayingDays(m_Hostable_self.GetValue().GetStayingDays());
                passenger.Enter(this);
            }
        }
        public void Activate(bool activate)
        {
            if (activate)
            {
                // Looks up the occupant on the same GameObject; deactivating keeps the cached one.
                m_Hostable_self = GetComponent<Occupant<I_Hostable>>();
            }
        }
        public Actor GetActor()
        {
            return null;
        }

        protected override bool CheckContainerAvailability(Occupant<I_Hostable> occupant)
        {
            return false;
        }

        protected override void DoFillEmplacement(Emplacement<I_Hostable> emplacement)
        {
        }

        protected override void DoEmptyEmplacement(Emplacement<I_Hostable> emplacement)
        {
        }
        #endregion
    }
}
