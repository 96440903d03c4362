/// <summary>
/// Cast to int as a sign on an angle around Vector3.back, where a positive angle turns clockwise.
/// </summary>
public enum E_RotationDirection
{
    Clockwise = 1,
    CounterClockwise = -1
}
