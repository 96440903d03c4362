using UnityEngine;

namespace Com.Common.DataHandling
{
    /// <summary>
    /// Data asset that spawns pooled copies of a model and initialises the required component on
    /// each.
    /// </summary>
    public abstract class SO_PoolData<T> : ScriptableObject where T : MonoBehaviour
    {
        public const string m_AssetLocation = "Datas/Poolables";

        [SerializeField]
        protected PoolObject m_Model = null;

        private T m_ComponentModel;
        public T ComponentModel => m_ComponentModel;

        /// <summary>
        /// Called on every created object, including reused ones, so it must reset any previous
        /// state.
        /// </summary>
        protected abstract void Initialize(T created);

        public T Create()
        {
            // Uses the pool's default placement arguments; the overloads below set position or
            // parent afterwards.
            T created = PoolManager.Instance.ReuseObject(m_Model.TypeObject, default, default, default, default).GetComponent<T>();
            Initialize(created);
            return created;
        }

        public T Create(Vector3 positon, Transform parent)
        {
            T created = Create();
            // Position is set before parenting; assigning transform.parent keeps the world
            // position.
            created.transform.position = positon;
            created.transform.parent = parent;
            return created;
        }

        public T Create(Vector3 positon)
        {
            T created = Create();
            created.transform.position = positon;
            return created;
        }

        public T Create(Transform parent)
        {
            T created = Create();
            created.transform.parent = parent;
            return created;
        }

        /// <summary>
        /// A ScriptableObject's Awake runs when the asset loads, possibly before a model is
        /// assigned; OnValidate takes it again then.
        /// </summary>
        private void Awake()
        {
            m_ComponentModel = m_Model ? m_Model.GetComponent<T>() : null;
        }

        /// <summary>
        /// Rejects a model lacking T at edit time by clearing the field, so Create fails instead of
        /// returning a null component; then takes the component model of the model kept.
        /// </summary>
        private void OnValidate()
        {
            if (m_Model != null && !m_Model.GetComponent<T>())
            {
                Debug.LogError($"Poolable must contain {typeof(T)} in order to work");
                m_Model = null;
            }
            m_ComponentModel = m_Model ? m_Model.GetComponent<T>() : null;
        }
    } 
}
