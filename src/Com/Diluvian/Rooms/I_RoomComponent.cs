namespace Com.Diluvian.Rooms
{
    /// <summary>
    /// Marks the activity components of a room.
    /// </summary>
    public interface I_RoomComponent
    {
    }
}
