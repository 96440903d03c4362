namespace Com.Diluvian.Rooms
{
    /// <summary>
    /// Same order as the first values of E_RoomState: the two are cast into each other.
    /// </summary>
    public enum E_ConstructionType
    {
        None,
        Building,
        Upgrading,
        Repairing
    }
}
