/*
 * ScriptableObject step run against a StateController; inside this namespace it hides
 * System.Action.
 */
using UnityEngine;
namespace Com.Common.StateMachines.Scriptables
{
	public abstract class Action : ScriptableObject
	{
		public abstract void Act(StateController controller);
	}
}
