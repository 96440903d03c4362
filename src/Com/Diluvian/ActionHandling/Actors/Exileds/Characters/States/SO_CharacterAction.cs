/*
 * Passes the generic action call on to a CharacterActor overload; an actor of any other type
 * arrives there as null.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.ActionHandling.Actors.Exileds.Characters.States
{
	public abstract class SO_CharacterAction : SO_ActionHandler
	{
		public override void DoAction(Actor actor)
		{
			DoAction(actor as CharacterActor);
		}

		public abstract void DoAction(CharacterActor actor);
	}

}
