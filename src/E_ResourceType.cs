/// <summary>
/// Resource kinds, with None pinned to zero so it is the default value.
/// </summary>
public enum E_ResourceType
{
    None = 0,
    Food,
    Wood,
    Metal,
    Textile
}
