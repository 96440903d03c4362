/*
 * Singleton that switches input controller modes and picks the topmost object under the mouse.
 * Each Launch call first disables the controller recorded on Controller, then enables one of four
 * serialized controllers. LaunchRayCast casts a 2D ray through the mouse and keeps the hit whose
 * tag ranks highest in the tag order read from GameManager in Start.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance => _instance;
    private static PlayerController _instance;

    [Header("Controllers")]
    [SerializeField] private Controller m_classicController;
    [SerializeField] private Controller m_noneController;
    [SerializeField] private Controller m_constructionController;
    [SerializeField] private Controller m_dragAndDropController;

    /// <summary>
    /// Maximum length of the pick ray in world units.
    /// </summary>
    private float m_rayDistance = 100;

    [Header("StackOrder")]
    private string[] m_tags;
    private int? m_higherIndexHit2D = null;
    private int? m_currentIndexHit2D = null;

    [Header("Raycast Datas")]
    [SerializeField] private Camera m_camera;
    private Ray m_ray;
    private RaycastHit2D[] m_hits2D;
    private RaycastHit2D m_currentHit2D;

    private void Awake()
    {
        if (_instance != null)
        {
            // A later duplicate destroys itself and leaves the first instance in place.
            Destroy(gameObject);
            return;
        }

        _instance = this;
    }

    private void Start()
    {
        m_tags = GameManager.Instance.Tags;
        LaunchClassicController();
    }

    public void LaunchClassicController()
    {
        StopControllerMode();
        m_classicController.enabled = true;
    }

    public void LaunchNoneController()
    {
        StopControllerMode();
        m_noneController.enabled = true;
    }

    public void LaunchBuildController()
    {
        StopControllerMode();
        m_constructionController.enabled = true;
    }

    public void LaunchDragAndDropController()
    {
        StopControllerMode();
        m_dragAndDropController.enabled = true;
    }

    public void StopControllerMode()
    {
        if (Controller.m_CurrentController != null)
        {
            Controller.m_CurrentController.enabled = false;
        }
    }

    private void OnDestroy()
    {
        // The instance is cleared only when this object is the instance, so a destroyed duplicate
        // leaves it untouched.
        if (this == _instance)
            _instance = null;
    }

    public RaycastHit2D LaunchRayCast(LayerMask layerMask)
    {
        m_ray = m_camera.ScreenPointToRay(Input.mousePosition);

        m_hits2D = Physics2D.GetRayIntersectionAll(m_ray, m_rayDistance, layerMask);

        m_currentIndexHit2D = null;
        // When nothing qualifies, a default hit with no collider is returned.
        m_currentHit2D = new RaycastHit2D();
        m_higherIndexHit2D = null;

        for (int i = 0; i < m_hits2D.Length; i++)
        {
            if (m_hits2D[i].collider != null)
            {
                // IndexOf returns −1 for a tag missing from the list, which ranks it below every
                // listed tag.
                m_currentIndexHit2D = System.Array.IndexOf(m_tags, m_hits2D[i].transform.tag);

                // Only a strictly higher rank replaces the best hit, so ties keep the earlier hit;
                // ranks 1, 3, 3 select the second hit.
                if (m_higherIndexHit2D != null && m_currentIndexHit2D <= m_higherIndexHit2D)
                {
                    continue;
                }

                m_higherIndexHit2D = m_currentIndexHit2D;
                m_currentHit2D = m_hits2D[i];
            }
        }

        return m_currentHit2D;
    }
}
