/*
 * Decides which roof pieces of a room show, based on which grid cells around it are occupied.
 * ComputeRoof first shows everything. It then hides this room's roof when a room sits diagonally
 * above either top corner or a roofed room sits directly above, hides the roof of any roofed room
 * directly below, and hides the eave sections on a side whose neighbour beside the top row fails
 * RoomManager.CheckRoomNullOrEmpty. DisplayRoof also sets the room's m_roofIsActive flag, which
 * Room_Fences reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class Room_Roofs : Room_Component
{
    [SerializeField]
    public List<GameObject> m_roofSectionLeft = new List<GameObject>();

    [SerializeField]
    public List<GameObject> m_roofSectionRight = new List<GameObject>();

    public List<GameObject> Roof => m_roof;

    [SerializeField]
    private List<GameObject> m_roof;

    private Vector2Int m_gridIndex;

    [SerializeField] private bool m_autoCatchRoofElements = true;

    protected override void OnValidate()
    {
        base.OnValidate();
        
        if(!m_autoCatchRoofElements)
            return;
        
        // GetComponentsInChildren returns this transform first and includes inactive children, so
        // index 0 is skipped below.
        var childRoofs = GetComponentsInChildren<Transform>(true);

        m_roof.Clear();
        for (int i = 1; i < childRoofs.Length; i++)
        {
            m_roof.Add(childRoofs[i].gameObject);
        }
    }

    public void ComputeRoof()
    {
        // Assumes the right section list is at least as long as the left one.
        for (var i = 0; i < m_roofSectionLeft.Count; i++)
        {
            m_roofSectionLeft[i].SetActive(true);
            m_roofSectionRight[i].SetActive(true);
        }

        DisplayRoof(true);

        m_gridIndex = m_room.GridIndex;

        // For a room at (3, 2) of size 2x1, these probe (2, 3) and (5, 3), the cells diagonally
        // above its top corners.
        CheckCellRoof(m_gridIndex.x - 1,
            m_gridIndex.y + (m_room.RoomSizeUnit.y - 1) + 1, true);


        CheckCellRoof(m_gridIndex.x + m_room.RoomSizeUnit.x,
            m_gridIndex.y + (m_room.RoomSizeUnit.y - 1) + 1, true);

        for (int i = 0; i < m_room.RoomSizeUnit.x; i++)
        {
            m_roomHitted = RoomManager.GetEmplacementFilled((int)m_room.SurvivalWay, m_gridIndex.x + i,
                m_gridIndex.y + (m_room.RoomSizeUnit.y - 1) + 1);

            if (m_roomHitted != null)
            {
                if (m_roomHitted.RoomRoofs)
                    DisplayRoof(false);
            }
            
            m_roomHitted = RoomManager.GetEmplacementFilled((int)m_room.SurvivalWay, m_gridIndex.x + i, m_gridIndex.y - 1);

            if (m_roomHitted != null)
            {
                if (m_roomHitted.RoomRoofs)
                    m_roomHitted.RoomRoofs.DisplayRoof(false);
            }
        }
        
        // The neighbours beside the top row decide whether the eave sections on that side stay
        // shown.
        m_roomHitted = RoomManager.GetEmplacementFilled((int)m_room.SurvivalWay, m_gridIndex.x - 1,
            m_gridIndex.y + (m_room.RoomSizeUnit.y - 1));

        if (!RoomManager.CheckRoomNullOrEmpty(m_roomHitted))
        {
            for (int i = 0; i < m_roofSectionLeft.Count; i++)
            {
                m_roofSectionLeft[i].SetActive(false);
            }
        }

        m_roomHitted = RoomManager.GetEmplacementFilled((int)m_room.SurvivalWay, m_gridIndex.x + m_room.RoomSizeUnit.x,
            m_gridIndex.y + (m_room.RoomSizeUnit.y - 1));

        if (!RoomManager.CheckRoomNullOrEmpty(m_roomHitted))
        {
            for (int i = 0; i < m_roofSectionRight.Count; i++)
            {
                m_roofSectionRight[i].SetActive(false);
            }
        }
    }

    private void CheckCellRoof(int cellToCheckX, int cellToCheckY, bool computeSelf)
    {
        if (!RoomManager.IsInsideGrid(cellToCheckX, cellToCheckY))
            return;

        // The indices are clamped before lookup. A filled cell hides this room's roof when
        // computeSelf is true, and otherwise hides the roof of the room found there.
        var roomContained = RoomManager.GetEmplacementFilled((int)m_room.SurvivalWay, Mathf.Clamp(cellToCheckX, 0, 15), Mathf.Clamp(cellToCheckY, 0, 6));

        if (RoomManager.GetEmplacementFilled((int)m_room.SurvivalWay, Mathf.Clamp(cellToCheckX, 0, 15), Mathf.Clamp(cellToCheckY, 0, 6)) != null)
        {
            if (computeSelf)
            {
                roomContained = m_room;
            }

            roomContained.RoomRoofs.DisplayRoof(false);
        }
    }

    public void DisplayRoof(bool activeRoof)
    {
        for (int i = 0; i < Roof.Count; i++)
        {
            Roof[i].SetActive(activeRoof);
        }

        m_room.m_roofIsActive = activeRoof;
    }
}
