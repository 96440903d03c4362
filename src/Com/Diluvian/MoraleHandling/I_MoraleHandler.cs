/*
 * A morale handler contract that declares no members, so any class can implement it.
 */
namespace Com.Diluvian.MoraleHandling
{
    public interface I_MoraleHandler
    {
    }
}
