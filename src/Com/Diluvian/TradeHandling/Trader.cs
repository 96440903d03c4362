using Com.Common.ActionHandling;
using Com.Diluvian.ActionHandling.Actors.Exileds.Characters;
using Com.Diluvian.ResourceHandling;
using System;
using UnityEngine;

namespace Com.Diluvian.TradeHandling
{
    /// <summary>
    /// Lets a character give or ask for resources through its dispatcher. Only one request's
    /// callbacks are held at a time.
    /// </summary>
    [RequireComponent(typeof(CharacterActor))]
    public class Trader : MonoBehaviour, I_ActorComponent<CharacterActor>
    {
        #region Fields
        [SerializeField]
        private ResourceDispatcher m_ResourceDispatcher;
        [SerializeField, HideInInspector()]
        private CharacterActor m_Actor;

        private Action<Trader> m_RequestCallback = null;
        private Action<Trader> m_CancelCallback = null;

        /// <summary>
        /// Giving and asking both need an active dispatcher and are told apart by whether it holds
        /// an occupant. An inactive dispatcher is neither.
        /// </summary>
        public bool IsGiving => m_ResourceDispatcher.isActiveAndEnabled && m_ResourceDispatcher.Occupant != null;
        public bool IsAsking => m_ResourceDispatcher.isActiveAndEnabled && m_ResourceDispatcher.Occupant == null;

        public event Action m_OnAskResource;
        public event Action m_OnRequestCancelled;
        #endregion

        #region Methods
        private void ClearCallbacks()
        {
            m_RequestCallback = null;
            m_CancelCallback = null;
        }
        /// <summary>
        /// Deactivates the dispatcher and clears the callbacks before invoking the callback, so a
        /// callback that starts a new request keeps that request's callbacks.
        /// </summary>
        private void GrantRequest()
        {
            m_ResourceDispatcher.SetActive(false);
            var requestCallback = m_RequestCallback;
            ClearCallbacks();
            requestCallback?.Invoke(this);
        }

        public void GiveResource(Common.Emplacements.Occupant<I_ResourceHandler> resource)
        {
            m_ResourceDispatcher.SetActive(true);
            // The dispatcher switches itself off once the hand-over completes.
            m_ResourceDispatcher.GiveResource(resource, () => { m_ResourceDispatcher.SetActive(false); });
        }

        public void CancelGiving()
        {
            m_ResourceDispatcher.SetActive(false);
        }

        /// <summary>
        /// A new call replaces any pending callbacks without cancelling them.
        /// </summary>
        public void RequestResource(E_ResourceType request, Action<Trader> requestCallback = null, Action<Trader> cancelCallback = null)
        {
            m_RequestCallback = requestCallback;
            m_CancelCallback = cancelCallback;

            // None skips the dispatcher and grants the request at once, without raising
            // m_OnAskResource.
            if (request != E_ResourceType.None)
            {
                m_OnAskResource?.Invoke();
                m_ResourceDispatcher.SetActive(true);
                m_ResourceDispatcher.AskResource(request, GrantRequest);
            }
            else
            {
                GrantRequest();
            }
        }
        /// <summary>
        /// Clears the callbacks, hides the dispatcher and notifies behaviours before invoking the
        /// cancel callback, so a cancel callback that starts a new request keeps it asking.
        /// </summary>
        public void CancelRequest()
        {
            var cancelCallback = m_CancelCallback;
            ClearCallbacks();

            m_ResourceDispatcher.SetActive(false);
            m_OnRequestCancelled?.Invoke();
            cancelCallback?.Invoke(this);
        }
        #endregion

        #region Interface Methods
        public void Activate(bool activate) { if (activate) { m_ResourceDispatcher.SetActive(false); } }
        Actor I_ActorComponent.GetActor() => m_Actor;
        public CharacterActor GetActor() => m_Actor;
        #endregion

        #region Unity BaseMethods
        protected virtual void OnValidate()
        {
            if (!m_Actor) { m_Actor = GetComponent<CharacterActor>(); }
        }
        #endregion
    }
}
