namespace Com.Common.StateMachines.Class
{
	/// <summary>
	/// A state that runs one substate at a time, with the same enter and exit rules as
	/// StateMachine.
	/// </summary>
	public class SubstateHandler :State
	{
		protected State m_CurrentSubState;

		public SubstateHandler(StateMachine actor, Callback callback = null) :base(actor, callback)
		{

		}

		public override void EnterState()
		{

		}

		/// <summary>
		/// Replacing a substate this way drops its exit subscription and calls its ExitState but
		/// skips its callback.
		/// </summary>
		public void EnterSubstate(State state)
		{
			if (m_CurrentSubState != null) { m_CurrentSubState.OnExitCondition -= ExitSubstate; }
			m_CurrentSubState?.ExitState();

			m_CurrentSubState = state;
			m_CurrentSubState.OnExitCondition += ExitSubstate;

			m_CurrentSubState.EnterState();
		}

		public override void Tick()
		{
			m_CurrentSubState?.Tick();
		}

		public void ExitSubstate()
		{
			m_CurrentSubState.OnExitCondition -= ExitSubstate;

			m_CurrentSubState.ExitState();
			m_CurrentSubState.StateCallback?.Invoke();

			m_CurrentSubState = null;
		}

		public override void ExitState()
		{

		}
	}
}
