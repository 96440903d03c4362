/// <summary>
/// The axis of a spring shake: horizontal or vertical.
/// </summary>
public enum E_SpringShakeType
{
    Horizontal,
    Vertical
}
