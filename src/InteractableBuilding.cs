/*
 * Clickable build spot. A click adds a room at the grid cell under either the object itself or an
 * anchor offset from it, and hovering scales it up. It returns itself to its pool when the
 * construction manager reports a room action click or a cancelled construction.
 */
using UnityEngine;

public class InteractableBuilding : Interactable
{
    [SerializeField] private float m_sizeHover = 1.2f;

    [SerializeField] private PoolObject m_poolObject;
    private Vector3 m_startScale;

    private Vector3 m_roomPosition;

    [SerializeField] private Color m_colorGizmo = Color.blue;
    [SerializeField] private float m_sizeGizmo = 1;
    [SerializeField] private string m_textInfo = "Anchor Point";

    [SerializeField] private bool m_useAnchoredPos;

    [SerializeField] private Vector3 m_anchoredPosition;
    [SerializeField] private Vector3 m_anchoredLocalPosition;

    /// <summary>
    /// Holds a world position only after Start has computed it.
    /// </summary>
    public Vector3 AnchoredPosition { get { return m_anchoredPosition; } }

    private void Start()
    {
        m_startScale = this.transform.localScale;
        // Computed once from the position at Start, e.g. a local offset of (0,−1,0) at (3,2,0)
        // gives (3,1,0).
        m_anchoredPosition = m_anchoredLocalPosition + transform.position;
    }

    void OnEnable()
    {
        // Handlers are added on enable and removed on disable, so a pooled object that is reused
        // does not pile up duplicate subscriptions.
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

        // The anchor lets the room cell differ from where the clickable sprite sits.
        if (m_useAnchoredPos)
        {
            ConstructionManager.AddRoom(Grid.Instance.GetCellPosition(m_anchoredPosition));
        }
        else
        {
            ConstructionManager.AddRoom(Grid.Instance.GetCellPosition(transform.position));
        }
    }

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
