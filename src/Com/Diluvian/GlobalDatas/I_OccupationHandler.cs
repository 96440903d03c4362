/*
 * Gives an occupation's name and its primary and secondary room handlers.
 */
using Com.Diluvian.Rooms;

namespace Com.Diluvian.GlobalDatas
{
    public interface I_OccupationHandler
    {
        string GetOccupationName();
        I_RoomHandler GetPrimaryRoom();
        I_RoomHandler GetSecondaryRoom();
    }
}
