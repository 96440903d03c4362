/*
 * Action that stops whatever a Trader is doing: an open request is cancelled, which runs its
 * cancel callback, otherwise a give in progress is stopped; with the dispatcher inactive nothing
 * happens.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.TradeHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Trader/Cancel Trade")]
    public class SO_CancelTrade : SO_ActionHandler<Trader>
    {
        public override void DoAction(Trader component)
        {
            if (component.IsAsking)
            {
                component.CancelRequest();
            }
            else if (component.IsGiving)
            {
                component.CancelGiving();
            }
        }
    }
}
