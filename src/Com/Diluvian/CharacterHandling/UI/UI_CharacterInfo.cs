/*
 * Shows one character's info and a carousel of three rooms they can interact with: the
 * occupation's primary and secondary rooms and the room tied to the species' survival way. SetData
 * builds the array and must run before CurrentRoomToInteract, NextRoom or PreviousRoom, which all
 * index it. Each move updates the index, and SwitchRoom then refreshes the room icon, name and
 * survival-way icon.
 */
using System;

using UnityEngine;

using DG.Tweening;

using Com.Diluvian.GlobalDatas;
using Com.Diluvian.Rooms;
using Com.Common.GUI;

namespace Com.Diluvian.CharacterHandling.UI
{
    public class UI_CharacterInfo : MonoBehaviour
    {
        [Header("Character datas")]
        [SerializeField]
        private UIValue         m_CharacterRenderer = null;
        [SerializeField]
        private UIValue_Float   m_StayingDuration   = null;

        [SerializeField]
        private UIValue_Image   m_RoomIcon          = null;
        [SerializeField]
        private UIValue_Text    m_RoomName          = null;
        [SerializeField]
        private UIValue_Image   m_RoomSurvivalWay   = null;

        [Serializable]
        private struct Str_ActivityButton
        {
            public UIValue_Image    buildingIcon;
            public UIValue_Text     buildingName;
        }

        #region CHARACTER_INFOS
        private string m_CurrentName                         = null;
        private int m_CurrentStayingDuration                 = 0;
        private I_OccupationHandler m_CurrentOccupation      = null;
        private E_SpeciesType m_CurrentSpecies               = E_SpeciesType.None;
        #endregion

        #region ROOMS_SELECTION
        /// <summary>
        /// Holds three entries once SetData has run; null before then and after OnDestroy.
        /// </summary>
        private I_RoomHandler[] m_roomsToInteract = null;
        private int m_currentIndexRoomSelected    = 0;
        public I_RoomHandler CurrentRoomToInteract
        {
            get
            {
                return m_roomsToInteract[m_currentIndexRoomSelected];
            }
        }
        #endregion
        public event Action<I_RoomHandler> OnActivityClicked = null;

        #region GETTERS_SETTERS
        public string CurrentName
        {
            get
            {
                return m_CurrentName;
            }
        }
        public int CurrentStayingDuration
        {
            get
            {
                return m_CurrentStayingDuration;
            }
            set
            {
                // Writes both the on-screen field and the cached value that the getter returns.
                m_StayingDuration.Value = value;
                m_CurrentStayingDuration = value;
            }
        }
        public I_OccupationHandler CurrentOccupation
        {
            get
            {
                return m_CurrentOccupation;
            }
        }
        public E_SpeciesType CurrentSpecies
        {
            get
            {
                return m_CurrentSpecies;
            }
        }
        #endregion

        public void Display(bool display)
        {
            m_CharacterRenderer.Show = display;
        }

        /// <summary>
        /// Selection restarts at the primary room, and the character stays hidden until
        /// Display(true) is called.
        /// </summary>
        public void SetData(I_OccupationHandler occupation, E_SpeciesType species)
        {
            m_CurrentOccupation = occupation;
            m_CurrentSpecies = species;

            m_roomsToInteract = new I_RoomHandler[] {
                m_CurrentOccupation.GetPrimaryRoom(), 
                m_CurrentOccupation.GetSecondaryRoom(), 
                GlobalDatasManager.GetSurvivalWayRoomAffectedBySpeciesType(m_CurrentSpecies)
            };

            m_currentIndexRoomSelected = 0;
            SwitchRoom();

            Display(false);
        }

        /// <summary>
        /// Wraps forward: with three rooms, index 2 becomes 3 and then 0.
        /// </summary>
        public void NextRoom()
        {
            m_currentIndexRoomSelected++;
            m_currentIndexRoomSelected %= m_roomsToInteract.Length;
            SwitchRoom();
        }

        /// <summary>
        /// Wraps backward: index 0 becomes -1 and is replaced by Length - 1, here 2.
        /// </summary>
        public void PreviousRoom()
        {
            m_currentIndexRoomSelected--;
            m_currentIndexRoomSelected = m_currentIndexRoomSelected < 0 ? m_roomsToInteract.Length - 1 : m_currentIndexRoomSelected;
            SwitchRoom();
        }

        /// <summary>
        /// Each room in the array is dereferenced, so every entry, the secondary room included,
        /// must be non-null.
        /// </summary>
        public void SwitchRoom()
        {
            var room = m_roomsToInteract[m_currentIndexRoomSelected];
            m_RoomSurvivalWay.Sprite = GlobalDatasManager.GetSurvivalIcon(room.GetSurvivalWay());
            m_RoomName.Text = room.GetName();
            m_RoomIcon.Sprite = room.GetUISprite();
        }

        /// <summary>
        /// After this, CurrentRoomToInteract and the navigation methods can no longer index the old
        /// rooms.
        /// </summary>
        private void OnDestroy()
        {
            m_roomsToInteract = null;
        }
    }
}
