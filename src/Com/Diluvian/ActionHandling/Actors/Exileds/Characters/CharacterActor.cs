/*
 * Character actor that drives its info panel and turns the panel's buttons into chosen activities.
 * Each button sets the current action and raises OnActivityChosen with the panel's target room,
 * and listeners such as the offer-services action react to it. Hover and exit raise a static
 * OnHoverCharacter shared by all characters. A locked character, if there is one, is reported
 * again whenever another character is left.
 */
using System;
using UnityEngine;
using Com.Common.ActionHandling;
using Com.Diluvian.BuildingHandling;
using Com.Diluvian.CharacterHandling.UI;
using Com.Diluvian.GlobalDatas;
using Com.Diluvian.Rooms;
using Com.Diluvian.WorkHandling;


namespace Com.Diluvian.ActionHandling.Actors.Exileds.Characters
{
	public class CharacterActor : ExiledActor, IInteractable
	{
		[Header("Character UI")]
		[SerializeField] private UI_CharacterInfo m_CharacterInfo;

		public enum E_ActionType { None, Building, Upgrading, Repairing, Working }

		private static CharacterActor m_LockedCharacter;

		public static event Action<CharacterActor, bool> OnHoverCharacter;
		public event Action<CharacterActor, I_RoomHandler, E_ActionType> OnActivityChosen;

		private string m_CurrentName;
		private I_OccupationHandler m_CurrentOccupation;
		private E_SpeciesType m_CurrentSpecies;
		private I_RoomHandler m_CurrentRoom;
		private E_ActionType m_CurrentAction;
		private bool m_IsLocked;

		public string CurrentName { get => m_CurrentName; set => m_CurrentName = value; }
		/// <summary>
		/// The panel is updated before the stored value, so it mirrors every change.
		/// </summary>
		public override int CurrentStayingDays
		{
			get => base.CurrentStayingDays;
			set
			{
				m_CharacterInfo.CurrentStayingDuration = value;
				base.CurrentStayingDays = value;
			}
		}

		public I_OccupationHandler CurrentOccupation => m_CurrentOccupation;
		public E_SpeciesType CurrentSpecies=> m_CurrentSpecies;

		public I_RoomHandler CurrentRoom { get => m_CurrentRoom; set => m_CurrentRoom = value; }
		public E_ActionType CurrentAction => m_CurrentAction;

		public void DisplayDescription(bool display)
		{
			if (!display)
			{
				// Hiding drops every OnActivityChosen subscriber at once, so subscriptions added
				// while the panel was shown stop receiving choices.
				OnActivityChosen = null;
			}

			m_CharacterInfo.Display(display);
		}

		public void SetData(I_OccupationHandler occupation,E_SpeciesType species)
		{
			m_CurrentOccupation = occupation;
			m_CurrentSpecies = species;

			m_CharacterInfo.SetData(occupation,species);
		}

		/// <summary>
		/// Called when a job ends; with the action back to None, a Builder's GetValue yields the
		/// construction type whose value is 0.
		/// </summary>
		public void ResetAction()
		{
			m_CurrentAction = E_ActionType.None;
			m_CurrentRoom = null;
		}


		#region UI BUTTON
		public void ButtonEvent_BuildRoom()
		{

			m_CurrentAction = E_ActionType.Building;

			OnActivityChosen?.Invoke(this, m_CharacterInfo.CurrentRoomToInteract,E_ActionType.Building);


		}

		public void ButtonEvent_WorkRoom()
		{
			m_CurrentAction = E_ActionType.Working;

			OnActivityChosen?.Invoke(this, m_CharacterInfo.CurrentRoomToInteract,E_ActionType.Working);
		}

		public void ButtonEvent_UpgradeRoom()
		{

			m_CurrentAction = E_ActionType.Upgrading;

			OnActivityChosen?.Invoke(this, m_CharacterInfo.CurrentRoomToInteract,E_ActionType.Upgrading);
		}
		public void ButtonEvent_RepairRoom()
		{

			m_CurrentAction = E_ActionType.Repairing;

			OnActivityChosen?.Invoke(this, m_CharacterInfo.CurrentRoomToInteract, E_ActionType.Repairing);
		}
		#endregion


		#region Interaction
		/// <summary>
		/// These three interactions are empty and have no effect on a character.
		/// </summary>
		public void OnClickUp()	{ }
		public void OnDoubleClick() {}
		public void OnStayHover() { }

		public void OnHover() 
		{
			// The locked character raises no hover event.
			if(this != m_LockedCharacter)
			{
				OnHoverCharacter?.Invoke(this, true);
			}
		}
		public void OnClick()
		{
			
		}

		public void OnExit()
		{
			// When another character is locked, leaving this one reports the locked one as hovered
			// again instead of reporting this one as left.
			if (!m_IsLocked)
			{

				if (m_LockedCharacter)
				{
					OnHoverCharacter?.Invoke(m_LockedCharacter, true);
				}
				else
				{
					OnHoverCharacter?.Invoke(this, false);
				}
			}
		}
		#endregion

		protected override void Awake()
		{
			base.Awake();
			m_CharacterInfo.Display(false);
		}


		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
	}
}
