/// <summary>
/// Two axes that pick one of the three axis-aligned planes.
/// </summary>
public enum E_HandledBoundariesType
{
    XY,
    XZ,
    YZ
}
