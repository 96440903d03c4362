/*
 * A single hover panel, the book, that shows either a room page or a character page, driven by
 * Room.OnHoverRoom and CharacterActor.OnHoverCharacter subscribed in Start. Awake keeps one
 * instance in _instance and turns the inspector arrays into static sprite lookups by species and
 * by action. The room-section methods are static so they can sit in m_PageActions, and they reach
 * widgets through _instance, so they work only after Awake. Each page opens by hiding both pages
 * and resetting its own sections, then fills the parts that apply to the hovered room or
 * character.
 */
using System.Collections.Generic;

using UnityEngine;

using Com.Common.ActionHandling;
using Com.Common.GUI;

using Com.Diluvian.ActionHandling.Actors.Exileds.Characters;
using Com.Diluvian.BuildingHandling;
using Com.Diluvian.GlobalDatas;
using Com.Diluvian.ResourceHandling;
using Com.Diluvian.Rooms;
using Com.Diluvian.Rooms.Hosting;
using Com.Diluvian.Rooms.Storing;

namespace Com.Diluvian.Construction.UIConstruction
{
    public class UI_Description : MonoBehaviour
    {
        /// <summary>
        /// Anchor the book is moved to each time a page opens.
        /// </summary>
        [SerializeField]
        private Transform       m_OverPos           = null;
        /// <summary>
        /// Container whose visibility follows the hover events; the pages inside it are toggled
        /// separately.
        /// </summary>
        [SerializeField]
        private UIValue         m_BookRenderer      = null;

        [Header("PAGE ROOM")]
        [SerializeField]
        private UIValue         m_Page_Room         = null;
        [SerializeField]
        private UIValue_Text    m_Room_Name         = null;
        [SerializeField]
        private UIValue_Image   m_Room_Type         = null;
        [SerializeField]
        private UIValue_Image   m_Room_SurvivalWay  = null;
        [Header("PAGE ROOM BUILDING")]
        [SerializeField]
        private UIValue_Image   m_Room_BuildCost    = null;
        [SerializeField]
        private UIValue_Float   m_Room_Buildstep    = null;
        [Header("PAGE ROOM WORKING")]
        [SerializeField]
        private UIValue_Image   m_Room_Cost         = null;
        [SerializeField]
        private UIValue         m_ProductionArrow   = null;
        [SerializeField]
        private UIValue_Image   m_Room_Yield        = null;
        [Header("PAGE ROOM LIFE")]
        [SerializeField]
        private List<GameObject>    m_lifePointsLine    = null;
        /// <summary>
        /// Indexed in step with m_lifePointsLine, so it needs at least as many entries.
        /// </summary>
        [SerializeField]
        private List<GameObject>    m_lifePoints        = null;
        [Header("PAGE ROOM UPGRADE")]
        [SerializeField]
        private List<GameObject>    m_upgradePoints     = null;
        [Header("PAGE ROOM OCCUPANTS")]
        [SerializeField]
        private List<UIValue_Image> m_OccupantsPictures = null;
        [SerializeField]
        private OccupantFrontRenderer m_FrontRenderer    = new OccupantFrontRenderer();

        [Header("PAGE CHARACTER")]
        [SerializeField]
        private UIValue         m_Page_Character    = null;
        [Header("PAGE CHARACTER NAME")]
        [SerializeField]
        private UIValue_Text    m_Character_Name    = null;
        [Header("PAGE CHARACTER PICTURE")]
        [SerializeField]
        private CharacterPicture[]    m_CharacterPictures  = null;
        [SerializeField]
        private UIValue_Image   m_Character_Picture = null;
        [Header("PAGE CHARACTER SURVIVAL WAY")]
        [SerializeField]
        private UIValue_Image   m_Character_SurvivalWay = null;
        [Header("PAGE CHARACTER STAYING DAYS")]
        [SerializeField]
        private UIValue_Float   m_Character_StayingDays = null;

        [SerializeField]
        private UIValue_Image   m_Character_LodgmentType = null;
        /// <summary>
        /// Shown when the character is not lodged; m_CharacterLodged is shown otherwise.
        /// </summary>
        [SerializeField]
        private Sprite          m_CharacterHosted = null;
        [SerializeField]
        private Sprite          m_CharacterLodged = null;

        [Header("PAGE CHARACTER CURRENT ROOM")]
        [SerializeField]
        private UIValue_Image   m_Character_CurrentRoom = null;

        [Header("PAGE CHARACTER CURRENT ACTIVITY")]
        [SerializeField]
        private CharacterActivity[] m_CharacterActivities = null;
        [SerializeField]
        private UIValue_Image   m_Character_CurrentActivity = null;

