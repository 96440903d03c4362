/*
 * Keeps a per-character morale state and shows it as an emote. Activate(true) clones the base
 * SO_MoraleHandler asset so each character owns its own state. It also subscribes so that every
 * morale change replays the matching emote. Activate(false) unsubscribes and destroys that clone.
 * CurrentMorale is null outside an active period, so morale actions and conditions need this
 * component activated first.
 */
using Com.Common.ActionHandling;
using Com.Diluvian.ActionHandling.Actors.Exileds.Characters;
using Com.Diluvian.MoraleHandling.Emotes;
using System;
using UnityEngine;

namespace Com.Diluvian.MoraleHandling
{
    [RequireComponent(typeof(CharacterActor))]
    public class MoraleRenderer : MonoBehaviour, I_ActorComponent<CharacterActor>
    {
        /// <summary>
        /// Template asset that is only read here, through Create in Activate.
        /// </summary>
        [SerializeField]
        private SO_MoraleHandler m_BaseMorale;
        [SerializeField]
        private EmoteRenderer m_Emote;
        
        private SO_MoraleHandler m_CurrentMorale;
        public SO_MoraleHandler CurrentMorale { get { return m_CurrentMorale; } }

        public void RenderMorale(Action callback = null)
        {
            if (callback != null)
            {
                // One-shot handler. It unsubscribes itself before calling back, so the callback
                // runs for the next emote end only.
                void Emote_OnRenderEnd()
                {
                    m_Emote.OnRenderEnd -= Emote_OnRenderEnd;
                    callback.Invoke();
                }

                m_Emote.OnRenderEnd += Emote_OnRenderEnd;
            }

            // Sad, Neutral and Happy each play the emote of the same name. Any other value plays
            // nothing, and a given callback then stays subscribed until some emote ends or the
            // EmoteRenderer is deactivated.
            switch (m_CurrentMorale.GetMorale())
            {
                case E_MoraleState.Sad:
                    m_Emote.PlayEmote(E_Emote.Sad);
                    break;
                case E_MoraleState.Neutral:
                    m_Emote.PlayEmote(E_Emote.Neutral);
                    break;
                case E_MoraleState.Happy:
                    m_Emote.PlayEmote(E_Emote.Happy);
                    break;
            }
        }

        private void MoraleHandler_OnValueChange()
        {
            RenderMorale();
        }

        public void Activate(bool activate)
        {
            if (activate)
            {
                m_CurrentMorale = m_BaseMorale.Create();
                m_CurrentMorale.OnValueChange += MoraleHandler_OnValueChange;
            }
            else
            {
                // Requires a prior Activate(true); otherwise m_CurrentMorale is null here.
                m_CurrentMorale.OnValueChange -= MoraleHandler_OnValueChange;
                Destroy(m_CurrentMorale);
                m_CurrentMorale = null;
            }
        }

        #region Interfaces
        Actor I_ActorComponent.GetActor()
        {
            return m_Actor;
        }
        public CharacterActor GetActor()
        {
            return m_Actor;
        }
        #endregion

        [SerializeField]
        [HideInInspector]
        private CharacterActor m_Actor;

        protected virtual void OnValidate()
        {
            if (!m_Actor)
            {
                m_Actor = GetComponent<CharacterActor>();
            }
        }
    }
}
