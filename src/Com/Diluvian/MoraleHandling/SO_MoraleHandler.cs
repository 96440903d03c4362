/*
 * Morale state held in a ScriptableObject that serves as a template. Create clones the asset and
 * seeds the clone with the base morale. LowerMorale and RaiseMorale move the clone's value by an
 * integer step, clamped to the Sad to Happy range, and then raise OnValueChange.
 */
using System;
using UnityEngine;

namespace Com.Diluvian.MoraleHandling
{
    [CreateAssetMenu(menuName = "Morale/Morale Handler")]
    public class SO_MoraleHandler : ScriptableObject, I_MoraleHandler
    {
        [SerializeField]
        private E_MoraleState m_BaseMorale = E_MoraleState.Happy;
        
        private E_MoraleState m_CurrentMorale;

        public event System.Action OnValueChange;
        /// <summary>
        /// Ignores values outside Sad to Happy.
        /// </summary>
        private void UpdateMorale(E_MoraleState value)
        {
            if (value >= E_MoraleState.Sad && value <= E_MoraleState.Happy)
            {
                m_CurrentMorale = value;
                OnValueChange?.Invoke();
            }
        }

        public SO_MoraleHandler Create()
        {
            // m_CurrentMorale has no SerializeField, so the copy's current value is set explicitly
            // from the template's base morale.
            SO_MoraleHandler result = Instantiate(this);
            result.m_CurrentMorale = m_BaseMorale;
            return result;
        }
        public E_MoraleState GetMorale()
        {
            return m_CurrentMorale;
        }

        /// <summary>
        /// Lowering by any step past the bottom stops at Sad. For example, lowering by 5 from Happy
        /// gives Sad. The event still fires when the value was already Sad.
        /// </summary>
        public void LowerMorale(int modifier)
        {
            m_CurrentMorale = (E_MoraleState)Mathf.Max((int)m_CurrentMorale - modifier, (int)E_MoraleState.Sad);
            UpdateMorale(m_CurrentMorale);
        }
        public void RaiseMorale(int modifier)
        {
            // Raising mirrors lowering: the result is capped at Happy, and the event fires even
            // when nothing changed.
            m_CurrentMorale = (E_MoraleState)Mathf.Min((int)m_CurrentMorale + modifier, (int)E_MoraleState.Happy);
            UpdateMorale(m_CurrentMorale);
        }
    }
}
