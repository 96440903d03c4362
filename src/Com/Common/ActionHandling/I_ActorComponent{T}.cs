/*
 * Lets a component return its actor as a T, hiding the untyped getter.
 */
namespace Com.Common.ActionHandling
{
    public interface I_ActorComponent<T> : I_ActorComponent
    {
        new T GetActor();
    }
}
