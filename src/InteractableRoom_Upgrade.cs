/// <summary>
/// Upgrade marker: clicking upgrades the filled slot at the grid cell under it.
/// </summary>
public class InteractableRoom_Upgrade : InteractableRoom_Repair
{
    protected override void ClickRoom(Room room) => ConstructionManager.UpgradeRoom(room);
}
