/*
 * Condition that holds when the exiled object reports IsReadyToLeave.
 */
using Com.Common.ActionHandling;
using Com.Diluvian.ExiledObjects;
using UnityEngine;

namespace Com.Diluvian.ExiledHandling.Conditions
{
    [CreateAssetMenu(menuName = "ActionHandling/Conditions/Exiled/No Day Left")]
    public class SO_NoDayLeft : SO_ConditionHandler<ExiledObject>
    {
        public override bool TestCondition(ExiledObject component) => component.IsReadyToLeave;
    }
}
