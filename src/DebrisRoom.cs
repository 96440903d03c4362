/*
 * Turns a room slot into a clickable debris chest that yields one resource. InitDebrisRoom must
 * run first: it stores the footprint and resource handler, records the chest's scale for hover,
 * picks a background by width and sizes the collider. A click builds a resource item and tries to
 * place it in a Hangar room. On success the item is moved onto the debris and animated, and the
 * room is destroyed; otherwise the item goes back to its pool.
 */
using Com.Diluvian.Villages;
using Com.Diluvian.ResourceHandling;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DebrisRoom : EmptyRoom
{
    /// <summary>
    /// Stays zero until InitDebrisRoom runs, so hovering before then shrinks the chest to nothing.
    /// </summary>
    private Vector3 m_startScale;
    private I_ResourceHandler m_resourceHandler;
    [SerializeField] private SpriteRenderer m_rendererBG;
    [SerializeField] private SpriteRenderer m_rendererChest;
    [SerializeField] private float m_sizeHover = 1.2f;

    public override void OnClick()
    {
        base.OnClick();
        Debug.Log("OnClick DebrisRoom");
        var resourceItem = ResourcesManager.CreateResource(m_resourceHandler);

        Village.TryEnterRoom<I_ResourceHandler>(E_RoomType.Hangar, resourceItem, out var result);

        var previousPos = resourceItem.transform.position;

        if (result)
        {
            resourceItem.SetPosition(transform.position);
            resourceItem.PlayCollectAnimation(previousPos);
            DestroyRoom(true);
        }
        else
        {
            resourceItem.GetComponent<PoolObject>().DisposeObject();
        }
    }

    public override void OnHover()
    {
        base.OnHover();

        m_rendererChest.transform.localScale = m_startScale * m_sizeHover;
    }

    public override void OnExit()
    {
        base.OnExit();

        m_rendererChest.transform.localScale = m_startScale;
    }

    public void InitDebrisRoom(Vector2Int sizeUnitPreviousRoom, I_ResourceHandler resourceHandler)
    {
        m_roomSizeUnit = sizeUnitPreviousRoom;
        m_resourceHandler = resourceHandler;
        m_startScale = m_rendererChest.transform.localScale;

        m_rendererBG.sprite = RoomManager.GetRandomDebris(RoomSizeUnit.x);

        m_boxCollider2D.size = Vector2.one * m_roomSizeUnit * RoomManager.cellSize - Vector2.one / 2f;
        // A 2x1 footprint with a cell size of 2 gives a 3.5 by 1.5 box offset by (2, 1), so it
        // covers the room up and to the right of its pivot.
        m_boxCollider2D.offset = Vector2.one / 2f * m_roomSizeUnit * RoomManager.cellSize;
    }
}
