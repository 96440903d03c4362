/// <summary>
/// One value per pooled prefab. PoolManager finds a pool's holder by this value as a child index,
/// so SO_PoolData lists its pools in this order.
/// </summary>
public enum E_PoolEnum
{
    ResourceItem,
    Button_AnchorRoom,
    Button_UpgradeRoom,
    Button_RepairRoom,
    Button_WorkRoom,
    Bridge,
    Cloud,
    FloatingResources,
    FX_Thunder,
    FX_Hover,
    FX_Build,
    FX_Storage,
    Exiled,
    Passenger,
    Vehicle,
    Skin_Human,
    Skin_Amphibian,
    Skin_Avian,
    Room_Lighthouse,
    Room_Lodgment,
    Room_Hangar,
    Room_Kitchen,
    Room_Workshop,
    Room_Debris
}
