/*
 * Drives a camera across a 2D plane through one of three per-frame modes: free movement, a timed
 * transition to a point, or following a transform. Update invokes whichever handler m_doAction
 * holds, and the SetMode methods swap it. In move mode, scroll-wheel zoom (ComputeZoom) changes z
 * and can steer toward the pointer, while edge scrolling, right-button panning and arrow or ZQSD
 * keys push m_targetPosition, which the camera eases toward. Every mode keeps x and y inside
 * m_boundaries shrunk by half the safe-zone size, and publishes the resulting z through
 * OnUpdateZoom. Transition returns to move mode by itself and then runs its callback; follow mode
 * lasts until SetModeMove is called.
 */
using UnityEngine;
using System;

public class MainCamera : MonoBehaviour
{
    #region BaseParameters

    [Header("Base Parameters")]
    [SerializeField] public Camera m_Camera;
    [SerializeField] private PerspectiveSafeZone m_perspectiveSafeZone;
    public float CameraHeight { get { return m_perspectiveSafeZone.Height; } }
    public float CameraWidth { get { return m_perspectiveSafeZone.Width; } }
    /// <summary>
    /// Holds the current mode's per-frame handler; it must be set before the first Update, which
    /// Start does.
    /// </summary>
    private Action m_doAction;

    #endregion

    #region Boundaries

    [Header("Boundaries")]
    [SerializeField] public Rect m_boundaries;
    private Vector2 m_boundariesMin;
    private Vector2 m_boundariesMax;
    private Vector3 m_newPosCamera;

    #endregion

    #region Keyboard

    [Header("Input KeyBoard")]
    [SerializeField] private float m_stepValueMoving = 5.0f;

    #endregion

    #region Movement
    [Header("Movement Values")]
    [SerializeField] private float m_smoothTimeMove = 0.3f;

    /// <summary>
    /// Point the camera eases toward in move mode; zoom, panning, edge scrolling and keys all write
    /// it, and it is clamped to the boundaries each frame.
    /// </summary>
    private Vector3 m_targetPosition;
    private Vector3 m_deltaPosition;
    /// <summary>
    /// Shared between modes: the previous mouse position while panning, and the previous camera
    /// position during transition and follow.
    /// </summary>
    private Vector3 m_lastPosition;

    private bool m_isPanning;
    #endregion

    #region Movement pointorOutsideScreen
    /// <summary>
    /// Screen.width / 100 is integer division before the float multiply: at 1920 pixels wide this
    /// gives 19 * 2.5 = 47.5 pixels.
    /// </summary>
    private float WidthLimit
    {
        get
        {
            return Screen.width / 100 * m_percentageBoudaries;
        }
    }

    private float HeightLimit
    {
        get
        {
            return Screen.height / 100 * m_percentageBoudaries;
        }
    }

    /// <summary>
    /// True when the pointer lies in the edge band of WidthLimit or HeightLimit pixels along any
    /// screen border, which is where edge scrolling happens.
    /// </summary>
    private bool IsPointorInsideBoundariesScreen
    {
        get
        {
            return (Input.mousePosition.x < WidthLimit || Input.mousePosition.y < HeightLimit || Input.mousePosition.x > Screen.width - WidthLimit || Input.mousePosition.y > Screen.height - HeightLimit);
        }
    }

    /// <summary>
    /// One pixel of slack on each side, so a pointer resting exactly on the screen border still
    /// counts as on screen.
    /// </summary>
    private bool IsPointorOutsideScreen
    {
        get
        {
            return (Input.mousePosition.x < -1 || Input.mousePosition.y < (-1) || Input.mousePosition.x > Screen.width + 1 || Input.mousePosition.y > Screen.height + 1);
        }
    }

    [Header("Movement Values - OutsideScreen")]
    [SerializeField] private float m_percentageBoudaries = 2.5f;
    /// <summary>
    /// Set only when the pointer is out of the edge band, so edge scrolling starts only after the
    /// pointer has been in the inner area, not when it enters the band from off screen.
    /// </summary>
    private bool m_canMoveWithScreenOutside;
    #endregion

