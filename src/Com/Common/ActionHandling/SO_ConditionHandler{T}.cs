/*
 * Adapts a condition to test the actor's component of type T, fetched on each call.
 */
namespace Com.Common.ActionHandling
{
    public abstract class SO_ConditionHandler<T> : SO_ConditionHandler where T : I_ActorComponent
    {
        public abstract bool TestCondition(T component);

        public override bool TestCondition(Actor actor)
        {
            return TestCondition(actor.GetActorComponent<T>());
        }
    } 
}
