/// <summary>
/// Cast to int as a sign on an angle; clockwise turns the negative way around z.
/// </summary>
public enum E_RotationDirection
{
    Clockwise = -1,
    CounterClockwise = 1
}
