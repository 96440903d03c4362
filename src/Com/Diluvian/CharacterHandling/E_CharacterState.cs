/*
 * The states a character can be in, from idle to sitting and eating.
 */
namespace Com.Diluvian.CharacterHandling
{
    public enum E_CharacterState
    {
        Idle,
        Walk,
        Hi,
        Build,
        Work,
        Sit,
        Sit_Eat
    }
}