        [Header("PAGE CHARACTER AVAILAIBLE ROOMS")]
        [SerializeField]
        private UIValue_Text    m_Character_SpeciesName = null;
        [SerializeField]
        private UIValue_Image   m_Character_SpeciesRoom = null;
        [SerializeField]
        private UIValue_Text    m_Character_OccupationName = null;
        [SerializeField]
        private UIValue_Image   m_Character_PrimaryRoom = null;
        [SerializeField]
        private UIValue_Image   m_Character_SecondaryRoom = null;

        /// <summary>
        /// The live panel; static methods read widgets through it, and Awake destroys any later
        /// copy.
        /// </summary>
        private static UI_Description _instance = null;

        #region CHARACTER_PICTURE
        [System.Serializable]
        private struct CharacterPicture
        {
            public E_SpeciesType    species;
            public Sprite           picture;
        }
        /// <summary>
        /// Static and rebuilt in Awake; when a species is listed twice, the last entry wins.
        /// </summary>
        private static Dictionary<E_SpeciesType, Sprite> m_Pictures = null;
        #endregion

        #region CHARACTER_ACTIVITIES
        [System.Serializable]
        private struct CharacterActivity
        {
            public CharacterActor.E_ActionType  action;
            public Sprite                       sprite;
        }
        /// <summary>
        /// An action other than None that is missing here throws KeyNotFoundException in
        /// DisplayCharacterPage.
        /// </summary>
        private static Dictionary<CharacterActor.E_ActionType, Sprite> m_Activities = null;
        #endregion

        #region OCCUPANT_RENDERERS
        [System.Serializable]
        private struct OccupantFrontRenderer
        {
            public UIValue_Image    renderer;
            public Sprite           character;
            public Sprite           resource;
        }
        #endregion 

        /// <summary>
        /// Hides the front icon and every slot; sprites are left as they are and overwritten when
        /// next shown.
        /// </summary>
        private void ClearOccupants()
        {
            m_FrontRenderer.renderer.Show = false;
            foreach(var image in m_OccupantsPictures)
            {
                image.Show = false;
            }
        }
        /// <summary>
        /// Fills slots up to the smaller of the occupant and slot counts: with five occupants and
        /// three slots, only the first three are drawn. Every character occupant's species must
        /// have an entry in m_Pictures, or the lookup throws.
        /// </summary>
        private static void ShowCharacterOccupants<T>(RoomComponent<T> roomComponent)
        {
            _instance.m_FrontRenderer.renderer.Show = true;
            _instance.m_FrontRenderer.renderer.Sprite = _instance.m_FrontRenderer.character;
            for (int occupantPicturesIterator = 0; 
                occupantPicturesIterator < roomComponent.Occupants.Count && occupantPicturesIterator < _instance.m_OccupantsPictures.Count; 
                occupantPicturesIterator++)
            {
                // Occupants that are not character actor components leave their slot hidden.
                I_ActorComponent<CharacterActor> occupant = roomComponent.Occupants[occupantPicturesIterator] as I_ActorComponent<CharacterActor>;
                if (occupant == null)
                    continue;
                _instance.m_OccupantsPictures[occupantPicturesIterator].Show = true;
                _instance.m_OccupantsPictures[occupantPicturesIterator].Sprite = m_Pictures[occupant.GetActor().CurrentSpecies];
            }
        }
        /// <summary>
        /// Unlike the character version, every occupant is drawn, and its sprite comes from the
        /// resource's own visual.
        /// </summary>
        private static void ShowResourcesOccupants(RoomComponent<I_ResourceHandler> roomComponent)
        {
            _instance.m_FrontRenderer.renderer.Show = true;
            _instance.m_FrontRenderer.renderer.Sprite = _instance.m_FrontRenderer.resource;
            for (int occupantPicturesIterator = 0; 
                occupantPicturesIterator < roomComponent.Occupants.Count && occupantPicturesIterator < _instance.m_OccupantsPictures.Count; 
                occupantPicturesIterator++)
            {
                _instance.m_OccupantsPictures[occupantPicturesIterator].Show = true;
                _instance.m_OccupantsPictures[occupantPicturesIterator].Sprite = roomComponent.Occupants[occupantPicturesIterator].GetValue().GetVisual();
            }
        }

        /// <summary>
        /// Both pages are hidden so only the one about to be filled is visible.
        /// </summary>
        private void ClearBook()
        {
            m_Page_Character.Show = false;
            m_Page_Room.Show = false;
        }

