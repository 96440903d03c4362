/*
 * Lets a chooser decide from one actor component of type T instead of the whole actor, resolving
 * that component through the actor on each call.
 */
using UnityEngine;

namespace Com.Common.ActionHandling
{
    public abstract class SO_ActionChooser<T> : SO_ActionChooser where T : MonoBehaviour, I_ActorComponent
    {
        public abstract bool Choose(T component);
        public override bool Choose(Actor actor)
        {
            return Choose(actor.GetActorComponent<T>());
        }

        public bool TestConditions(SO_ConditionHandler[] conditions, T component)
        {
            // Goes back from the component to the Actor on its GameObject so the base OR test can
            // run.
            var actor = component.GetComponent<Actor>();
            return TestConditions(conditions, actor);
        }
    } 
}
