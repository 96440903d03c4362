/*
 * A menu-created action asset that, when run on a CharacterRenderer, sets its character state to
 * the state chosen in the inspector, Idle by default.
 */
using UnityEngine;

using Com.Common.ActionHandling;

namespace Com.Diluvian.CharacterHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Character/Set State")]
    public class SO_SetCharacterState : SO_ActionHandler<CharacterRenderer>
    {
        [SerializeField]
        private E_CharacterState m_State = E_CharacterState.Idle;

        public override void DoAction(CharacterRenderer component)
        {
            component.CurrentCharacterState = m_State;
        }
    }
}
