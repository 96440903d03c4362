/*
 * Base type for actions that run against the WorldManager.
 */
using Com.Common.ActionHandling;

namespace Com.Diluvian.Worlds
{
    public abstract class SO_WorldAction : SO_ActionHandler<WorldManager> { }
}
