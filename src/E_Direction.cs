/// <summary>
/// Cast to int as a sign on a speed.
/// </summary>
public enum E_Direction
{
    Left = -1,
    Right = 1
}
