/*
 * Drives hover and click feedback for the interactable under the pointer while this controller is
 * enabled. Each Update raycasts through the PlayerController against the interactable mask and
 * remembers the last interactable hit. That target gets OnHover once on entry, OnStayHover every
 * frame and OnExit on leaving. Mouse presses and releases become click, double-click and click-up
 * calls on it.
 */
using UnityEngine;
using UnityEngine.Playables;

public class ClassicController : Controller
{
    [Header("RayCast")]
    [SerializeField]
    private LayerMask m_layerMaskInteractable;
    private RaycastHit2D m_currentHit2D;
    private Vector3 m_pointerPosition;

    [Header("DoubleClick")]
    [SerializeField]
    private float m_maxClickBetweenClicks = .5f;
    private float m_lastClick;

    private IInteractable m_lastInteractableRayCasted;
    private IInteractable m_interactableTouch;

    protected override void Update()
    {
        base.Update();
        m_currentHit2D = PlayerController.Instance.LaunchRayCast(m_layerMaskInteractable);
        if (m_currentHit2D.collider != null)
        {
            m_interactableTouch = m_currentHit2D.transform.GetComponent<IInteractable>();

            // A collider with no interactable ends the previous target's hover.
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

            // Runs on every frame the pointer stays on the same target, including the entry frame
            // right after OnHover.
            m_lastInteractableRayCasted.OnStayHover();

            //Clickable
            if (Input.GetMouseButtonDown(0))
            {
                //DoubleClickable
                if (Time.time - m_lastClick <= m_maxClickBetweenClicks)
                {
                    // With a 0.5 s window, clicks at 10.0 and 10.3 give OnClick and then
                    // OnDoubleClick. Resetting the time to 0 makes a third click at 10.6 a single
                    // click again. The time is shared across targets, not kept per target.
                    m_lastInteractableRayCasted.OnDoubleClick();
                    m_lastClick = 0;
                }
                else
                {
                    m_lastInteractableRayCasted.OnClick();
                    m_lastClick = Time.time;
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                // Click-up goes to whatever is under the pointer at release, which may not be the
                // target that was pressed.
                m_lastInteractableRayCasted.OnClickUp();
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
