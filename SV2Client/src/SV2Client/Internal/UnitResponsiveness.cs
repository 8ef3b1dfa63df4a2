/*
 * How well a unit answers requests, with Unknown as the default zero value.
 */
namespace SV2Client
{
    public enum UnitResponsiveness
    {
        Unknown,
        Responsive,
        SlowToRespond,
        InError
    }
}
