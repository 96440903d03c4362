/*
 * An instance managed by the pool. It deactivates itself and returns to PoolManager on Awake, and
 * also once a given Duration in seconds has passed after reuse.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour
{
    [SerializeField] private E_PoolEnum _typeObject;

    /// <summary>
    /// When false, the object stays under the parent it was reused with after being returned.
    /// </summary>
    [SerializeField] private bool m_resetParentOnDispose = true;

    private Transform _baseParent;

    private float? _duration = null;
    private float m_elapsedTime = 0;

    public E_PoolEnum TypeObject { get { return _typeObject; } set { _typeObject = value; } }
    public Transform BaseParent { set { _baseParent = value; } }

    public float? Duration { set { _duration = value; } }

    protected virtual void Awake()
    {
        // Returning on Awake is how a freshly instantiated copy enters the available queue.
        DisposeObject();
    }

    protected virtual void Update()
    {
        if (_duration != null)
        {
            m_elapsedTime += Time.deltaTime;
            if (m_elapsedTime >= _duration)
            {
                _duration = null;
                DisposeObject();
            }
        }
    }

    public void ReuseObject(Vector3 newPosition, Quaternion newRotation, Vector3 newScale, Transform newParent)
    {
        gameObject.SetActive(true);

        transform.position = newPosition;
        transform.rotation = newRotation;
        transform.localScale = newScale;
        transform.SetParent(newParent);
        // Clearing the timer here means a lifetime only holds if it is set after this call.
        _duration = null;
        m_elapsedTime = 0;
    }

    public void DisposeObject()
    {
        gameObject.SetActive(false);

        if (m_resetParentOnDispose)
            transform.SetParent(_baseParent);

        PoolManager.DisposeObject(this.gameObject, _typeObject);

    }
}
