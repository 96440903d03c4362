/*
 * Shows a fence above each column of the room whose cell just above the top row is empty, and
 * hides all fences when the room is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Room_Fences : Room_Component
{
    [SerializeField]
    public List<GameObject> m_fences;

    public void ComputeFence()
    {
        // While the roof shows or the room is unfinished, the fences are left as they were;
        // Room_Roofs.DisplayRoof sets the roof flag.
        if (m_room.m_roofIsActive || !m_room.HasFinishBuild)
        {
            return;
        }

        for (int i = 0; i < m_room.RoomSizeUnit.x; i++)
        {
            m_roomHitted = RoomManager.GetEmplacementFilled((int)m_room.SurvivalWay, m_room.GridIndex.x + i,
                m_room.GridIndex.y + (m_room.RoomSizeUnit.y - 1) + 1);

            // Needs at least one fence per column of the room's width.
            m_fences[i].SetActive(m_roomHitted == null);
        }
    }
    protected override void OnDestroyRoom()
    {
        base.OnDestroyRoom();
        
        for (int i = 0; i < m_fences.Count; i++)
        {
            m_fences[i].SetActive(false);
        }
    }
}
