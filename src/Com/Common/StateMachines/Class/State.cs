/*
 * Base for code-driven states. It holds the owning machine and an optional callback that the
 * machine runs after exit, and exposes OnExitCondition, which the machine listens to while the
 * state is current.
 */
using System;

namespace Com.Common.StateMachines.Class
{
	public abstract class State
	{
		protected StateMachine m_Actor;
		private Callback m_Callback;

		public delegate void Callback();

		public event Action OnExitCondition;

		public State(StateMachine actor, Callback callback)
		{
			m_Actor = actor;
			m_Callback = callback;
		}

		public Callback StateCallback => m_Callback;
		public abstract void EnterState();
		public abstract void Tick();
		public abstract void ExitState();

	}
}
