/*
 * Handles hover and single clicks on interactables while construction mode is active, and
 * announces that mode through static start and stop events. Each Update raycasts against the
 * interactable mask. It exits the previous target when the pointer moves to another interactable,
 * to a collider without one, or to nothing. On a mouse press it calls OnClick on the current
 * target. Unlike ClassicController, it sends no stay-hover, double-click or click-up calls.
 */
using System;
using UnityEngine;

public class ConstructionController : Controller
{
    public static event Action OnStartController;
    public static event Action OnStopController;
    [Header("RayCast")]
    [SerializeField]
    private LayerMask m_layerMaskInteractable;
    private RaycastHit2D m_hit2D;

    private IInteractable m_lastInteractableRayCasted;
    private IInteractable m_interactableTouch;

    protected override void StartController()
    {
        base.StartController();
        // Fires after the base has stored this as m_CurrentController, so listeners already see it
        // as the current controller.
        OnStartController?.Invoke();
    }

    protected override void StopController()
    {
        base.StopController();
        OnStopController?.Invoke();
    }

    protected override void Update()
    {
        base.Update();
        m_hit2D = PlayerController.Instance.LaunchRayCast(m_layerMaskInteractable);
        if (m_hit2D.collider != null)
        {
            m_interactableTouch = m_hit2D.transform.GetComponent<IInteractable>();

            if (m_interactableTouch == null)
            {
                PointerExitTarget();
                return;
            }

            //If Hover ANOTHER Interactable
            if (m_interactableTouch != null && m_lastInteractableRayCasted != m_interactableTouch)
            {
                PointerExitTarget();
                m_interactableTouch.OnHover();
            }
            m_lastInteractableRayCasted = m_interactableTouch;
            if (Input.GetMouseButtonDown(0))
            {
                m_lastInteractableRayCasted.OnClick();
            }
        }
        else
        {
            if (m_lastInteractableRayCasted != null)
            {
                PointerExitTarget();
            }
        }
    }

    private void PointerExitTarget()
    {
        if (m_lastInteractableRayCasted == null)
            return;
        m_lastInteractableRayCasted.OnExit();
        m_lastInteractableRayCasted = null;
    }
}
