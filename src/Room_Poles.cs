/*
 * Draws support poles under the room where the cell below is vacant, stretching each pole's sprite
 * down to whatever lies beneath. Each DisplayPole call shows or hides every pole, and the room a
 * pole lands on has its roof hidden. All poles are reactivated when the room is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Room_Poles : Room_Component
{
    [SerializeField]
    public List<SpriteRenderer> m_poles;

    [SerializeField]
    public LayerMask layerMaskGround = 13;

    private Vector3 positionPole;
    private Vector2Int indexPos;

    public void DisplayPole()
    {
        for (int i = 0; i < m_poles.Count; i++)
        {
            // Combines the pole's x with the room's y, so the lookup uses the pole's column in the
            // room's pivot row and then the row below it.
            positionPole = m_room.transform.position;
            positionPole.x = m_poles[i].gameObject.transform.position.x;

            indexPos = Grid.Instance.GetIndexCellByPosition(positionPole);

            m_roomHitted = RoomManager.GetEmplacementFilled((int)m_room.SurvivalWay, indexPos.x, indexPos.y - 1);

            // Row 0 has no row below, so it never gets a pole.
            bool showPole = RoomManager.CheckRoomNullOrEmpty(m_roomHitted) && !(indexPos.y - 1 < 0);
            
            m_poles[i].gameObject.SetActive(showPole);

            if (!showPole)
            {
                continue;
            }

            m_hit2D = Physics2D.Raycast(m_poles[i].gameObject.transform.position, Vector3.down, 100f,
                RoomManager.layerMaskInteractable);

            // A hit on an EmptyRoom, or no hit at all, is replaced by a cast against
            // layerMaskGround, so poles reach past empty rooms to the ground.
            if (m_hit2D.collider != null)
            {
                if (m_hit2D.collider.gameObject.GetComponent<EmptyRoom>() != null)
                {
                    m_hit2D = Physics2D.Raycast(m_poles[i].gameObject.transform.position, Vector3.down, 100f,
                        layerMaskGround);
                }
            }
            else
            {
                m_hit2D = Physics2D.Raycast(m_poles[i].gameObject.transform.position, Vector3.down, 100f,
                    layerMaskGround);
            }

            if (m_hit2D.collider != null)
            {
                // The sprite's height becomes the hit distance, spanning from the pole to the
                // surface hit.
                m_poles[i].size = new Vector2(m_poles[i].size.x, m_hit2D.distance);
                m_roomHitted = m_hit2D.collider.gameObject.GetComponent<Room>();

                if (m_roomHitted && m_roomHitted.RoomRoofs)
                {
                    m_roomHitted.RoomRoofs.DisplayRoof(false);
                }
            }
        }
    }

    protected override void OnDestroyRoom()
    {
        base.OnDestroyRoom();

        for (int i = 0; i < m_poles.Count; i++)
        {
            m_poles[i].gameObject.SetActive(true);
        }
    }
}
