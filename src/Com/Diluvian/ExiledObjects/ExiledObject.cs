/*
 * Attaches a record of hostable state to an exiled actor and offers it as the value of an
 * emplacement occupant. Awake creates a fresh private struct record, which is handed out through
 * Data and GetValue. Emplacements read and change the record's hosted, lodged and staying-day
 * state through the I_Hostable interface. IsReadyToLeave reports when the staying days run out.
 * Activate(false) calls Exit and then clears the hosted and lodged state, and OnDestroy drops the
 * record.
 */
using Com.Common.ActionHandling;
using Com.Common.Emplacements;
using Com.Diluvian.ActionHandling.Actors;
using Com.Diluvian.ActionHandling.Actors.Exileds;
using Com.Diluvian.Rooms.Hosting;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Com.Diluvian.ExiledObjects 
{
    [RequireComponent(typeof(ExiledActor))]
    public class ExiledObject : EmplacementHandling.EmplacementComponent<I_Hostable>, I_ActorComponent<ExiledActor>
    {

        #region Datas
        /// <summary>
        /// The struct is stored through an interface-typed field, so it is boxed once. Every caller
        /// shares that one box, which means setter calls and OnStayingDayChange subscriptions all
        /// act on the same state.
        /// </summary>
        private Com.Diluvian.Rooms.Hosting.I_Hostable m_Data;

        private struct Str_ExiledData : I_Hostable
        {
            private int m_CurrentStayingDay;
            private bool m_IsHosted;
            private bool m_IsLodged;

            public event Action OnStayingDayChange;

            public int GetStayingDays()
            {
                return m_CurrentStayingDay;
            }

            public bool IsHosted()
            {
                return m_IsHosted;
            }

            public bool IsLodged()
            {
                return m_IsLodged;
            }

            public void SetHosted(bool hosted)
            {
                m_IsHosted = hosted;
            }

            public void SetLodged(bool lodged)
            {
                m_IsLodged = lodged;
            }

            /// <summary>
            /// Stores the given count as the current staying days. The change event fires on every
            /// call, even when the count is unchanged.
            /// </summary>
            public void SetStayingDays(int remainingDays)
            {
                m_CurrentStayingDay = remainingDays;
                OnStayingDayChange?.Invoke();
            }
        }


        public Com.Diluvian.Rooms.Hosting.I_Hostable Data { 
            get
            {
                return m_Data;
            }
            set
            {
                m_Data = value;
            } 
        }
        /// <summary>
        /// True once the staying days fall to zero or below. For example, 1 is not ready, while 0
        /// or -2 is. Reads m_Data, so Awake must have run first.
        /// </summary>
        public bool IsReadyToLeave
        {
            get { return m_Data.GetStayingDays() <= 0; }
        } 
        #endregion
        #region Events
        public event Action OnArrive;
        public event Action OnLeave;
        #endregion

        public virtual void Arrive()
        {
            OnArrive?.Invoke();
        }
        public virtual void Leave()
        {
            OnLeave?.Invoke();
        }

        /// <summary>
        /// Only deactivation does work here; activation has no effect. Exit runs first, and then
        /// the record loses both its hosted and lodged flags and the actor loses its lodged flag.
        /// </summary>
        public void Activate(bool activate)
        {
            if (!activate)
            {
                Exit();
                m_Data.SetHosted(false);
                m_Data.SetLodged(false);
                m_Exiled.IsLodged = false;
            }
        }

        #region Interfaces
        Actor I_ActorComponent.GetActor()
        {
            return m_Exiled;
        }
        public ExiledActor GetActor()
        {
            return m_Exiled;
        }

        public override I_Hostable GetValue()
        {
            return m_Data;
        }

        #endregion

        /// <summary>
        /// Filled in the editor by OnValidate from the required ExiledActor on the same object.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private ExiledActor m_Exiled;

        #region Events
        protected virtual void Awake()
        {
            // Each instance gets its own record with the struct defaults: zero staying days and
            // both flags false.
            m_Data = new Str_ExiledData();
        }

        protected override void OnValidate()
        {
            base.OnValidate();
            if (!m_Exiled)
            {
                m_Exiled = GetComponent<ExiledActor>();
            }
        }

        protected virtual void OnDestroy()
        {
            m_Data = null;
        }
        #endregion
    }
}
