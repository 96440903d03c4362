/*
 * MonoBehaviour that ticks one current State each frame and swaps states; a state leaves either
 * when it is replaced or when its OnExitCondition fires.
 */
using UnityEngine;

namespace Com.Common.StateMachines.Class
{
	public class StateMachine : MonoBehaviour
	{
		protected State m_CurrentState;

		protected virtual void Update()
		{
			m_CurrentState?.Tick();
		}

		public virtual void EnterState(State state)
		{
			// A replaced state's callback is not run; only ExitState invokes it.
			if (m_CurrentState != null) { m_CurrentState.OnExitCondition -= ExitState; }
			m_CurrentState?.ExitState();

			m_CurrentState = state;
			m_CurrentState.OnExitCondition += ExitState;
			m_CurrentState.EnterState();
		}

		public virtual void ExitState()
		{
			m_CurrentState.OnExitCondition -= ExitState;
			m_CurrentState.ExitState();
			m_CurrentState.StateCallback?.Invoke();

			m_CurrentState = null;
		}
	}
}
