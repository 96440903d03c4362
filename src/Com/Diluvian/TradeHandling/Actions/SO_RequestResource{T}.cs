/*
 * Variant of the resource request whose type comes from the actor's T component instead of the
 * serialized field, while keeping the inherited granted and cancelled action lists.
 */
using Com.Common.ActionHandling;

namespace Com.Diluvian.TradeHandling.Actions
{
    public abstract class SO_RequestResource<T> : SO_RequestResource where T : I_ActorComponent
    {
        protected abstract E_ResourceType GetRequestType(T component);

        public override void DoAction(Trader component)
        {
            E_ResourceType request = GetRequestType(component.GetActor().GetActorComponent<T>());
            component.RequestResource(request, Trader_OnResourceGranted, Trader_OnRequestCancelled);
        }
    }

}
