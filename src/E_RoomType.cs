/// <summary>
/// Room types, which GlobalDatasManager maps to their datas and pools.
/// </summary>
public enum E_RoomType
{
    Lighthouse,
    Lodgment,
    Hangar,
    Kitchen,
    Workshop,
    Debris
}
