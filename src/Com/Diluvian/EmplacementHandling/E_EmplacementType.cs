/*
 * Three kinds of emplacement, for hosting, building or working.
 */
namespace Com.Diluvian.EmplacementHandling
{
    public enum E_EmplacementType
    {
        Hosting,
        Building,
        Working
    }
}
