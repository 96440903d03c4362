/// <summary>
/// Work marker: clicking hires at the filled slot at the grid cell under it.
/// </summary>
public class InteractableRoom_Work : InteractableRoom_Repair
{
    protected override void ClickRoom(Room room) => ConstructionManager.WorkRoom(room);
}
