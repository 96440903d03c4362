/*
 * Action that makes a Trader ask for a set resource type and, depending on how the request ends,
 * runs one of two configured action lists with that trader.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.TradeHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Trader/Request Resource")]
    public class SO_RequestResource : SO_ActionHandler<Trader>
    {
        [SerializeField]
        protected E_ResourceType m_AskedResource;
        [SerializeField]
        private SO_ActionHandler[] m_OnRequestGrantedActions, m_OnRequestCancelledActions;

        public override void DoAction(Trader component)
        {
            // The Trader keeps these callbacks until the request is granted or cancelled; a None
            // type is granted at once, running the granted list immediately.
            component.RequestResource(m_AskedResource, Trader_OnResourceGranted, Trader_OnRequestCancelled);
        }

        protected void Trader_OnResourceGranted(Trader trader) { DoActions(m_OnRequestGrantedActions, trader); }
        protected void Trader_OnRequestCancelled(Trader trader) { DoActions(m_OnRequestCancelledActions, trader); }
    }
}
