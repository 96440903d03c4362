/*
 * Three morale states, listed in order from sad through neutral to happy.
 */
namespace Com.Diluvian.MoraleHandling
{
    public enum E_MoraleState
    {
        Sad,
        Neutral,
        Happy
    }
}
