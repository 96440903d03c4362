/*
 * Behaviour that turns Trader events into configured actions: while active it runs one list when
 * the trader starts asking for a resource and another when a request is cancelled.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.TradeHandling.Behaviours
{
    [CreateAssetMenu(menuName = "ActionHandling/Behaviours/Trader")]
    public class SO_TraderBehaviour : SO_Behaviour<Trader>
    {
        #region Fields
        [SerializeField]
        private SO_ActionHandler[] m_OnAskResourceActions, m_OnRequestCancelledActions;
        #endregion

        #region Methods 
        protected override void Activate(bool activate, Trader component)
        {
            if (activate)
            {
                // The Trader raises this only for a type other than None, just before showing its
                // dispatcher.
                component.m_OnAskResource += Trader_OnAskResource;
                // Raised before the request's own cancel callback runs.
                component.m_OnRequestCancelled += Trader_OnRequestCancelled;
            }
            else
            {
                component.m_OnAskResource -= Trader_OnAskResource;
                component.m_OnRequestCancelled -= Trader_OnRequestCancelled;
            }
        }

        private void Trader_OnAskResource() { DoActions(m_OnAskResourceActions); }
        private void Trader_OnRequestCancelled() { DoActions(m_OnRequestCancelledActions); }
        #endregion
    }
}
