/*
 * A room-only hover panel. It subscribes to Room.OnHoverRoom in Start, moves its page to a fixed
 * anchor, and fills the room's name, type and survival-way icons, its life and upgrade pips, and
 * either the working or the building section. Unlike the book panel, it holds no static state and
 * shows no occupants; each hover fully resets both sections before choosing one.
 */
using Com.Common.GUI;

using System.Collections.Generic;

using UnityEngine;

namespace Com.Diluvian.Construction.UIConstruction
{
    public class UI_RoomInfo : MonoBehaviour
    {
        /// <summary>
        /// Anchor the page is moved to whenever it opens.
        /// </summary>
        [SerializeField]
        private Transform m_OverPos = null;

        [Header("PAGE ROOM")]
        [SerializeField]
        private UIValue         m_Page = null;
        [SerializeField]
        private UIValue_Text    m_Room_Name = null;
        [SerializeField]
        private UIValue_Image   m_Room_Type = null;
        [SerializeField]
        private UIValue_Image   m_Room_SurvivalWay = null;
        [Header("PAGE ROOM BUILDING")]
        [SerializeField]
        private UIValue_Image   m_Room_BuildCost = null;
        [SerializeField]
        private UIValue_Float   m_Room_Buildstep = null;
        [Header("PAGE ROOM WORKING")]
        [SerializeField]
        private UIValue_Image   m_Room_Cost = null;
        [SerializeField]
        private UIValue         m_ProductionArrow = null;
        [SerializeField]
        private UIValue_Image   m_Room_Yield = null;

        [SerializeField]
        private List<GameObject> m_lifePointsLine = null;
        /// <summary>
        /// Indexed in step with m_lifePointsLine, so it needs at least as many entries.
        /// </summary>
        [SerializeField]
        private List<GameObject> m_lifePoints     = null;
        [SerializeField]
        private List<GameObject> m_upgradePoints  = null;

        /// <summary>
        /// Hides both sections so a previously hovered room's widgets do not linger.
        /// </summary>
        private void ClearPage()
        {
            ShowWorkingPage(false);
            ShowBuildingPage(false);
        }

        /// <summary>
        /// Build cost and steps left are filled only when a room is given; called with false, it
        /// just hides them.
        /// </summary>
        private void ShowBuildingPage(bool show, Room room = null)
        {
            m_Room_BuildCost.Show = show;
            m_Room_Buildstep.Show = show;
            if (show && room)
            {
                m_Room_BuildCost.Sprite = GlobalDatasManager.GetGeneralResourceSprite(room.CurrentData.GetConstructionCost());
                m_Room_Buildstep.Value = room.BuildStepLeft;
            }
        }
        /// <summary>
        /// All three widgets start hidden. A null yield keeps them hidden, and the cost icon and
        /// arrow appear only when the yield's level is above zero.
        /// </summary>
        private void ShowWorkingPage(bool show, Room room = null)
        {
            m_Room_Cost.Show = m_ProductionArrow.Show = m_Room_Yield.Show = false;
            if (show && room)
            {
                var yield = room.CurrentData.GetYield();
                if (yield != null)
                {
                    m_Room_Yield.Show = true;
                    m_Room_Yield.Sprite = yield.GetVisual();

                    if (yield.GetLevel() > 0)
                    {
                        m_Room_Cost.Show = true;
                        m_ProductionArrow.Show = true;
                        m_Room_Cost.Sprite = GlobalDatasManager.GetGeneralResourceSprite(room.CurrentData.GetYield().GetResourceType());
                    }
                }
            }
        }

        /// <summary>
        /// With false, the page is only hidden; with true, it is reset, positioned and filled.
        /// </summary>
        private void DisplayScreen(Room room, bool activationValue)
        {
            m_Page.Show = activationValue;
            if (activationValue)
            {
                ClearPage();
                m_Page.Position = m_OverPos.position;

                m_Room_SurvivalWay.Sprite = ConstructionManager.GetLogoSurvivalWay(room.CurrentData.GetSurvivalWay());
                
                m_Room_Name.Text = room.CurrentData.GetName();
                m_Room_Type.Sprite = room.CurrentData.GetUISprite();

                // This branch's page is cleared again before the state branch below, so the state
                // check alone decides what stays visible.
                if (room.HasFinishBuild)
                {
                    ShowWorkingPage(activationValue, room);
                }
                else
                {
                    ShowBuildingPage(activationValue, room);
                }

                UpdateLifePoint(room.MaxLifePoint, room.LifePoints);
                UpdateUpgrade(room.CurrentUpgradeIndex);
                ClearPage();
                // Completed rooms get the working section; every other state gets the building
                // section.
                if (room.CurrentState == Com.Diluvian.Rooms.E_RoomState.Completed)
                {
                    ShowWorkingPage(activationValue, room);
                }
                else
                {
                    ShowBuildingPage(activationValue, room);
                }   
            }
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
        /// Inclusive index: upgrade 2 lights pips 0, 1 and 2.
        /// </summary>
        private void UpdateUpgrade(int indexUpgrade)
        {
            for (int upgradeIterator = 0; upgradeIterator < m_upgradePoints.Count; upgradeIterator++)
            {
                m_upgradePoints[upgradeIterator].SetActive(upgradeIterator <= indexUpgrade);
            }
        }

        /// <summary>
        /// Hidden until the first hover event.
        /// </summary>
        private void Start()
        {
            m_Page.Show = false;
            Room.OnHoverRoom += DisplayScreen;
        }
        /// <summary>
        /// Room.OnHoverRoom is reached through the type, so without this the event would keep a
        /// delegate to this destroyed component.
        /// </summary>
        private void OnDestroy()
        {
            Room.OnHoverRoom -= DisplayScreen;
        }
    }
}
