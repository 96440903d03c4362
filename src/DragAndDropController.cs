/*
 * Moves one droppable object with the pointer from the moment this controller is enabled until the
 * mouse button is released. StartController raycasts for an interactable and, if one is found,
 * begins the drag. Update then runs the step stored in m_DragAction: follow the pointer, snap to a
 * hovered drop area, or return to the original parent's position. It also tracks the drop-area
 * collider under the pointer to send enter and exit notices, and on mouse-up picks the next step.
 * Static events announce the start and end of each drag.
 */
using System;
using Com.Common.GUI.DragAndDrop;
using UnityEngine;

public class DragAndDropController : Controller
{
    [SerializeField]
    private Camera m_camera;

    [SerializeField]
    private float m_DragSpeed = 0.1f;
    [SerializeField]
    private LayerMask m_layerMaskInteractable;
    [SerializeField]
    private LayerMask m_layerMaskDropArea;
    private float m_rayDistance = 100f;
    private RaycastHit2D m_hit2D;
    private RaycastHit2D m_lastDropAreaHit;

    public Vector3 MousePosition
    {
        get
        {
            Vector3 pointerPosition = Input.mousePosition;
            // ScreenToWorldPoint reads z as the distance from the camera. With the camera at z =
            // -10 looking along +z, a distance of 10 puts the point on the z = 0 plane.
            pointerPosition.z = -m_camera.transform.position.z;
            return m_camera.ScreenToWorldPoint(pointerPosition);
        }
    }

    private I_Droppable m_CurrentDroppable;

    protected System.Action m_DragAction;
    private Transform m_OriginalParent;

    public static event Action<I_Droppable> OnStartDrag;
    public static event Action<I_Droppable> OnStopDrag;

    protected void LerpToLocation(Vector3 destination)
    {
        // Appliquer le déplacement
        m_CurrentDroppable.SetPosition(destination);
    }

    /// <summary>
    /// Places the droppable at once and runs the callback in the same call; both follow-up steps
    /// use it to call DoEndDrag.
    /// </summary>
    protected void GoToPosition(Vector3 destination, Action action)
    {
        m_CurrentDroppable.SetPosition(destination);
        action();
    }

    // méthode envoyée par le controleur quand l'utilisattueur est actif
    protected void StartDrag()
    {
        // Saved now because ReturnToOrigin later moves the droppable back to this parent's
        // position.
        m_OriginalParent = m_CurrentDroppable.GetTransform().parent;
        m_CurrentDroppable.DoStartDrag();
        m_DragAction = Drag;
        OnStartDrag?.Invoke(m_CurrentDroppable);
    }

    // méthode envoyée par le controleur quand l'utilisattueur relache l'objet
    protected void EndDrag()
    {
        OnStopDrag?.Invoke(m_CurrentDroppable);
        // Decides by the droppable's own hover state, not by the drop-area raycast tracked in
        // Update. The step chosen here then runs on each later Update.
        if (m_CurrentDroppable.IsOveringEmplacement())
        {
            m_DragAction = GoToNextArea;
        }
        else
        {
            m_DragAction = ReturnToOrigin;
        }
    }

    // méthode de déplacement de l'objet
    protected void Drag()
    {
        LerpToLocation(MousePosition);
    }

    // méthode de déplacement de l'objet
    private void GoToNextArea()
    {
        GoToPosition(m_CurrentDroppable.GetOveredTransform().position, () =>
        {
            m_CurrentDroppable.DoEndDrag();
        }
        );

    }
    // méthode de déplacement de l'objet
    private void ReturnToOrigin()
    {
        GoToPosition(m_OriginalParent.position, () =>
        {
            m_CurrentDroppable.DoEndDrag();
        }
        );

    }

    private void DontDrag()
    {

    }

    protected override void StartController()
    {
        base.StartController();
        m_hit2D = PlayerController.Instance.LaunchRayCast(m_layerMaskInteractable);
        if (m_hit2D.collider != null)
        {
            // Reads I_Droppable from the hit collider; the drag only starts when something was
            // hit.
            m_CurrentDroppable = m_hit2D.collider.GetComponent<I_Droppable>();
            StartDrag();
        }
    }

    protected override void Update()
    {
        base.Update();
        m_DragAction();
        m_hit2D = PlayerController.Instance.LaunchRayCast(m_layerMaskDropArea);
        if (m_hit2D.collider != null)
        {
            // Compares the colliders: hits convert to bool, so comparing them would miss a move
            // straight from one area onto the next.
            if (m_lastDropAreaHit.collider != m_hit2D.collider)
            {
                // On the first area entered the stored hit is empty, so OnExitDrop receives a null
                // collider.
                m_CurrentDroppable.OnExitDrop(m_lastDropAreaHit.collider);
                m_CurrentDroppable.OnEnterDrop(m_hit2D.collider);
            }
            m_lastDropAreaHit = m_hit2D;
        }
        else
        {
            if (m_lastDropAreaHit)
            {
                m_CurrentDroppable.OnExitDrop(m_lastDropAreaHit.collider);
                m_lastDropAreaHit = default;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            EndDrag();
        }
    }
}
