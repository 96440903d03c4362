/*
 * Ties a perspective camera's field of view to the visible height and width of the plane z = 0,
 * measured at the camera's distance along -z. Setting Height refits the field of view, and reading
 * Width recomputes both sizes from the current field of view and aspect.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[DisallowMultipleComponent]
public class PerspectiveSafeZone : MonoBehaviour
{
    [SerializeField] protected float m_viewHeight;

    [SerializeField] protected float m_fieldOfView;

    protected float m_viewWidth;

    [SerializeField] public float Distance;

    public bool fitFieldOfViewWithHeight;

    protected Camera m_camera;

    public float Height
    {
        get { return m_viewHeight; }
        set
        {
            m_viewHeight = value;
            // The camera's field of view is fitted so that the view at z = 0 is this high.
            Camera.fieldOfView = 2 * Mathf.Atan2(value * 0.5f, -Camera.transform.position.z) * Mathf.Rad2Deg;
            UpdateViewWidth();
        }
    }

    public float Width
    {
        get
        {
            UpdateViewWidth();
            return m_viewWidth;
        }
    }

    public Camera Camera
    {
        get
        {
            if (!m_camera)
            {
                m_camera = GetComponent<Camera>();
            }

            return m_camera;
        }
    }


    /// <summary>
    /// With the camera at z = -10 and a 60 degree field of view, the height is 2 * 10 * tan(30°) ≈
    /// 11.55, and at a 16:9 aspect the width is about 20.53. The Camera getter runs first and fills
    /// m_camera before it is read.
    /// </summary>
    public void UpdateViewWidth()
    {
        Distance = -Camera.transform.position.z;
        m_viewHeight = 2 * Distance * Mathf.Tan(m_camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        m_viewWidth = m_viewHeight * m_camera.aspect;
    }

    protected void OnValidate()
    {
        UpdateViewWidth();
    }
}
