/*
 * Action base that makes a Trader hand over a resource: subclasses pick the resource from the
 * actor's T component, and the Trader activates its dispatcher with a callback that deactivates it
 * again.
 */
using Com.Common.ActionHandling;
using Com.Common.Emplacements;
using Com.Diluvian.ResourceHandling;
using UnityEngine;

namespace Com.Diluvian.TradeHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Trader/Give Resource")]
    public abstract class SO_GiveResource<T> : SO_ActionHandler<Trader> where T : I_ActorComponent
    {
        #region Methods
        protected abstract Occupant<I_ResourceHandler> GetResource(T component);

        public override void DoAction(Trader component)
        {
            component.GiveResource(GetResource(component.GetActor().GetActorComponent<T>()));
        }
        #endregion
    }
}
