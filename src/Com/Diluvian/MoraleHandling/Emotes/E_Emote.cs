/*
 * Three emotes, with the same names as the morale states.
 */
namespace Com.Diluvian.MoraleHandling.Emotes
{
    public enum E_Emote
    {
        Sad,
        Neutral,
        Happy
    }
}
