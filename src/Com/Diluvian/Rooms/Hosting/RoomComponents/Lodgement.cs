/*
 * Room component for lodging. It accepts an occupant only when the room is completed and the
 * occupant is already hosted, and it does nothing on fill, empty or build.
 */
using Com.Common.Emplacements;

namespace Com.Diluvian.Rooms.Hosting.RoomComponents
{
    public class Lodgement : RoomComponent<I_Hostable>
    {
        protected override bool CheckContainerAvailability(Occupant<I_Hostable> occupant)
        {
            return m_Room.CurrentState == E_RoomState.Completed && occupant.GetValue().IsHosted();
        }

        protected override void DoEmptyEmplacement(Emplacement<I_Hostable> emplacement)
        {
        }

        protected override void DoFillEmplacement(Emplacement<I_Hostable> emplacement)
        {
        }

        public override void OnRoomBuilt()
        {
        }
    }
}
