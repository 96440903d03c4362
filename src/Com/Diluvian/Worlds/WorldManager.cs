/*
 * Single world controller that drives world actions from the day cycle: at Start it listens to its
 * DayObject and starts the day at dawn, then runs the configured action lists when a day starts,
 * when a given day part begins and when the day ends. Static properties read the characters
 * container and staying durations from the instance, so they need the instance to have woken.
 */
using Com.Common.ActionHandling;
using Com.Diluvian.DayCycleHandling;
using System;
using UnityEngine;

namespace Com.Diluvian.Worlds
{
    [RequireComponent(typeof(DayObject))]
    public class WorldManager : MonoBehaviour, I_ActorComponent
    {
        #region Fields
        private static WorldManager m_Instance;
        #endregion

        #region Fields - Datas
        [Header("DATAS"), SerializeField]
        private int m_StayingDay_Average = 5;
        [SerializeField]
        private int m_StayingDay_Range = 2;
        #endregion

        #region Fields - World Containers
        [Header("World Containers"), SerializeField]
        private Transform m_CharacterContainer;
        #endregion

        #region Fields - Day Cycle
        [Header("DAY OBJECT BEHAVIOR"), SerializeField]
        private SO_WorldAction[] OnDayStart;
        /// <summary>
        /// Every entry whose day part matches runs, in array order, so one part may have several
        /// entries.
        /// </summary>
        [SerializeField]
        private DayPartAction[] OnDayPart;
        [SerializeField]
        private SO_WorldAction[] OnDayEnd;
        #endregion

        #region Fields - Components
        [SerializeField, HideInInspector()]
        private DayObject m_DayObject;
        #endregion

        #region Properties 
        public static int AverageStayingDuration => m_Instance.m_StayingDay_Average;
        /// <summary>
        /// Random.Range with ints excludes its upper bound, hence the +1: average 5 and range 2
        /// give 3 to 7 days inclusive.
        /// </summary>
        public static int RandomStayingDuration
        {
            get
            {
                var minDays = m_Instance.m_StayingDay_Average - m_Instance.m_StayingDay_Range;
                var maxDays = m_Instance.m_StayingDay_Average + m_Instance.m_StayingDay_Range + 1;

                return UnityEngine.Random.Range(minDays, maxDays);
            }
        }

        public static Transform CharactersContainer => m_Instance.m_CharacterContainer;
        public DayObject Day => m_DayObject;
        #endregion

        #region Subclasses
        [Serializable]
        public struct DayPartAction
        {
            public E_DayPart daypart;
            public SO_WorldAction[] actions;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Runs the actions in array order, each receiving this manager.
        /// </summary>
        private void DoActions(SO_WorldAction[] actions)
        {
            for (int i = 0; i < actions.Length; i++)
            {
                actions[i].DoAction(this);
            }
        }

        private void ListenToComponents(bool listen)
        {
            if (listen)
            {
                // The DayObject is activated before the handlers are attached and deactivated only
                // after they are removed.
                m_DayObject.Activate(true);
                Day.OnDayStart += Day_OnDayStart;
                Day.OnDayPart += Day_OnDayPart;
                Day.OnDayEnd += Day_OnDayEnd;

            }
            else
            {
                Day.OnDayStart -= Day_OnDayStart;
                Day.OnDayPart -= Day_OnDayPart;
                Day.OnDayEnd -= Day_OnDayEnd;
                m_DayObject.Activate(false);
            }
        }
        private void Day_OnDayStart() { DoActions(OnDayStart); }
        private void Day_OnDayPart(E_DayPart dayPart) { for (int i = 0; i < OnDayPart.Length; i++) { if (OnDayPart[i].daypart == dayPart) { DoActions(OnDayPart[i].actions); } } }
        private void Day_OnDayEnd() { DoActions(OnDayEnd); }

        public void Activate(bool activate)
        {
            ListenToComponents(activate);
        }

        #region Unity BaseMethods

        private void Awake()
        {
            // A second WorldManager destroys its whole GameObject; only the first stays the
            // instance.
            if (m_Instance) { Destroy(gameObject); return; }
            m_Instance = this;
        }

        private void Start()
        {
            // Handlers are attached before the day and its dawn part are started.
            ListenToComponents(true);
            DayCycle.StartDay();
            DayCycle.StartDayPart(E_DayPart.Dawn);

        }

        private void OnValidate()
        {
            if (!m_DayObject) { m_DayObject = GetComponent<DayObject>(); }
        }


        private void OnDestroy()
        {
            ListenToComponents(false);
            // Only the instance clears the static reference, so a destroyed duplicate leaves it in
            // place.
            if (m_Instance == this) { m_Instance = null; }
        }
        #endregion
        #endregion

        public Actor GetActor()
        {
            return null;
        }
    }

}
