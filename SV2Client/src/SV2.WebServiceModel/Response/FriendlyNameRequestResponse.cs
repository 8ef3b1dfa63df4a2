using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
    /// <summary>
    /// Returned by both GetFriendlyNameRequest and SetFriendlyNameRequest. Neither property has a
    /// default, so either may be null.
    /// </summary>
    [Api(Description = "Response to the GetFriendlyNameRequest request.")]
    public class FriendlyNameRequestResponse
    {
        /// <summary>
        /// Result of the operation call.
        /// </summary>
        /// <value>Result of the operation.</value>
        [ApiMember(Name="Result", Description = "Result of the operation.", IsRequired = true)]
        public Result Result { get; set; }

        /// <summary>
        /// Device friendly name.
        /// </summary>
        /// <value>Name of the device.</value>
        [ApiMember(Name="FriendlyName", Description = "Device friendly name.", IsRequired = true)]
        public string FriendlyName { get; set; }
    }
}