    #region Transition
    [Header("Transition")]
    [SerializeField] float m_durationTransition;
    [SerializeField] float m_speedTransition;

    private float m_elapsedTime;
    private float m_ratio;
    private Vector3 m_endPosTransition;

    private Action m_callbackTransition;

    #endregion

    #region Zoom

    [Header("Zoom Parameters")]
    [SerializeField] private string m_inputScroll = "Mouse ScrollWheel";
    [SerializeField] private float m_zoomSensitivity = 15.0f;
    [SerializeField] private float m_smoothTimeZoom = 0.3f;
    [SerializeField] private float m_zoomDistanceMin = 5.0f;
    [SerializeField] private float m_zoomDistanceMax = 30.0f;

    private Vector3 posPointorZoom;
    private float m_distanceZ;
    /// <summary>
    /// Zoom goal that the actual z (m_distanceZ) is smoothed toward; scrolling moves it in move
    /// mode, while the transition and follow modes set it directly.
    /// </summary>
    private float m_targetedDistanceZ;
    private float m_velocityZoom;
    private float m_ratioZoom;
    private bool m_isZooming;
    /// <summary>
    /// Marks that m_targetPosition was set by zooming toward the pointer, so it can be dropped once
    /// the zoom settles.
    /// </summary>
    private bool m_isMovingByZoom;

    public float ZoomDistanceMin { get { return m_zoomDistanceMin; } }
    public float ZoomDistanceMax { get { return +m_zoomDistanceMax; } }
    #endregion

    #region MouseSensibility

    [Header("Mouse Sensibility")]
    [SerializeField] private float m_mouseSensibilityMin;
    [SerializeField] private float m_mouseSensibilityMax;

    /// <summary>
    /// Pan speed shrinks as m_ratioZoom rises: with zoom limits 5 and 30 and z at 17.5, m_ratioZoom
    /// is 0.5 and the result is half of m_mouseSensibilityMax, then clamped to the min..max range.
    /// </summary>
    private float MouseSensibility
    {
        get
        {
            return Mathf.Clamp(m_mouseSensibilityMax * (1 - m_ratioZoom), m_mouseSensibilityMin, m_mouseSensibilityMax);
        }
    }

    #endregion

    #region FollowTarget

    [SerializeField] private float m_smoothTimeFollowTarget = 3.0f;
    [Header("Follow Target")]
    private Transform m_targetToFollow;
    #endregion

    #region Events

    [Header("Events")]
    public static Action<float> OnUpdateZoom;

    #endregion

    [SerializeField] private GameObject m_shortcutTEMP;
    [SerializeField] private GameObject m_CameraSliderTEMP;

    private readonly KeyCode m_inputLeft = KeyCode.LeftArrow;
    private readonly KeyCode m_inputRight = KeyCode.RightArrow;
    private readonly KeyCode m_inputUp = KeyCode.UpArrow;
    private readonly KeyCode m_inputDown = KeyCode.DownArrow;

    private readonly KeyCode m_inputQ = KeyCode.Q;
    private readonly KeyCode m_inputD = KeyCode.D;
    private readonly KeyCode m_inputZ = KeyCode.Z;
    private readonly KeyCode m_inputS = KeyCode.S;

    #region GettingInputPressed
    private bool IsLeftInputPressed
    {
        get
        {
            return Input.GetKey(m_inputLeft) || Input.GetKey(m_inputQ);
        }
    }

    private bool IsRightInputPressed
    {
        get
        {
            return Input.GetKey(m_inputRight) || Input.GetKey(m_inputD);
        }
    }

    private bool IsUpInputPressed
    {
        get
        {
            return Input.GetKey(m_inputUp) || Input.GetKey(m_inputZ);
        }
    }

    private bool IsDownInputPressed
    {
        get
        {
            return Input.GetKey(m_inputDown) || Input.GetKey(m_inputS);
        }
    }



    #endregion

    /// <summary>
    /// The same step drives both keyboard movement and edge scrolling.
    /// </summary>
    public void OnChangeSliderValueInputSpeed(float value)
    {
        m_stepValueMoving = value;
    }

