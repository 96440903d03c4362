/*
 * Action that takes one staying day off the exiled object, e.g. 3 becomes 2. The new count is
 * written to both its actor and its value data, so the two stay equal.
 */
using Com.Common.ActionHandling;
using Com.Diluvian.ExiledObjects;
using UnityEngine;

namespace Com.Diluvian.ExiledHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Exiled/PassDay")]
    public class SO_PassDay : SO_ActionHandler<ExiledObject>
    {
        public override void DoAction(ExiledObject component)
        {
            int newValue = component.GetValue().GetStayingDays() - 1;

            component.GetActor().CurrentStayingDays = newValue;
            component.GetValue().SetStayingDays(newValue);
        }
    }
}
