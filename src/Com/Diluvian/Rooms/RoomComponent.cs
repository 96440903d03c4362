/*
 * Base for room parts that hold emplacements of T and must react once their room finishes
 * building: subclasses implement OnRoomBuilt, which runs when the sibling Room raises
 * OnBuildingComplete while this component is enabled.
 */
using Com.Common.Emplacements;
using UnityEngine;

namespace Com.Diluvian.Rooms
{
    [RequireComponent(typeof(Room))]
    public abstract class RoomComponent<T> : EmplacementContainer<T>, I_RoomComponent
    {
        [SerializeField, HideInInspector()]
        protected Room m_Room;

        public abstract void OnRoomBuilt();
        private void Room_OnBuildingComplete()
        {
            // Detaching first makes each subscription call OnRoomBuilt at most once; only
            // re-enabling subscribes again.
            m_Room.OnBuildingComplete -= Room_OnBuildingComplete;
            OnRoomBuilt();
        }
        protected virtual void OnValidate()
        {
            if (!m_Room) { m_Room = GetComponent<Room>(); }
        }
        protected virtual void OnEnable()
        {
            m_Room.OnBuildingComplete += Room_OnBuildingComplete;
        }
        protected virtual void OnDisable()
        {
            m_Room.OnBuildingComplete -= Room_OnBuildingComplete;
        }
    }
}
