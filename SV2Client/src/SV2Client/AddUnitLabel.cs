/*
 * Internal label for how a unit was added, with values zero to three.
 */
namespace SV2Client
{
    internal enum AddUnitLabel
    {
        FromDiscovery = 0,
        FromAddUnit = 1,
        FromRestore = 2,
        BackFromExcluded = 3,
    }
}
