/*
 * Pairs a UnitSnapshot with the kind of progress it reports; the internal constructor keeps
 * creation within code that can see internals.
 */
namespace SV2Client
{
    public class UnitProgressSnapshot
    {
        public readonly UnitSnapshot Snapshot;
        public readonly UnitSnapshotProgressType ProgressType;

        internal UnitProgressSnapshot(UnitSnapshot snapshot, UnitSnapshotProgressType progressType)
        {
            this.Snapshot = snapshot;
            this.ProgressType = progressType;
        }
    }
}
