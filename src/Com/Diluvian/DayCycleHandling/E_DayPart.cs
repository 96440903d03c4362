/*
 * The six parts of a day, listed in order from dawn to night.
 */
namespace Com.Diluvian.DayCycleHandling
{
    public enum E_DayPart
    {
        Dawn,
        Morning,
        Noon,
        AfterNoon,
        Dusk,
        Night
    }
}
