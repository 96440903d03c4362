/*
 * Serializable data that pairs a Decision with the state to pick when it returns true and the
 * state to pick when it returns false.
 */
using System;
using UnityEngine;
namespace Com.Common.StateMachines.Scriptables
{
	[Serializable]
	public class Transition
	{
		[SerializeField] Decision m_Decision;
		[SerializeField] State m_TrueState;
		[SerializeField] State m_FalseState;

		public Decision Decision => m_Decision;
		public State TrueState => m_TrueState;
		public State FalseState => m_FalseState;
	}
}
