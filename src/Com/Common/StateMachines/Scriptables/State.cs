/*
 * Defines an AI state stored as an asset. Each update runs its actions on the controller, then
 * evaluates its transitions and asks the controller to switch state.
 */
using UnityEngine;

namespace Com.Common.StateMachines.Scriptables
{
	[CreateAssetMenu(menuName = "Common/PluggableAI/State")]
	public class State : ScriptableObject
	{
		[SerializeField] Action[] m_Actions;
		[SerializeField] Transition[] m_Transitions;

		public void UpdateState(StateController controller)
		{
			// Actions run first, so the decisions made this update see their effects.
			DoActions(controller);
			CheckTransitions(controller);
		}

		private void DoActions(StateController controller)
		{
			for (int a = 0; a < m_Actions.Length; a++)
			{
				m_Actions[a].Act(controller);
			}
		}

		private void CheckTransitions(StateController controller)
		{
			// Every transition calls TransitionToState with either its true or its false state, so
			// the controller is asked once per transition, in array order.
			for (int a = 0; a < m_Transitions.Length; a++)
			{
				if (m_Transitions[a].Decision.Decide(controller))
				{
					controller.TransitionToState(m_Transitions[a].TrueState);
				}
				else
				{
					controller.TransitionToState(m_Transitions[a].FalseState);
				}
			}
		}
	}
}