        /// <summary>
        /// Resets every room section, so widgets left by the previously hovered room do not linger.
        /// </summary>
        private void ClearRoomPage()
        {
            ClearOccupants();
            ShowWorkingPage(false);
            ShowBuildingPage(false);
            ShowLodgingPage(false);
            ShowStoringPage(false);
        }
        private void UpdateLifePoint(int maxlifePoint, int currentLifePoint)
        {
            for (int lifeIterator = 0; lifeIterator < m_lifePointsLine.Count; lifeIterator++)
            {
                m_lifePointsLine[lifeIterator].SetActive(lifeIterator < maxlifePoint);
                m_lifePoints[lifeIterator].SetActive(lifeIterator < currentLifePoint);
            }
        }
        /// <summary>
        /// The index is inclusive: 0 lights one pip and -1 lights none.
        /// </summary>
        private void UpdateUpgrade(int indexUpgrade)
        {
            for (int upgradeIterator = 0; upgradeIterator < m_upgradePoints.Count; upgradeIterator++)
            {
                m_upgradePoints[upgradeIterator].SetActive(upgradeIterator <= indexUpgrade);
            }
        }

        /// <summary>
        /// Chooses the section for a completed room by its activity; a completed room whose
        /// activity is absent here shows only the header and pips.
        /// </summary>
        private static Dictionary<E_RoomActivity, System.Action<bool, Room>> m_PageActions = new Dictionary<E_RoomActivity, System.Action<bool, Room>>() 
        {
            { E_RoomActivity.Hosting,           ShowLodgingPage         },
            { E_RoomActivity.Storing,           ShowStoringPage         },
            { E_RoomActivity.Working,           ShowWorkingPage         },
        };
        /// <summary>
        /// Also shows the occupants of the room's E_ConstructionType component.
        /// </summary>
        private static void ShowBuildingPage(bool show, Room room = null)
        {
            _instance.m_Room_BuildCost.Show = show;
            _instance.m_Room_Buildstep.Show = show;
            if (show && room)
            {
                _instance.m_Room_BuildCost.Sprite = GlobalDatasManager.GetGeneralResourceSprite(room.CurrentData.GetConstructionCost());
                _instance.m_Room_Buildstep.Value = room.BuildStepLeft;
                ShowCharacterOccupants(room.GetRoomComponent<E_ConstructionType>());
            }
        }
        /// <summary>
        /// All three working widgets start hidden. The yield and its occupants appear only when the
        /// yield has a resource type, and the cost icon and arrow only when its level is above
        /// zero.
        /// </summary>
        private static void ShowWorkingPage(bool show, Room room = null)
        {
            _instance.m_Room_Cost.Show = _instance.m_ProductionArrow.Show = _instance.m_Room_Yield.Show = false;
            if (show && room)
            {
                I_ResourceHandler yield = room.CurrentData.GetYield();
                if (yield.GetResourceType() != E_ResourceType.None)
                {
                    _instance.m_Room_Yield.Show = true;
                    _instance.m_Room_Yield.Sprite = yield.GetVisual();
                    ShowCharacterOccupants(room.GetRoomComponent<I_OccupationHandler>());
                    if (yield.GetLevel() > 0)
                    {
                        _instance.m_Room_Cost.Show = true;
                        _instance.m_ProductionArrow.Show = true;
                        _instance.m_Room_Cost.Sprite = GlobalDatasManager.GetGeneralResourceSprite(room.CurrentData.GetYield().GetResourceType());
                    }
                }
            }
        }
        /// <summary>
        /// Has no widgets of its own to hide, so the call with false from ClearRoomPage changes
        /// nothing.
        /// </summary>
        private static void ShowLodgingPage(bool show, Room room = null)
        {
            if (show && room)
            {
                ShowCharacterOccupants(room.GetRoomComponent<I_Hostable>());
            }
        }
        /// <summary>
        /// m_Room_Cost is shared with the working section. The room's I_ResourceHandler component
        /// must be a StoringRoom, since the cast result is used without a null check.
        /// </summary>
        private static void ShowStoringPage(bool show, Room room = null)
        {
            _instance.m_Room_Cost.Show = false;

            if (show && room)
            {
                var storing = room.GetRoomComponent<I_ResourceHandler>() as StoringRoom;
                _instance.m_Room_Cost.Show = true;
                _instance.m_Room_Cost.Sprite = GlobalDatasManager.GetGeneralResourceSprite(storing.StorageType);
                ShowResourcesOccupants(room.GetRoomComponent<I_ResourceHandler>());
            }
        }
        /// <summary>
        /// When the hover ends, only the book is hidden. When it starts, the book is repositioned
        /// and reset, the header and pips are filled, and then comes the activity section for a
        /// Completed room or the building section for any other state.
        /// </summary>
        private void DisplayRoomPage(Room room, bool activationValue)
        {
            m_BookRenderer.Show = activationValue;
            if (activationValue)
            {
                m_BookRenderer.Position = m_OverPos.position;
                ClearBook();
                m_Page_Room.Show = true;

                ClearRoomPage();
                
                m_Room_SurvivalWay.Sprite = ConstructionManager.GetLogoSurvivalWay(room.CurrentData.GetSurvivalWay());

                m_Room_Name.Text = room.CurrentData.GetName();
                m_Room_Type.Sprite = room.CurrentData.GetUISprite();

                UpdateLifePoint(room.MaxLifePoint, room.LifePoints);
                UpdateUpgrade(room.CurrentUpgradeIndex);
                if (room.CurrentState == E_RoomState.Completed)
                {
                    if (m_PageActions.ContainsKey(room.Activity))
                        m_PageActions[room.Activity].Invoke(true, room);
                }
                else
                {
                    ShowBuildingPage(true, room);
                }
            }
        }
        /// <summary>
        /// Called with false, it only hides the book. With true, it fills every character field, so
        /// the character's CurrentOccupation must be non-null because its rooms are read.
        /// </summary>
        private void DisplayCharacterPage(CharacterActor character, bool activationValue)
        {
            m_BookRenderer.Show = activationValue;
            if (activationValue)
            {
                m_BookRenderer.Position = m_OverPos.position;
                ClearBook();
                // Room and activity icons are shown only when the character has a room or a
                // non-None action.
                m_Character_CurrentRoom.Show = m_Character_CurrentActivity.Show = false;
                m_Page_Character.Show = true;

                m_Character_Name.Text = character.CurrentName;
                // A species without a picture gets an empty image instead of a lookup error.
                if (m_Pictures.ContainsKey(character.CurrentSpecies))
                {
                    m_Character_Picture.Sprite = m_Pictures[character.CurrentSpecies];
                }
                else
                {
                    m_Character_Picture.Sprite = null;
                }
                // The survival-way icon is derived from the species, not stored on the character.
                m_Character_SurvivalWay.Sprite = GlobalDatasManager.GetSurvivalIcon(GlobalDatasManager.GetSurvivalWaySpecies(character.CurrentSpecies));

                m_Character_StayingDays.Value = character.CurrentStayingDays;

                m_Character_LodgmentType.Sprite = character.IsLodged ? m_CharacterLodged : m_CharacterHosted;
                if (character.CurrentRoom != null)
                {
                    m_Character_CurrentRoom.Show = true;
                    m_Character_CurrentRoom.Sprite = character.CurrentRoom.GetUISprite();
                }
                if (character.CurrentAction != CharacterActor.E_ActionType.None)
                {
                    m_Character_CurrentActivity.Show = true;
                    m_Character_CurrentActivity.Sprite = m_Activities[character.CurrentAction];
                }
                // Shows the species enum name exactly as written in code.
                m_Character_SpeciesName.Text = character.CurrentSpecies.ToString();
                // Each of these three lookups is dereferenced, so the species room and both
                // occupation rooms must exist.
                m_Character_SpeciesRoom.Sprite = GlobalDatasManager.GetSurvivalWayRoomAffectedBySpeciesType(character.CurrentSpecies).GetUISprite();
                m_Character_OccupationName.Text = character.CurrentOccupation.GetOccupationName();
                m_Character_PrimaryRoom.Sprite = character.CurrentOccupation.GetPrimaryRoom().GetUISprite();
                m_Character_SecondaryRoom.Sprite = character.CurrentOccupation.GetSecondaryRoom().GetUISprite();
            }
        }

