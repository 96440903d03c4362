/*
 * Inspector-configured condition that holds only when a MoraleRenderer's current morale is exactly
 * Sad; Neutral and Happy both fail it.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.MoraleHandling.Conditions
{
    [CreateAssetMenu(menuName = "ActionHandling/Conditions/Morale/Low Morale")]
    public class SO_LowMorale : SO_ConditionHandler<MoraleRenderer>
    {
        public override bool TestCondition(MoraleRenderer component)
        {
            return component.CurrentMorale.GetMorale() == E_MoraleState.Sad;
        }
    }
}
