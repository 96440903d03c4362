/*
 * Runs a ScriptableObject-based state each frame and times how long the current state has lasted.
 */
using UnityEngine;
namespace Com.Common.StateMachines.Scriptables
{
	public class StateController : MonoBehaviour
	{
		[SerializeField] State m_UpdateState;
		[SerializeField] State m_RemainState;
		float m_StateTimeElapsed;

		private void Update()
		{
			m_UpdateState.UpdateState(this);
		}

		public void TransitionToState(State nextState)
		{
			// Passing the remain state keeps the current state and its elapsed time; any other
			// state replaces it and resets the timer.
			if (nextState != m_RemainState)
			{
				m_UpdateState = nextState;
				OnStateExit();
			}
		}

		public bool CheckIfCountdownElapsed(float duration)
		{
			m_StateTimeElapsed += Time.deltaTime;
			return (m_StateTimeElapsed >= duration);
		}

		private void OnStateExit()
		{
			m_StateTimeElapsed = 0;
		}
	}


}