    #region Methods

    void Start()
    {
        // Must run before the first Update so m_doAction is not null when it is invoked.
        SetModeMove();
        m_distanceZ = transform.position.z;
        m_targetedDistanceZ = transform.position.z;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            m_shortcutTEMP.SetActive(!m_shortcutTEMP.active);
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            m_CameraSliderTEMP.SetActive(!m_CameraSliderTEMP.active);
        }

        // A returns to move mode from any mode, which is the only way out of follow mode here.
        if (Input.GetKeyDown(KeyCode.A))
        {
            SetModeMove();
        }

        m_doAction.Invoke();
    }

    public void SetModeMove()
    {
        Debug.LogError("MODEMOVE");
        // Resetting the target to the current position stops the camera from sliding to a stale
        // target left over from before the mode change.
        m_targetPosition = transform.position;
        m_doAction = DoActionMove;
    }

    void DoActionMove()
    {
        ComputeZoom();
        Vector3 center = new Vector3(Screen.width, Screen.height, 0) / 2;

        // Edge scrolling runs only when the pointer is on screen, inside the edge band, not
        // panning, and edge movement has been re-armed.
        if (!IsPointorOutsideScreen && m_canMoveWithScreenOutside && !m_isPanning && IsPointorInsideBoundariesScreen)
        {
            // Moves the target along the direction from the screen center to the pointer at
            // m_stepValueMoving units per second, whatever the pointer's distance from the center.
            m_targetPosition += (Input.mousePosition - center).normalized * m_stepValueMoving * Time.deltaTime;
        }
        else
        {
            // Any frame outside the edge-scroll case disarms it until the pointer leaves the band
            // again.
            m_canMoveWithScreenOutside = false;
            if (Input.GetMouseButtonDown(1))
            {
                m_isPanning = true;
                m_lastPosition = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(1))
            {
                m_isPanning = false;
            }
            if (Input.GetMouseButton(1))
            {
                // Dragging moves the camera opposite to the mouse so the scene follows the
                // pointer; the last position advances each frame so only the new motion counts.
                m_deltaPosition = -(Input.mousePosition - m_lastPosition);
                m_lastPosition = Input.mousePosition;
                // The target is rebuilt from the camera's current position rather than added to
                // the old target, so panning overrides any pending edge, key or zoom motion.
                m_targetPosition = m_deltaPosition * MouseSensibility;
                m_targetPosition += transform.position;
                m_isMovingByZoom = false;
            }

        }
        // Re-arms edge scrolling once the pointer is back in the inner area.
        if (!IsPointorInsideBoundariesScreen)
        {
            m_canMoveWithScreenOutside = true;
        }
        if (IsLeftInputPressed)
        {
            m_isMovingByZoom = false;
            m_targetPosition.x -= m_stepValueMoving * Time.deltaTime;
        }

        if (IsRightInputPressed)
        {
            m_isMovingByZoom = false;
            m_targetPosition.x += m_stepValueMoving * Time.deltaTime;
        }

        if (IsUpInputPressed)
        {
            m_isMovingByZoom = false;
            m_targetPosition.y += m_stepValueMoving * Time.deltaTime;
        }

        if (IsDownInputPressed)
        {
            m_isMovingByZoom = false;
            m_targetPosition.y -= m_stepValueMoving * Time.deltaTime;
        }

        // Lerp with t = deltaTime * m_smoothTimeMove covers a fixed fraction of the remaining gap
        // each frame, easing in; z is then taken from the zoom instead.
        m_newPosCamera = Vector3.Lerp(transform.position, m_targetPosition, Time.deltaTime * m_smoothTimeMove);
        m_newPosCamera.z = m_distanceZ;
        m_newPosCamera = ClamVectorInBoundaries(m_newPosCamera);
        // Clamping the target too stops it from drifting beyond the edge while the camera sits
        // against it.
        m_targetPosition = ClamVectorInBoundaries(m_targetPosition);
        transform.position = m_newPosCamera;
        OnUpdateZoom?.Invoke(transform.position.z);
    }

    /// <summary>
    /// A null zoomValue falls back to m_zoomDistanceMin; the callback runs once the camera has come
    /// to rest.
    /// </summary>
    public void SetModeTransition(Vector3 endPos, float? zoomValue = null, Action callback = null)
    {
        m_callbackTransition = callback;
        m_elapsedTime = 0;
        m_endPosTransition = endPos;
        m_targetedDistanceZ = zoomValue == null ? m_zoomDistanceMin : zoomValue.Value;
        m_doAction = DoActionTransition;
    }

    void DoActionTransition()
    {
        // With m_speedTransition 1 and m_durationTransition 2, m_ratio reaches 0.5 after one
        // second and 1 after two; from then on Lerp's clamp puts position and z exactly on their
        // end values.
        m_elapsedTime += Time.deltaTime * m_speedTransition;
        m_ratio = m_elapsedTime / m_durationTransition;
        // Lerps from the last computed position, not from the starting point, so with a growing t
        // the motion speeds up toward the end.
        m_newPosCamera = Vector3.Lerp(m_newPosCamera, ClamVectorInBoundaries(m_endPosTransition), m_ratio);
        m_distanceZ = Mathf.Lerp(m_distanceZ, m_targetedDistanceZ, m_ratio);
        m_newPosCamera.z = m_distanceZ;
        transform.position = ClamVectorInBoundaries(m_newPosCamera);
        OnUpdateZoom?.Invoke(transform.position.z);

        Debug.Log("TransofrmPosition : " + transform.position + "  ||||  LastPosition : " + m_lastPosition + "  ||||  EndPosTransition : " + m_endPosTransition);
        
        // Exact equality holds once the ratio has reached 1 and the position no longer changes
        // between frames; comparing with m_lastPosition detects that.
        if (m_distanceZ == m_targetedDistanceZ && transform.position == m_lastPosition)
        {
            // Switching to move mode before the callback lets the callback choose another mode
            // without being overwritten.
            SetModeMove();
            m_callbackTransition?.Invoke();
        }

        // Stored after the check so the next frame compares against this frame's position.
        m_lastPosition = transform.position;
    }

    public void SetModeFollowTarget(Transform target, float? zoomValue = null)
    {
        m_targetToFollow = target;
        m_elapsedTime = 0;
        m_targetedDistanceZ = zoomValue == null ? m_zoomDistanceMin : zoomValue.Value;
        m_doAction = DoActionFollowTarget;
    }

    /// <summary>
    /// The timed ratio here drives only the zoom; x and y keep chasing the target at
    /// m_smoothTimeFollowTarget and never finish, so the mode continues until replaced.
    /// </summary>
    void DoActionFollowTarget()
    {
        m_elapsedTime += Time.deltaTime * m_speedTransition;
        m_ratio = m_elapsedTime / m_durationTransition;
        m_newPosCamera = Vector3.Lerp(m_newPosCamera, m_targetToFollow.position, Time.deltaTime * m_smoothTimeFollowTarget);
        m_distanceZ = Mathf.Lerp(m_distanceZ, m_targetedDistanceZ, m_ratio);
        m_newPosCamera.z = m_distanceZ;
        transform.position = ClamVectorInBoundaries(m_newPosCamera);
        OnUpdateZoom?.Invoke(transform.position.z);
        m_lastPosition = transform.position;
    }

    /// <summary>
    /// Runs every move-mode frame: updates m_ratioZoom for pan speed, moves the zoom goal by the
    /// scroll input, smooths z toward it, and while scrolling aims m_targetPosition toward the
    /// pointer.
    /// </summary>
    void ComputeZoom()
    {
        m_isZooming = Input.GetAxis(m_inputScroll) != 0;

        // m_ratioZoom is 1 when z equals m_zoomDistanceMin and 0 at m_zoomDistanceMax; it uses
        // last frame's z because m_distanceZ is refreshed after it.
        m_ratioZoom = 1 - ((m_distanceZ - m_zoomDistanceMin) / (m_zoomDistanceMax - m_zoomDistanceMin));
        // Subtracting the negated axis adds axis * m_zoomSensitivity, so a scroll value of 0.1
        // with sensitivity 15 shifts the goal by 1.5.
        m_targetedDistanceZ -= -Input.GetAxis(m_inputScroll) * m_zoomSensitivity;
        m_targetedDistanceZ = Mathf.Clamp(m_targetedDistanceZ, m_zoomDistanceMax, m_zoomDistanceMin);
        // Reads z back from the transform so the smoothing starts from where the camera actually
        // is.
        m_distanceZ = transform.position.z;
        m_distanceZ = Mathf.SmoothDamp(m_distanceZ, m_targetedDistanceZ, ref m_velocityZoom, m_smoothTimeZoom);

        if (m_isZooming)
        {
            Vector3 worldPointerCenter = transform.position;
            Vector3 worldPointerCenterAtZ0 = transform.position;
            worldPointerCenterAtZ0.z = 0;

            // The pointer is reflected through the screen center before conversion to a world
            // point at depth m_distanceZ, then flattened onto z = 0.
            Vector3 posPointorZoom = new Vector3(Screen.width - Input.mousePosition.x, Screen.height - Input.mousePosition.y, m_distanceZ);
            Vector3 worldPointorZoom = m_Camera.ScreenToWorldPoint(posPointorZoom);
            worldPointorZoom.z = 0;

            Vector3 worldPointorFinalZoom = worldPointerCenter;
            worldPointorFinalZoom.z = m_targetedDistanceZ;

            // Angle at the camera between the straight drop to z = 0 and the line to the pointer's
            // world point.
            float thirdAngle = Vector3.Angle(worldPointerCenter - worldPointerCenterAtZ0, worldPointerCenter - worldPointorZoom);
            // The z change between camera and zoom goal, divided by the cosine, gives the length
            // along that slanted line covering the same depth change.
            float thirdAngleDistance = Vector3.Distance(worldPointerCenter, worldPointorFinalZoom) / Mathf.Cos(Mathf.Deg2Rad * thirdAngle);
            Vector3 vectoringWorldPos = worldPointorZoom - worldPointerCenter;
            Vector3 vectoringWorldResult = vectoringWorldPos.normalized * thirdAngleDistance;
            // Target lies that far from the camera toward the pointer point; its z is ignored
            // because DoActionMove overwrites z.
            m_targetPosition = worldPointerCenter + vectoringWorldResult;
            m_isMovingByZoom = true;
        }

        // The test is signed, so it is true as soon as the goal is less than 0.1 above the current
        // z, which includes every goal below it.
        if (m_isMovingByZoom && m_targetedDistanceZ - m_distanceZ < 0.1f)
        {
            m_isMovingByZoom = false;
            m_targetPosition = transform.position;
        }
    }

    /// <summary>
    /// Reduces to x in [rect.x + CameraWidth/2, rect.x + rect.width - CameraWidth/2] and likewise
    /// for y, so the camera's view stays inside the rect: a rect at (0,0) sized 100 x 50 with a 20
    /// x 10 view keeps x in 10..90 and y in 5..45.
    /// </summary>
    Vector3 ClamVectorInBoundaries(Vector3 pos)
    {
        m_boundariesMax = m_boundaries.position + new Vector2(m_boundaries.width / 2, m_boundaries.height / 2) + new Vector2(m_boundaries.width / 2 - CameraWidth / 2, m_boundaries.height / 2 - CameraHeight / 2);
        m_boundariesMin = m_boundaries.position + new Vector2(m_boundaries.width / 2, m_boundaries.height / 2) + new Vector2(-m_boundaries.width / 2 + CameraWidth / 2, -m_boundaries.height / 2 + CameraHeight / 2);

        pos.x = Mathf.Clamp(pos.x, m_boundariesMin.x, m_boundariesMax.x);
        pos.y = Mathf.Clamp(pos.y, m_boundariesMin.y, m_boundariesMax.y);
        return pos;
    }
    #endregion
}
