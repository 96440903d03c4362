/// <summary>
/// The activity a room offers: none, hosting, storing or working.
/// </summary>
public enum E_RoomActivity
{
    None,
    Hosting,
    Storing,
    Working
}
