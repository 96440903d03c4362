/// <summary>
/// Character body parts from head to leg, plus a hat slot.
/// </summary>
public enum E_CharacterPartType
{
    Head,
    Body,
    Arm,
    Leg,
    Hat
}
