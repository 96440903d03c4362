/*
 * Dial that turns a quarter turn per step and keeps the icon about to come into view set to the
 * day part two steps ahead. GoToNextStep starts a DOTween rotation and queues a callback. When the
 * tween completes, StopRotating advances the index, clears the flag, then runs and discards the
 * queued callbacks.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Diluvian.DayCycleHandling.UI
{
    public class DayWheel : DayObject
    {
        [SerializeField] private Image[] m_DayPartsIcons;
        /// <summary>
        /// Passed to DORotate as the tween duration.
        /// </summary>
        [SerializeField] private float m_RotationSpeed = 10f;
        [SerializeField] private AnimationCurve m_Curve;

        private bool m_IsRotating = false;
        private int m_CurrentIndex = 0;

        private event Action OnRotationEnd;


        public bool IsRotating { get => m_IsRotating; }

        private void StopRotating()
        {
            // The index wraps 0, 1, 2, 3, 0, one step per quarter turn.
            if (m_CurrentIndex < 3) m_CurrentIndex++;
            else m_CurrentIndex = 0;

            m_IsRotating = false;

            OnRotationEnd?.Invoke();
            // Cleared after running, so each callback fires once.
            OnRotationEnd = null;
        }

        /// <summary>
        /// With four icons and index 3, this picks icon (3 + 2) % 4 = 1.
        /// </summary>
        private Image GetHiddenIcon() => m_DayPartsIcons[(m_CurrentIndex + 2) % m_DayPartsIcons.Length];

        /// <summary>
        /// Wraps over the enum's name count; with four names, value 3 gives (3 + 2) % 4 = 1.
        /// </summary>
        private E_DayPart GetAfterNextDayPart(E_DayPart dayPart) => (E_DayPart)((int)(dayPart + 2) % Enum.GetNames(typeof(E_DayPart)).Length);

        protected override void StartDayPart(E_DayPart dayPart)
        {
            base.StartDayPart(dayPart);

            GetHiddenIcon().sprite = GlobalDatasManager.GetDayCycleSprite(GetAfterNextDayPart(dayPart));
        }

        public void GoToNextStep(Action callback = null)
        {
            // A call made during a rotation is ignored, its callback included.
            if (m_IsRotating) return;
            
            OnRotationEnd += callback;
            m_IsRotating = true;

            Vector3 angles = transform.rotation.eulerAngles;
            angles.z += 90f;

            transform.DORotate(angles, m_RotationSpeed).SetEase(m_Curve).OnComplete(StopRotating);
        }

        private void Awake() => Activate(true);

        private void OnDestroy() => Activate(false);
    }
}
