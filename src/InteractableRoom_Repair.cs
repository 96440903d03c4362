/*
 * Clickable repair marker. A click finds the room filling the village grid slot at this object's
 * position and passes it to ClickRoom, which by default asks the construction manager to repair
 * it. Hover scaling and pool disposal work as they do on build spots.
 */
using UnityEngine;

public class InteractableRoom_Repair : Interactable
{
    [SerializeField] private float m_sizeHover = 1.2f;

    [SerializeField] private PoolObject m_poolObject;
    private Vector3 m_startScale;
    private Vector3 m_roomPosition;

    private Room m_roomToRepair;

    private void Start()
    {
        m_startScale = this.transform.localScale;
    }

    void OnEnable()
    {
        m_poolObject = GetComponent<PoolObject>();
        ConstructionManager.OnClickButtonRoomAction += m_poolObject.DisposeObject;
        ConstructionManager.OnCancelConstruction += m_poolObject.DisposeObject;
    }

    public void OnDisable()
    {
        ConstructionManager.OnClickButtonRoomAction -= m_poolObject.DisposeObject;
        ConstructionManager.OnCancelConstruction -= m_poolObject.DisposeObject;
    }

    public override void OnClick()
    {
        base.OnClick();

        // The survival-way enum is cast to int as the lookup key, and the cell index comes from
        // this object's world position.
        ClickRoom(RoomManager.GetEmplacementFilled((int)E_SurvivalWayType.Village, Grid.Instance.GetIndexCellByPosition(transform.position)));
    }

    /// <summary>
    /// Virtual, so subclasses can act differently on the same room lookup.
    /// </summary>
    protected virtual void ClickRoom(Room room) => ConstructionManager.RepairRoom(room);

    public override void OnHover()
    {
        base.OnHover();
        transform.localScale = m_startScale * m_sizeHover;
    }

    public override void OnExit()
    {
        base.OnExit();
        transform.localScale = m_startScale;
    }
}
