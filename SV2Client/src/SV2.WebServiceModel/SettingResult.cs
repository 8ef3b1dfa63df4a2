/*
 * Int-backed result of a settings change: Success is zero, followed by three failure reasons.
 */
using System.Xml.Serialization;

namespace SV2.WebServiceModel
{
    public enum SettingResult : int
    {
        Success,
        CannotContactServer,
        NotAdmin,
        InvalidParameters
    }
}
