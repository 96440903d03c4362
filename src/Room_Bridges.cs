/*
 * Places bridge sprites across empty cells between this room and the next room to its left or
 * right. For each row of the room it probes the neighbouring cell, casts a ray sideways and fills
 * the gap with pooled bridge objects. These objects are kept in a list and returned to the pool
 * when the room is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Room_Bridges :Room_Component
{
    [SerializeField] private float m_distanceBridgeCheck = 4;

    private List<PoolObject> m_bridgesInstancied = new List<PoolObject>();
    private Room m_roomCell;
    private Room m_roomUnder;

    public void ComputeBridge()
    {
        DisplayBridge(Vector3.left);
        DisplayBridge(Vector3.right);
    }

    private void DisplayBridge(Vector3 direction)
    {
        // The two halves add up to the full room width, plus m_distanceBridgeCheck cells, so a
        // 2-wide room with cell size 1 casts 6 units from its centre.
        float length = m_room.RoomSizeUnit.x / 2f * RoomManager.cellSize + m_room.RoomSizeUnit.x / 2f * RoomManager.cellSize + RoomManager.cellSize * m_distanceBridgeCheck;
        E_SurvivalWayType survivalWay = m_room.SurvivalWay;

        for (int i = 0; i < m_room.RoomSizeUnit.y; i++)
        {
            // Row i's centre: half the width along x, i cells plus half a cell up. The probe cell
            // sits one unit past this room's edge on the given side, in that row.
            var rowCenter = transform.position + Vector3.right * (m_room.RoomSizeUnit.x / 2f) * RoomManager.cellSize +
                            Vector3.up * i * RoomManager.cellSize + Vector3.up * RoomManager.halfCellSize;
            Vector2Int cellToCheck = Grid.Instance.GetIndexCellByPosition(
                rowCenter + direction * (m_room.RoomSizeUnit.x) / 2f * RoomManager.cellSize + direction);

            // A filled neighbour cell means the rooms already touch in this row, so no bridge is
            // needed.
            if (RoomManager.GetEmplacementFilled((int)m_room.SurvivalWay, cellToCheck.x, cellToCheck.y) != null)
            {
                continue;
            }

            m_hit2D = Physics2D.Raycast(rowCenter, direction, length, RoomManager.layerMaskInteractable);

            if (m_hit2D.collider != null && m_hit2D.collider.GetComponent<Room>() != null)
            {
                // The distance counts from the row centre. For a 2-wide room, cell size 1 and a
                // 3-cell gap it is 4, so j runs from 0 to 3, and the fourth cell, inside the hit
                // room, is left to the filled-cell check below.
                for (int j = 0; j < Mathf.FloorToInt(m_hit2D.distance / RoomManager.cellSize); j++)
                {
                    m_roomCell = RoomManager.GetEmplacementFilled((int)survivalWay,
                        cellToCheck.x + j * (int)direction.x,
                        cellToCheck.y);
                    m_roomUnder = RoomManager.GetEmplacementFilled((int)survivalWay,
                        cellToCheck.x + j * (int)direction.x,
                        cellToCheck.y - 1);

                    // A bridge goes only into an empty cell whose cell below passes
                    // RoomManager.CheckRoomNullOrEmpty.
                    if (!RoomManager.CheckRoomNullOrEmpty(m_roomUnder) || m_roomCell != null)
                    {
                        continue;
                    }

                    var bridgeInstanced = PoolManager.Instance.ReuseObject(E_PoolEnum.Bridge,
                        Grid.Instance.GetPositionCellByIndex(cellToCheck.x + j * (int)direction.x, cellToCheck.y),
                        default(Quaternion));

                    m_bridgesInstancied.Add(bridgeInstanced.GetComponent<PoolObject>());
                }
            }
        }
    }

    protected override void OnDestroyRoom()
    {
        base.OnDestroyRoom();

        for (int i = 0; i < m_bridgesInstancied.Count; i++)
        {
            m_bridgesInstancied[i].DisposeObject();
        }

        m_bridgesInstancied.Clear();
    }
}
