/*
 * Action asset that opens a character's service offer: it runs the offering actions, listens for
 * the activity chosen on the panel and shows the panel.
 */
using Com.Common.ActionHandling;
using Com.Diluvian.BuildingHandling;
using Com.Diluvian.Rooms;
using Com.Diluvian.WorkHandling;
using UnityEngine;

namespace Com.Diluvian.ActionHandling.Actors.Exileds.Characters.States
{
	[CreateAssetMenu (menuName = "ActionHandling/Actions/Character/Offer Services")]
	public class SO_OfferServices : SO_CharacterAction
	{
		[SerializeField] private SO_ActionHandler[] m_OnOffering;
		[SerializeField] private SO_ActionHandler[] m_OnStartWorking;
		[SerializeField] private SO_ActionHandler[] m_OnJoinBuilding;
		[SerializeField] private SO_ActionHandler[] m_OnHired;

		private void CharacterActor_OnActivityChosen(CharacterActor actor, I_RoomHandler room, CharacterActor.E_ActionType actionType)
		{
			actor.CurrentRoom = room;

			// Non-working choices are cast by number, so Upgrading (2) becomes the construction
			// type whose value is 2, and the Builder previews that area.
			if (actionType != CharacterActor.E_ActionType.Working)
			{
				actor.GetActorComponent<Builder>().PreviewBuild((E_ConstructionType)actionType);
			}
			else
			{
				actor.GetActorComponent<Worker>().PreviewWork();
			}
		}

		public override void DoAction(CharacterActor actor)
		{
			DoActions(m_OnOffering, actor);

			// Each call adds another subscription; hiding the panel clears them all.
			actor.OnActivityChosen += CharacterActor_OnActivityChosen;

			actor.DisplayDescription(true);
		}
	}

}
