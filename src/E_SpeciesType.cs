/// <summary>
/// Character species, with None first so it is the default zero value.
/// </summary>
public enum E_SpeciesType
{
    None,
    Human,
    Amphibian,
    Avian
}
