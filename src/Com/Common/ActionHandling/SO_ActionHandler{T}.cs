/*
 * Adapts an action to work on the actor's component of type T, fetched on each DoAction call.
 */
using UnityEngine;

namespace Com.Common.ActionHandling
{
    public abstract class SO_ActionHandler<T> : SO_ActionHandler where T : MonoBehaviour, I_ActorComponent
    {
        public abstract void DoAction(T component);

        public void DoActions(SO_ActionHandler[] actions, T component)
        {
            var actor = component.GetComponent<Actor>();
            DoActions(actions, actor);
        }

        public override void DoAction(Actor actor)
        {
            // When the actor lacks T, GetActorComponent logs and passes default, so the subclass
            // receives null.
            DoAction(actor.GetActorComponent<T>());
        }
    } 
}
