/*
 * ScriptableObject test that returns true or false for a given StateController.
 */
using UnityEngine;

namespace Com.Common.StateMachines.Scriptables
{
	public abstract class Decision : ScriptableObject
	{
		public abstract bool Decide(StateController controller);
	}
}
