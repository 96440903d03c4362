/*
 * A drifting resource that bobs and sways while it moves. A click creates a resource item and
 * offers it to a hangar room. If the hangar takes it, the item is placed here and animated; if
 * not, the item goes back to its pool.
 */
using UnityEngine;

public class FloatingResources : LinearObject, IInteractable
{
    [Header("Bobbling Position")]
    [SerializeField] private float m_amplitudeSinus = 1;
    [SerializeField] private float m_frequenceSinus = 1;
    private Vector3 m_startPos = Vector3.zero;

    [Header("Bobbling Rotation")]
    [SerializeField] private float m_amplitudeSinusRotation = 45;
    [SerializeField] private float m_frequenceSinusRotation = 0.5f;

    private Vector3 m_newPosBobble;
    [SerializeField] private SO_ResourceDatas m_resourceDatas;

    public void OnClick()
    {
        Com.Diluvian.ResourceHandling.ResourceItem resource = ResourcesManager.CreateResource(m_resourceDatas);
        bool accepted;
        Com.Diluvian.Villages.Village.TryEnterRoom<Com.Diluvian.ResourceHandling.I_ResourceHandler>(E_RoomType.Hangar, resource, out accepted);

        // Read after the room call but before SetPosition moves the item here, so the collect
        // animation starts from where the room call left the item.
        Vector3 previousPos = resource.transform.position;

        if (accepted)
        {
            // The floating object returns to its pool only when the hangar accepted the resource.
            m_poolObject.DisposeObject();
            resource.SetPosition(this.transform.position);
            resource.PlayCollectAnimation(previousPos);
        }
        else
        {
            resource.GetComponent<PoolObject>().DisposeObject();
        }
    }

    /// <summary>
    /// The remaining IInteractable callbacks do nothing for this object.
    /// </summary>
    public void OnClickUp()
    {

    }

    public void OnDoubleClick()
    {

    }

    public void OnExit()
    {

    }

    public void OnHover()
    {

    }

    public void OnStayHover()
    {

    }

    /// <summary>
    /// Each frame adds the change of the sine offset since the last frame, so the object bobs
    /// within the amplitude while it drifts.
    /// </summary>
    protected override void Update()
    {
        m_newPosBobble = m_startPos;
        // The per-frame differences telescope, so after any number of frames the total y offset is
        // amplitude × (sin(f·t) − its first-frame value). Because m_startPos is zero, x and z add
        // nothing, and the horizontal drift from the base class is left alone.
        m_newPosBobble.y = m_amplitudeSinus * (Mathf.Sin(Time.time * m_frequenceSinus) - Mathf.Sin((Time.time - Time.deltaTime) * m_frequenceSinus));
        this.transform.position += m_newPosBobble;

        // Rotation is set outright rather than accumulated. It swings up to ±amplitude degrees
        // about Z, for example ±45 degrees at 0.5 radians per second.
        this.transform.rotation = Quaternion.AngleAxis(m_amplitudeSinusRotation * Mathf.Sin(Time.time * m_frequenceSinusRotation), Vector3.forward);

        // The base update then applies the horizontal drift and disposes of the object outside the
        // clip range.
        base.Update();

    }
}
