/*
 * Shows an emote sprite over an actor by playing an animation. PlayEmote swaps the sprite, enables
 * the Animator and restarts the DoEmote state from its first frame. When Animator_OnAnimEnd is
 * called, it turns the Animator off again and raises OnRenderEnd for whoever is waiting.
 * Deactivation drops all waiting listeners.
 */
using Com.Common.ActionHandling;
using Com.Common.GUI;
using System;
using UnityEngine;

namespace Com.Diluvian.MoraleHandling.Emotes
{
    [RequireComponent(typeof(Animator), typeof(SpriteRenderer), typeof(Actor))]
    public class EmoteRenderer : MonoBehaviour, I_ActorComponent
    {
        [SerializeField]
        private SpriteRenderer m_EmoteRenderer;

        protected readonly int m_DoEmote = Animator.StringToHash("DoEmote");
        protected readonly int m_DoNone = Animator.StringToHash("DoNone");
        public event Action OnRenderEnd;
        public void PlayEmote(E_Emote emote)
        {
            m_EmoteRenderer.sprite = GlobalDatasManager.GetEmoteSprite(emote);
            m_Animator.enabled = true;
            // Normalized time 0 on layer 0 restarts the emote from the beginning, even if one is
            // already playing.
            m_Animator.Play(m_DoEmote, 0, 0);
        }

        public void Activate(bool activate)
        {
            if (!activate)
            {
                // Deactivating drops every OnRenderEnd subscriber. This includes one-shot handlers
                // added by MoraleRenderer.RenderMorale that have not fired yet.
                OnRenderEnd = null;
            }
        }

        [SerializeField]
        [HideInInspector]
        private Animator m_Animator;
        [SerializeField]
        [HideInInspector]
        private Actor m_Actor;

        #region Interface
        public Actor GetActor()
        {
            return m_Actor;
        }
        #endregion

        #region Calls
        /// <summary>
        /// The Animator is disabled before listeners are notified, so the emote stays frozen until
        /// the next PlayEmote. A listener may start another emote from inside the callback.
        /// </summary>
        public void Animator_OnAnimEnd()
        {
            m_Animator.enabled = false;
            OnRenderEnd?.Invoke();
        }
        #endregion
        #region Events
        private void OnValidate()
        {
            if (!m_Animator)
            {
                m_Animator = GetComponent<Animator>();
            }

            if (!m_Actor)
            {
                m_Actor = GetComponent<Actor>();
            }
        }
        #endregion
    }
}
