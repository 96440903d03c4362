/*
 * Component that passes DayCycle's static events on to every registered instance, and each
 * instance raises its own events. Instances register through Activate in a static registry keyed
 * by object type. The first registration builds the registry and hooks the static relay handlers.
 * The removal that empties it unhooks them and drops the registry. Subclasses override the
 * protected virtual hooks and call base so the instance events still fire.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Com.Common.ActionHandling;

namespace Com.Diluvian.DayCycleHandling
{
    [RequireComponent(typeof(Actor))]
    public class DayObject : MonoBehaviour, I_ActorComponent
    {
        #region Fields

        [SerializeField] protected E_DayObjectType m_DayObjectType;

        [SerializeField, HideInInspector] private Actor m_Actor;

        /// <summary>
        /// One list per object type, made for the seven values 0 to 6; null while no instance is
        /// registered.
        /// </summary>
        private static Dictionary<E_DayObjectType, List<DayObject>> m_DayObjects;

        /// <summary>
        /// Counts by walking every list and returns 0 when the registry is null, which Activate
        /// uses to decide when to build or drop it.
        /// </summary>
        private static int InstancesCount
        {
            get
            {
                int count = 0;
                if (m_DayObjects != null) foreach (var list in m_DayObjects.Values) foreach (var dayObject in list) count++;
                return count;
            }
        }

        public event Action OnDayStart;
        public event Action<E_DayPart> OnDayPart;
        public event Action<E_DayPart> OnDayPartEnd;
        public event Action OnDayEnd;
        #endregion

        #region Methods

        private static void InitializeDayObjects()
        {
            m_DayObjects = new Dictionary<E_DayObjectType, List<DayObject>>();
            // All seven lists are made up front so the relay handlers and Add/Remove can index any
            // type from 0 to 6 directly.
            for (int i = 0; i <= 6; i++) m_DayObjects.Add((E_DayObjectType)i, new List<DayObject>());

            DayCycle.OnDayStart += DayCycle_OnDayStart;
            DayCycle.OnEnterDayPart += DayCycle_OnEnterDayPart;
            DayCycle.OnExitDayPart += DayCycle_OnExitDayPart;
            DayCycle.OnDayEnd += DayCycle_OnDayEnd;
        }

        private static void ClearDayObjects()
        {
            m_DayObjects = null;

            DayCycle.OnDayStart -= DayCycle_OnDayStart;
            DayCycle.OnEnterDayPart -= DayCycle_OnEnterDayPart;
            DayCycle.OnExitDayPart -= DayCycle_OnExitDayPart;
            DayCycle.OnDayEnd -= DayCycle_OnDayEnd;
        }

        protected virtual void StartDay() => OnDayStart?.Invoke();

        protected virtual void StartDayPart(E_DayPart dayPart) => OnDayPart?.Invoke(dayPart);

        protected virtual void EndDayPart(E_DayPart dayPart) => OnDayPartEnd?.Invoke(dayPart);
        
        protected virtual void EndDay() => OnDayEnd?.Invoke();

        private void AddDayObject(E_DayObjectType type)
        {
            // The Contains check stops duplicates, so activating the same instance twice leaves a
            // single entry.
            if (!m_DayObjects[type].Contains(this)) m_DayObjects[type].Add(this);
        }

        private void RemoveDayObject(E_DayObjectType type)
        {
            if (m_DayObjects[type].Contains(this)) m_DayObjects[type].Remove(this);
        }
        #endregion

        #region Events
        /// <summary>
        /// Each relay handler walks types 0 to 6 in order and each list from its end, so an
        /// instance that removes itself during the call does not make the loop skip another.
        /// </summary>
        protected static void DayCycle_OnDayStart()
        {
            for (int i = 0; i <= 6; i++)
            {
                List<DayObject> list = m_DayObjects[(E_DayObjectType)i];

                for (int j = list.Count - 1; j >= 0; j--)
                {
                    list[j].StartDay();
                }
            }
        }

        protected static void DayCycle_OnEnterDayPart(E_DayPart dayPart)
        {
            for (int i = 0; i <= 6; i++)
            {
                List<DayObject> list = m_DayObjects[(E_DayObjectType)i];

                for (int j = list.Count - 1; j >= 0; j--)
                {
                    list[j].StartDayPart(dayPart);
                }
            }
        }

        private static void DayCycle_OnExitDayPart(E_DayPart dayPart)
        {
            for (int i = 0; i <= 6; i++)
            {
                List<DayObject> list = m_DayObjects[(E_DayObjectType)i];

                for (int j = list.Count - 1; j >= 0; j--)
                {
                    list[j].EndDayPart(dayPart);
                }
            }
        }

        protected static void DayCycle_OnDayEnd()
        {
            for (int i = 0; i <= 6; i++)
            {
                List<DayObject> list = m_DayObjects[(E_DayObjectType)i];

                for (int j = list.Count - 1; j >= 0; j--)
                {
                    list[j].EndDay();
                }
            }
        }

        public void Activate(bool activate)
        {
            if (activate)
            {
                // The registry is built only when the count is zero, before this instance is
                // added, so only the first registration builds it.
                if (InstancesCount == 0) InitializeDayObjects();

                AddDayObject(m_DayObjectType);
            }
            else
            {
                RemoveDayObject(m_DayObjectType);

                // After the last removal the registry becomes null and the DayCycle handlers are
                // removed, so a later Activate(true) builds it again.
                if (InstancesCount == 0) ClearDayObjects();
            }
        }

        public Actor GetActor() => m_Actor;

        /// <summary>
        /// Caches the required Actor sibling in the editor so GetActor returns a serialized
        /// reference.
        /// </summary>
        protected virtual void OnValidate()
        {
            if (!m_Actor) m_Actor = GetComponent<Actor>();
        }
        #endregion
    }
}
