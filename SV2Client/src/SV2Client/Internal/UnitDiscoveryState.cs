/*
 * Outcome of probing an address, ranging from no unit found to a valid unit.
 */
namespace SV2Client
{
    public enum UnitDiscoveryState
    {
        NoUnitFound,

        NoUnitFoundButAddressInUse,
        FoundIncompatibleUnit,
        FoundValidUnit
    }
}
