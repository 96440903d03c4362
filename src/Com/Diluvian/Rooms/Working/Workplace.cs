/*
 * Room component for occupation holders. It accepts occupants only while its room is completed,
 * and it does nothing when a slot fills or empties or when the room is built.
 */
using Com.Common.Emplacements;
using Com.Diluvian.GlobalDatas;
using UnityEngine;
using UnityEngine.Events;

namespace Com.Diluvian.Rooms.Working
{
    public class Workplace : RoomComponent<I_OccupationHandler>
    {
        protected override bool CheckContainerAvailability(Occupant<I_OccupationHandler> occupant)
        {
            return m_Room.CurrentState == E_RoomState.Completed;
        }

        protected override void DoFillEmplacement(Emplacement<I_OccupationHandler> emplacement)
        {
        }

        protected override void DoEmptyEmplacement(Emplacement<I_OccupationHandler> emplacement)
        {
        }

        public override void OnRoomBuilt()
        {
        }
    }
}
