/*
 * Request action that asks for the resource type of the current room's yield when that yield has a
 * level above zero; a missing yield or level 0 asks for None, which the Trader grants at once.
 */
using Com.Diluvian.ResourceHandling;
using Com.Diluvian.TradeHandling.Actions;
using UnityEngine;

namespace Com.Diluvian.WorkHandling.Requests
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Worker/Request Production Cost")]
    public class SO_RequestProductionCost : SO_RequestResource<Worker>
    {
        protected override E_ResourceType GetRequestType(Worker component)
        {
            I_ResourceHandler yield = component.GetActor().CurrentRoom.GetYield();

            if (yield != null && yield.GetLevel() > 0)
            {
                return yield.GetResourceType();
            }
            return E_ResourceType.None;
        }
    }
}
