namespace Com.Common.ActionHandling
{
    /// <summary>
    /// A component of an actor; the actor switches it on and off with its behaviours.
    /// </summary>
    public interface I_ActorComponent
    {
        void Activate(bool activate);
        Actor GetActor();
    }
}
