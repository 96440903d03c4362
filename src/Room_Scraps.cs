/*
 * Handles the two scrap sprites on a room's left and right sides. GenerateScraps picks two
 * different sprites and avoids those used by the room found directly below. ComputeScrap then
 * checks each row's side neighbours. An empty neighbour cell shows that side's scrap, and a
 * neighbour passing RoomManager.CheckRoomNullOrEmpty has the facing pair thinned at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class Room_Scraps : Room_Component
{
    [SerializeField]
    private List<SpriteRenderer> m_scrapsRenderer;

    /// <summary>
    /// Index 0 is the left scrap and index 1 the right, and GenerateScraps fills exactly two
    /// sprites, so the list must hold exactly two renderers.
    /// </summary>
    protected SpriteRenderer ScrapLeft => m_scrapsRenderer[0];
    protected SpriteRenderer ScrapRight => m_scrapsRenderer[1];

    public void GenerateScraps()
    {
        var scrapSprites = new List<Sprite>(RoomManager.GetScrapsList());

        // Whatever this ray hits must carry a Room with a RoomScraps, whose two sprites are then
        // excluded from the choice.
        m_hit2D = Physics2D.Raycast(m_room.CenterPosition, Vector3.down, RoomManager.rayCastLengthVertical,
            RoomManager.layerMaskInteractable);
        if (m_hit2D.collider != null)
        {
            m_roomHitted = m_hit2D.transform.GetComponent<Room>();
            
            scrapSprites.Remove(m_roomHitted.RoomScraps.ScrapLeft.sprite);
            scrapSprites.Remove(m_roomHitted.RoomScraps.ScrapRight.sprite);
        }

        var chosenSprites = new Sprite[2];
        // At least two sprites must remain after the removals; the first pick is removed so that
        // the second one differs.
        chosenSprites[0] = scrapSprites[Random.Range(0, scrapSprites.Count)];
        scrapSprites.Remove(chosenSprites[0]);
        chosenSprites[1] = scrapSprites[Random.Range(0, scrapSprites.Count)];

        for (int i = 0; i < m_scrapsRenderer.Count; i++)
        {
            m_scrapsRenderer[i].sprite = chosenSprites[i];
        }
    }

    public void ComputeScrap()
    {
        DisplayScraps(Vector3.left);
        DisplayScraps(Vector3.right);
    }

    private void DisplayScraps(Vector3 direction)
    {
        for (int i = 0; i < m_room.RoomSizeUnit.y; i++)
        {
            // Finds row i's centre, then the cell one unit past this room's side edge in that row,
            // as Room_Bridges does.
            var posToCheckUpper = transform.position + Vector3.right * (m_room.RoomSizeUnit.x / 2f) * RoomManager.cellSize +
                                  Vector3.up * i * RoomManager.cellSize +
                                  Vector3.up * RoomManager.halfCellSize;

            var cellToCheckUpper = Grid.Instance.GetIndexCellByPosition(posToCheckUpper + direction *
                (m_room.RoomSizeUnit.x / 2f) * RoomManager.cellSize + direction);

            m_roomHitted = RoomManager.GetEmplacementFilled((int)m_room.SurvivalWay, cellToCheckUpper.x,
                cellToCheckUpper.y);

            // An empty cell shows this side's scrap, while a neighbouring room that fails the
            // null-or-empty check leaves it unchanged.
            if (m_roomHitted == null)
            {
                (direction == Vector3.left ? ScrapLeft.gameObject : ScrapRight.gameObject).SetActive(true);
            }
            else if (RoomManager.CheckRoomNullOrEmpty(m_roomHitted))
            {
                List<GameObject> objectCheck;

                if (direction == Vector3.left)
                    objectCheck = new List<GameObject>()
                    {
                        ScrapLeft.gameObject, m_roomHitted.RoomScraps.ScrapRight.gameObject
                    };
                else
                {
                    objectCheck = new List<GameObject>()
                    {
                        ScrapRight.gameObject, m_roomHitted.RoomScraps.ScrapLeft.gameObject
                    };
                }

                // Random.Range with int arguments excludes the maximum, so either scrap may be
                // picked.
                for (int j = 0; j < objectCheck.Count; j++)
                {
                    // The loop runs twice and each pass hides one of the pair at random, so at
                    // least one and possibly both are hidden.
                    objectCheck[Random.Range(0, objectCheck.Count)].SetActive(false);
                }
            }
        }
    }

    protected override void OnDestroyRoom()
    {
        base.OnDestroyRoom();

        for (int i = 0; i < m_scrapsRenderer.Count; i++)
        {
            m_scrapsRenderer[i].gameObject.SetActive(false);
        }
    }
}