        /// <summary>
        /// A later copy destroys its GameObject and returns before the tables are rebuilt, so the
        /// first instance's tables stay. An entry repeating a key overwrites the earlier one.
        /// </summary>
        private void Awake()
        {
            if (_instance)
            {
                Destroy(gameObject);
                return;
            }

            _instance = this;

            // Generate character pictures
            m_Pictures = new Dictionary<E_SpeciesType, Sprite>();
            foreach (CharacterPicture character in m_CharacterPictures)
            {
                if (!m_Pictures.ContainsKey(character.species))
                    m_Pictures.Add(character.species, null);

                m_Pictures[character.species] = character.picture;
            }
            // Generate character activities
            m_Activities = new Dictionary<CharacterActor.E_ActionType, Sprite>();
            foreach (CharacterActivity activity in m_CharacterActivities)
            {
                if (!m_Activities.ContainsKey(activity.action))
                    m_Activities.Add(activity.action, null);

                m_Activities[activity.action] = activity.sprite;
            }
        }
        /// <summary>
        /// Subscribing here, after Awake has built the lookups, means no hover reaches this panel
        /// before m_Pictures and m_Activities exist.
        /// </summary>
        private void Start()
        {
            ClearBook();

            Room.OnHoverRoom += DisplayRoomPage;
            CharacterActor.OnHoverCharacter += DisplayCharacterPage;
        }
        /// <summary>
        /// The instance check stops a destroyed copy from clearing the live panel; removing a
        /// handler that was never added is harmless for C# events.
        /// </summary>
        private void OnDestroy()
        {
            Room.OnHoverRoom -= DisplayRoomPage;
            CharacterActor.OnHoverCharacter -= DisplayCharacterPage;

            if (this == _instance)
                _instance = null;
        }
    }
}
