/*
 * Chooser that succeeds when TestConditions passes for the configured condition assets against the
 * exiled object.
 */
using Com.Common.ActionHandling;
using Com.Diluvian.ExiledObjects;
using UnityEngine;

namespace Com.Diluvian.ExiledHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Exiled/Try Leave")]
    public class SO_TryLeave : SO_ActionChooser<ExiledObject>
    {
        [SerializeField] private SO_ConditionHandler[] m_Conditions;

        public override bool Choose(ExiledObject component) => TestConditions(m_Conditions, component);
    }
}
