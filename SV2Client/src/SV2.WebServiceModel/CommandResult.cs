/*
 * Int-backed command outcomes numbered from zero, with Success as zero and Failure last.
 */
using System.Xml.Serialization;

namespace SV2.WebServiceModel
{
    public enum CommandResult : int
    {
        Success,
        NotAdmin,
        LockedByOtherUpdater,
        UpdateInProgress,
        InvalidSessionID,
        Failure
    }
}
