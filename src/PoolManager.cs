/*
 * Keeps per-type pools of prefab instances. Awake makes one instance the shared singleton and
 * fills the pools from pool data, loading that data from Resources when the inspector leaves it
 * empty. Each entry gets a holder child named after its type and a preset number of instances.
 * ReuseObject moves an object from the available queue to the used queue and places it, and the
 * ReuseAndDispose variants also give it a lifetime so PoolObject returns it by itself. The queues
 * are static, so DisposeObject works without an instance, and InitPool clears them before filling
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    private static PoolManager _instance;

    [SerializeField] private SO_PoolData m_poolData;

    [SerializeField]
    private static Dictionary<E_PoolEnum, Queue<GameObject>> m_poolAvailable = new Dictionary<E_PoolEnum, Queue<GameObject>>();
    [SerializeField]
    private static Dictionary<E_PoolEnum, Queue<GameObject>> m_poolObjectsUsed = new Dictionary<E_PoolEnum, Queue<GameObject>>();

    [SerializeField]
    private static Dictionary<E_PoolEnum, GameObject> m_dictionaryEnumPrefab = new Dictionary<E_PoolEnum, GameObject>();

    public static PoolManager Instance { get { return _instance; } }
    public Dictionary<E_PoolEnum, GameObject> Data { get { return m_dictionaryEnumPrefab; } }

    private void Awake()
    {
        // A second manager destroys its whole GameObject and leaves the first one's pools in
        // place.
        if (_instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
            if (!m_poolData)
            {
                // Without an inspector value, the pool data comes from Resources.
                m_poolData = Resources.Load<SO_PoolData>("Pooling/PoolData");
            }
            InitPool();
        }
    }
    private void OnDestroy()
    {
        if (this == _instance)
            _instance = null;
    }

    private void InitPool()
    {
        if (m_poolData == null)
            return;

        m_poolAvailable.Clear();
        m_poolObjectsUsed.Clear();
        m_dictionaryEnumPrefab.Clear();
        for (int i = 0; i < m_poolData.m_datas.Count; i++)
        {
            // Dictionary.Add throws when a type is already present, so each pool type may appear
            // only once in the data.
            m_poolAvailable.Add(m_poolData.m_datas[i].TypeObject, new Queue<GameObject>());
            m_poolObjectsUsed.Add(m_poolData.m_datas[i].TypeObject, new Queue<GameObject>());

            GameObject poolObject = new GameObject();
            poolObject.name = "PoolObject - " + m_poolData.m_datas[i].TypeObject.ToString();
            poolObject.transform.SetParent(this.transform);

            m_dictionaryEnumPrefab.Add(m_poolData.m_datas[i].TypeObject, m_poolData.m_datas[i].Prefab);

            for (int j = 0; j < m_poolData.m_datas[i].Number; j++)
            {
                AddObject(m_poolData.m_datas[i].TypeObject, poolObject.transform);
            }
        }
    }

    public GameObject ReuseObject(E_PoolEnum key, Vector3 newPosition = new Vector3(), Quaternion newRotation = new Quaternion(), Vector3? newScale = null, Transform newParent = null)
    {
        // An empty pool grows by one. The holder is looked up as the child whose index equals the
        // key's numeric value, so holders must be created in enum order starting at zero.
        if (m_poolAvailable[key].Count == 0)
            AddObject(key, transform.GetChild((int)key));

        if (newScale == null)
            newScale = Vector3.one;

        GameObject objReused = m_poolAvailable[key].Dequeue();
        m_poolObjectsUsed[key].Enqueue(objReused);

        // Without a given parent the object stays under its current parent, which is normally the
        // holder it was returned to.
        newParent = (newParent == null ? objReused.transform.parent : newParent);
        objReused.GetComponent<PoolObject>().ReuseObject(newPosition, newRotation, newScale.Value, newParent);

        return objReused;
    }
    public GameObject ReuseAndDisposeObject(E_PoolEnum key, float duration = 1f, Vector3 newPosition = new Vector3(), Quaternion newRotation = new Quaternion(), Vector3? newScale = null, Transform newParent = null)
    {
        GameObject objReused = ReuseObject(key, newPosition, newRotation, newScale, newParent);
        Debug.Log(objReused.name);
        // Duration is set after ReuseObject because PoolObject.ReuseObject clears it.
        objReused.GetComponent<PoolObject>().Duration = duration;

        return objReused;
    }
    public GameObject ReuseAndDisposeObjectParticleSystem(E_PoolEnum key, ParticleSystem component = null, Vector3 newPosition = new Vector3(), Quaternion newRotation = new Quaternion(), Vector3? newScale = null, Transform newParent = null)
    {
        GameObject objReused = ReuseObject(key, newPosition, newRotation, newScale, newParent);
        // Without a component, the duration comes from the main duration of the object's own
        // ParticleSystem.
        objReused.GetComponent<PoolObject>().Duration = (component == null ? objReused.GetComponent<ParticleSystem>().main.duration : component.main.duration);

        return objReused;
    }
    public GameObject ReuseAndDisposeObjectAnimation(E_PoolEnum key, Animator component = null, Vector3 newPosition = new Vector3(), Quaternion newRotation = new Quaternion(), Vector3? newScale = null, Transform newParent = null)
    {
        GameObject objReused = ReuseObject(key, newPosition, newRotation, newScale, newParent);
        // The lifetime is the length of the current state on layer 0 of the given Animator, or of
        // the object's own Animator.
        objReused.GetComponent<PoolObject>().Duration = (component == null ? objReused.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length : component.GetCurrentAnimatorStateInfo(0).length);

        return objReused;
    }

    private void AddObject(E_PoolEnum key, Transform newParent)
    {
        // AddObject does not enqueue anything: the new instance's PoolObject Awake disposes it,
        // and that enqueues it under the type serialized on the prefab.
        GameObject objToAdd = Instantiate(m_dictionaryEnumPrefab[key]);
        objToAdd.transform.position = this.transform.position;
        objToAdd.transform.SetParent(newParent);
        objToAdd.GetComponent<PoolObject>().BaseParent = (newParent);
    }
    public static void DisposeObject(GameObject obj, E_PoolEnum key)
    {
        // Removal from the used queue rebuilds the queue without obj and keeps the other objects
        // in order.
        m_poolObjectsUsed[key] = new Queue<GameObject>(m_poolObjectsUsed[key].Where(used => used != obj));
        m_poolAvailable[key].Enqueue(obj);
    }
}
