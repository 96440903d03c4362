/*
 * Inspector-edited asset that pairs room types with pool objects, kept in a private serialized
 * array of small structs.
 */
using UnityEngine;

namespace Com.Diluvian.Rooms
{
    [CreateAssetMenu(menuName = "Diluvian/Pools/Room")]
    public class SO_RoomPool : ScriptableObject
    {
        [SerializeField]
        private Str_RoomPoolable[] m_Roompoolables;

        [System.Serializable]
        private struct Str_RoomPoolable
        {
            public E_RoomType roomType;
            public PoolObject poolObject;
        }
    }
}
