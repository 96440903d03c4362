/*
 * Inspector-configured action that moves a MoraleRenderer's current morale one step down or up,
 * depending on the chosen alteration.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.MoraleHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Morale/Alterate")]
    public class SO_AlterMorale : SO_ActionHandler<MoraleRenderer>
    {
        private enum E_Alteration
        {
            Lower, Raise
        }

        [SerializeField]
        private E_Alteration m_AlterationType;

        public override void DoAction(MoraleRenderer component)
        {
            // The step is fixed at 1. The handler clamps at Sad and Happy, so lowering an already
            // Sad morale leaves it Sad.
            switch (m_AlterationType)
            {
                case E_Alteration.Lower:
                    component.CurrentMorale.LowerMorale(1);
                    break;
                case E_Alteration.Raise:
                    component.CurrentMorale.RaiseMorale(1);
                    break;
            }
        }

    }
}
