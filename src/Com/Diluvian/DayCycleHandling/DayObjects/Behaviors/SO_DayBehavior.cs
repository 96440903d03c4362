/*
 * Asset that maps a DayObject's day events to configured action lists. Activate hooks its four
 * handlers to a component's events, or unhooks them. After that, a day start, part start, part end
 * or day end on that component runs the matching actions through DoActions.
 */
using Com.Common.ActionHandling;
using Com.Diluvian.DayCycleHandling;
using System;
using UnityEngine;

namespace Com.Diluvian.DayCycleHandling.DayObjects.Behaviors
{
    [CreateAssetMenu(menuName = "ActionHandling/Behaviours/Day Object")]
    public class SO_DayBehavior : SO_Behaviour<DayObject>
    {
        /// <summary>
        /// One entry pairs a day part with its start and end actions; several entries may name the
        /// same part.
        /// </summary>
        [Serializable]
        public struct DayPartAction
        {
            public E_DayPart daypart;

            public SO_ActionHandler[] m_StartDayPartActions;
            public SO_ActionHandler[] m_EndDayPartActions;
        }


        #region Fields

        [SerializeField] private SO_ActionHandler[] m_OnDayStartActions;

        [SerializeField] private DayPartAction[] m_OnDayPartActions;

        [SerializeField] private SO_ActionHandler[] m_OnDayEndActions;
        #endregion

        #region Methods
        public void DayObject_OnDayStart() => DoActions(m_OnDayStartActions);

        public void DayObject_OnDayPart(E_DayPart dayPart)
        {
            // Every entry whose part matches runs its start actions, in array order; a part with
            // no entry runs nothing.
            for (int i = 0; i < m_OnDayPartActions.Length; i++)
            {
                if (m_OnDayPartActions[i].daypart == dayPart) DoActions(m_OnDayPartActions[i].m_StartDayPartActions);
            }
        }

        private void DayObject_OnDayPartEnd(E_DayPart dayPart)
        {
            for (int i = 0; i < m_OnDayPartActions.Length; i++)
            {
                // Same matching as for part starts, but runs the end actions.
                if (m_OnDayPartActions[i].daypart == dayPart) DoActions(m_OnDayPartActions[i].m_EndDayPartActions);
            }
        }

        public void DayObject_OnDayEnd() => DoActions(m_OnDayEndActions);
        
        protected override void Activate(bool activate, DayObject component)
        {
            if (activate)
            {
                component.OnDayStart += DayObject_OnDayStart;
                component.OnDayPart += DayObject_OnDayPart;
                component.OnDayPartEnd += DayObject_OnDayPartEnd;
                component.OnDayEnd += DayObject_OnDayEnd;
            }
            else
            {
                component.OnDayStart -= DayObject_OnDayStart;
                component.OnDayPart -= DayObject_OnDayPart;
                component.OnDayPartEnd -= DayObject_OnDayPartEnd;
                component.OnDayEnd -= DayObject_OnDayEnd;
            }
        }
        #endregion
    }
}
