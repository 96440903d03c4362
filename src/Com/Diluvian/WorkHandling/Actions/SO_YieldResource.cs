/*
 * Give action whose resource is the yield of the worker's current room, wrapped into a new
 * resource occupant; a room with no yield gives null.
 */
using Com.Common.Emplacements;
using Com.Diluvian.ResourceHandling;
using Com.Diluvian.TradeHandling.Actions;
using UnityEngine;

namespace Com.Diluvian.WorkHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Worker/Yield Resource")]
    public class SO_YieldResource : SO_GiveResource<Worker>
    {
        protected override Occupant<I_ResourceHandler> GetResource(Worker component)
        {
            I_ResourceHandler resource = component.GetActor().CurrentRoom.GetYield();

            if (resource != null) { return ResourcesManager.CreateResource(resource); }
            else { return null; }
        }
    }
}
