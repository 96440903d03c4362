/// <summary>
/// One room grid layer per value; value 1 is the village's.
/// </summary>
public enum E_SurvivalWayType
{
    None,
    Village
}
