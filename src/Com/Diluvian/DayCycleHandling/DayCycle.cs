/*
 * Static day clock: a day counter and a current day part, moved on by outside calls, with an event
 * raised at each step. A full step is EndDayPart, which raises the exit event and, when leaving
 * Night, the day-end event. StartNextDayPart then moves the part forward or, past Night, starts a
 * new day and goes back to Dawn before raising the enter event.
 */
using System;
using UnityEngine;

namespace Com.Diluvian.DayCycleHandling
{
    public class DayCycle
   {
        #region Fields

        private static E_DayPart m_CurrentDayPart;
        /// <summary>
        /// Starts at zero, so the first StartDay call makes it day 1.
        /// </summary>
        private static int m_CurrentDay = 0;

        public static E_DayPart CurrentDayPart { get => m_CurrentDayPart; }
        public static int CurrentDay { get => m_CurrentDay; }

        public static event Action OnDayStart;
        public static event Action<E_DayPart> OnEnterDayPart;
        public static event Action<E_DayPart> OnExitDayPart;
        public static event Action OnDayEnd;
        #endregion

        #region Methods

        public static void StartDay()
        {
            m_CurrentDay++;
            Debug.Log("Day " + m_CurrentDay + " begins ...");
            OnDayStart?.Invoke();
        }

        public static void StartDayPart(E_DayPart daypart) => OnEnterDayPart?.Invoke(m_CurrentDayPart);

        public static void StartNextDayPart()
        {
            if(m_CurrentDayPart < E_DayPart.Night) m_CurrentDayPart += 1;
            else
            {
                // Runs before the part is reset, so OnDayStart listeners still read Night as the
                // current part.
                StartDay();
                m_CurrentDayPart = E_DayPart.Dawn;
            }

            StartDayPart(m_CurrentDayPart);
        }

        public static void EndDayPart()
        {
            OnExitDayPart?.Invoke(m_CurrentDayPart);

            if(m_CurrentDayPart == E_DayPart.Night)
            {
                EndDay();
            }
        }

        public static void EndDay()
        {
            Debug.Log("End Day");

            OnDayEnd?.Invoke();
        }
        #endregion
   }
}
