/*
 * Action that tells a Worker to do its occupation, which only raises the worker's OnDoOccupation
 * event.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.WorkHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Worker/Do Occupation")]
    public class SO_DoOccupation : SO_ActionHandler<Worker>
    {
        public override void DoAction(Worker component)
        {
            component.DoOccupation();
        }
    }
}
