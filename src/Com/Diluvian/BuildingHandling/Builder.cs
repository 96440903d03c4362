/*
 * Character component that takes a room from a construction area, occupies that room's
 * BuildRenderer and advances the room by one action per Build call until it is completed.
 * PreviewBuild launches the area with StartConstructing as its callback. Build raises OnBuild
 * before each action, and on completion the builder exits, resets the character's action and
 * raises OnRoomCompleted.
 */
using Com.Common.ActionHandling;
using Com.Common.Emplacements;
using Com.Diluvian.ActionHandling.Actors.Exileds.Characters;
using Com.Diluvian.EmplacementHandling;
using Com.Diluvian.Rooms;
using System;
using UnityEngine;

namespace Com.Diluvian.BuildingHandling
{
	[RequireComponent(typeof(CharacterActor))]
	public class Builder:EmplacementComponent<E_ConstructionType>, I_ActorComponent<CharacterActor>
	{
		[SerializeField,HideInInspector] private CharacterActor m_Actor;

		private Room m_CurrentlyBuildingRoom;
		bool m_Listening;
		

		public Room CurrentlyBuildingRoom { get => m_CurrentlyBuildingRoom; set => m_CurrentlyBuildingRoom = value; }


		public event Action OnStartConstructing;
		public event Action OnBuild;
		public event Action OnRoomCompleted;

		private void StartConstructing(Room room)
		{
			// Runs as the construction area's callback once a room has been picked.
			CurrentlyBuildingRoom = room;

			Enter(CurrentlyBuildingRoom.GetComponent<BuildRenderer>());

			OnStartConstructing?.Invoke();
		}

		private void FinishBuilding()
		{
			Exit();

			m_Actor.ResetAction();

			CurrentlyBuildingRoom = null;

			OnRoomCompleted?.Invoke();
		}

		public void PreviewBuild(E_ConstructionType constructionType)
		{
			switch (constructionType)
			{
				case E_ConstructionType.Building:

					ConstructionManager.LaunchBuildArea(m_Actor.CurrentRoom, StartConstructing);

					break;
				case E_ConstructionType.Upgrading:

					ConstructionManager.LaunchUpgradeArea(m_Actor.CurrentRoom, StartConstructing);
					break;
				case E_ConstructionType.Repairing:

					ConstructionManager.LaunchRepairArea(m_Actor.CurrentRoom, StartConstructing);

					break;
			}
		}

		public void Build()
		{
			if (CurrentlyBuildingRoom!=null)
			{

				// OnBuild fires before the room action, so listeners see the room as it was before
				// this step.
				OnBuild?.Invoke();

				CurrentlyBuildingRoom.ExecuteRoomAction();

				if (CurrentlyBuildingRoom.CurrentState == E_RoomState.Completed)
				{

					FinishBuilding();
				}
			}
		}

		public void Activate(bool activate)
		{
			if (!activate)
			{
				Exit();
				CurrentlyBuildingRoom = null;
			}
		}

		Actor I_ActorComponent.GetActor()
		{
			return m_Actor;
		}

		public CharacterActor GetActor()
		{
			return m_Actor;
		}

		public override E_ConstructionType GetValue()
		{
			// Working and anything above it map to None; other actions are cast by number, so
			// Building (1) becomes the construction type whose value is 1.
			if(m_Actor.CurrentAction >= CharacterActor.E_ActionType.Working)
			{
				return E_ConstructionType.None;
			}
			else
			{
				return (E_ConstructionType)m_Actor.CurrentAction;
			}
		}
		protected override void OnValidate()
		{
			base.OnValidate();
			if (!m_Actor)
			{
				m_Actor = GetComponent<CharacterActor>();
			}
		}
	}
}
