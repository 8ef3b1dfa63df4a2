/*
 * Kind of change reported for a unit: changed, added, removed, settings applied, or user table
 * applied or changed.
 */
namespace SV2Client
{
    public enum UnitSnapshotProgressType
    {
        UnitChanged,
        UnitAdded,
        UnitRemoved,
        UnitSettingsApplied,
        UnitUserTableApplied,
        UnitUserTableChanged
    }
}
