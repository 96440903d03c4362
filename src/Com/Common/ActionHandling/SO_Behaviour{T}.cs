/*
 * Binds a behaviour to the actor component of type T, which is resolved on each Activate call.
 */
using System;

namespace Com.Common.ActionHandling
{
    public abstract class SO_Behaviour<T> : SO_Behaviour where T : I_ActorComponent
    {
        protected abstract void Activate(bool activate, T component);

        public override void Activate(bool activate)
        {
            Activate(activate, m_Actor.GetActorComponent<T>());
        }

        public override Type GetComponentType(Actor actor)
        {
            // Returns the component's runtime type, so a derived component yields the derived type
            // that the Actor uses as the key.
            return actor.GetActorComponent<T>().GetType();
        }
    } 
}
