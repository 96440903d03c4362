/*
 * A state that does nothing on enter, tick or exit and takes an optional callback, so a machine
 * can sit idle.
 */
using Com.Common.StateMachines.Class;

namespace Com.Common.StateMachines.Class.States
{
	public class S_Void : State
	{
		public S_Void(StateMachine actor, Callback callback = null) : base(actor, callback)
		{
		}

		public override void EnterState()
		{
		}

		public override void ExitState()
		{
		}

		public override void Tick()
		{
		}
	}

}
