/*
 * Typed handler: both the typed and the untyped GetActor go through GetGenericActor, so they
 * return the same actor.
 */
using Com.Common.ActionHandling;

namespace Com.Diluvian.EmplacementHandling
{
    public abstract class EmplacementHandler<T> : EmplacementHandler, I_ActorComponent<T> where T : Actor
    {
        #region Methods

        public abstract T GetGenericActor();

        T I_ActorComponent<T>.GetActor() => GetGenericActor();

        public sealed override Actor GetActor() => GetGenericActor();
        #endregion
    }
}
