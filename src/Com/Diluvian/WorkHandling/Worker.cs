/*
 * Worker part of a character that takes up an occupation in a room: PreviewWork hands
 * StartOccupation to the construction manager as the callback for the current room's work area,
 * StartOccupation enters the room's occupation component and raises OnHired, and later
 * DoOccupation and EndOccupation only raise events for behaviours. The occupant value is whatever
 * SetOccupation last stored, null before that.
 */
using Com.Common.ActionHandling;
using Com.Diluvian.ActionHandling.Actors.Exileds.Characters;
using Com.Diluvian.EmplacementHandling;
using Com.Diluvian.GlobalDatas;
using System;
using UnityEngine;

namespace Com.Diluvian.WorkHandling
{
    [RequireComponent(typeof(CharacterActor))]
    public class Worker : EmplacementComponent<I_OccupationHandler>, I_ActorComponent<CharacterActor>
    {
        #region Fields
        [SerializeField, HideInInspector()]
        private CharacterActor m_Actor;
        private I_OccupationHandler m_Occupation;

        public event Action OnHired;
        public event Action OnDoOccupation;
        public event Action OnStopOccupation;
        #endregion

        #region Fields - Callbacks
        public void SetOccupation(I_OccupationHandler occupation)
        {
            m_Occupation = occupation;
        }
        #endregion

        #region Fields - Methods
        public void StartOccupation(Room room)
        {
            m_Actor.DisplayDescription(false);
            // Entering comes before OnHired so listeners see the worker already placed.
            Enter(room.GetRoomComponent<I_OccupationHandler>());

            OnHired?.Invoke();
        }
        public void DoOccupation()
        {
            OnDoOccupation?.Invoke();
        }
        public void EndOccupation()
        {
            OnStopOccupation?.Invoke();
        }
        public void PreviewWork()
        {
            ConstructionManager.LaunchWorkArea(m_Actor.CurrentRoom, StartOccupation);
        }
        #endregion

        #region Interface Methods
        /// <summary>
        /// Deactivating the actor takes the worker out of its emplacement; activating does nothing
        /// here.
        /// </summary>
        public void Activate(bool activate) { if (!activate) { Exit(); } }
        Actor I_ActorComponent.GetActor() => m_Actor;
        public CharacterActor GetActor() => m_Actor;
        #endregion
        #region Unity Base Methods
        /// <summary>
        /// Base validation runs first, then the required CharacterActor is cached.
        /// </summary>
        protected override void OnValidate() { base.OnValidate(); if (!m_Actor) { m_Actor = GetComponent<CharacterActor>(); } }
        #endregion

        #region Override Methods of Occupant
        public override I_OccupationHandler GetValue()
        {
            return m_Occupation;
        }

        #endregion
    }
}
