/*
 * Action asset that returns an actor to its pool. It first switches off the actor's behaviors and
 * components, then disposes the object through its PoolObject.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.PoolableHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Poolable/Dispose")]
    public class SO_Dispose : SO_ActionHandler
    {
        public override void DoAction(Actor actor)
        {
            actor.ActivateBehaviors(false);
            actor.ActivateComponents(false);
            actor.GetComponent<PoolObject>().DisposeObject();
        }
    }
}
