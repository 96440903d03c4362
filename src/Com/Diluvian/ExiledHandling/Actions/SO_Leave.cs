/*
 * Action that makes the exiled object leave by calling its Leave method.
 */
using Com.Common.ActionHandling;
using Com.Diluvian.ExiledObjects;
using UnityEngine;

namespace Com.Diluvian.ExiledHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Exiled/Leave")]
    public class SO_Leave : SO_ActionHandler<ExiledObject>
    {
        public override void DoAction(ExiledObject component) => component.Leave();
    }
}
