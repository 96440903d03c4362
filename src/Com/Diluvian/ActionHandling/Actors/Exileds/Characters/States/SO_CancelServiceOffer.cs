/*
 * Action asset that runs its cancel actions on a character and then hides the character's info
 * panel, which also clears its OnActivityChosen listeners.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.ActionHandling.Actors.Exileds.Characters.States
{
	[CreateAssetMenu(menuName = "ActionHandling/Actions/Character/Cancel Service Offer")]
	public class SO_CancelServiceOffer:SO_CharacterAction
	{
		[SerializeField] private SO_ActionHandler[] m_OnCancelOffer;

		public override void DoAction(CharacterActor actor)
		{
			DoActions(m_OnCancelOffer,actor);

			actor.DisplayDescription(false);
		}
	}
}
