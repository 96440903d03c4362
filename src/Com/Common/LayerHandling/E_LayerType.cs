namespace Com.Common.LayerHandling
{
    /// <summary>
    /// Each value names the sorting layers "{value}_Outside" and "{value}_Inside".
    /// </summary>
    public enum E_LayerType
    {
        Character,
        Room
    }
}
