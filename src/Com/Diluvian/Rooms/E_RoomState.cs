/*
 * The construction kinds, plus a final Completed value that E_ConstructionType does not have.
 */
namespace Com.Diluvian.Rooms
{
    public enum E_RoomState
    {
        None,
        Building,
        Upgrading,
        Repairing,
        Completed
    }
}
