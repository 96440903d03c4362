/// <summary>
/// The two rail modes: a single cycle or a yoyo.
/// </summary>
public enum E_RailModeType
{
    Mode_1Cycle,
    Mode_Yoyo
}
