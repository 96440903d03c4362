/*
 * An action that runs exit actions, asks the actor to swap the behaviour of the next asset's
 * component type, and then runs enter actions.
 */
using UnityEngine;

namespace Com.Common.ActionHandling
{
    [CreateAssetMenu(menuName = SO_ActionHandler.m_AssetLocation + "Common/Set Behaviour")]
    public class SO_SetBehaviour : SO_ActionHandler
    {
        [SerializeField]
        private SO_ActionHandler[] m_OnExitActions = null, m_OnEnterActions = null;
        [SerializeField]
        private SO_Behaviour m_NextBehaviour = null;

        public override void DoAction(Actor actor)
        {
            DoActions(m_OnExitActions, actor);
            // The swap only happens if a behaviour of that type is already active, but the exit
            // and enter actions run either way.
            actor.SetNewBehaviour(m_NextBehaviour);
            DoActions(m_OnEnterActions, actor);
        }
    } 
}
