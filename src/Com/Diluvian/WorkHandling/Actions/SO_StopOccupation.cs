/*
 * Action that ends a Worker's occupation by having it raise OnStopOccupation, which behaviours
 * turn into actions.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.WorkHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Worker/Stop Occupation")]
    public class SO_StopOccupation : SO_ActionHandler<Worker>
    {
        public override void DoAction(Worker component)
        {
            component.EndOccupation();
        }
    }
}
