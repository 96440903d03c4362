namespace Com.Diluvian.DayCycleHandling
{
    /// <summary>
    /// Seven values: DayObject walks them from 0 to 6, in this order.
    /// </summary>
    public enum E_DayObjectType
    {
        World,
        Environment,
        Light,
        Room,
        Character,
        Vehicle,
        UI
    }
}
