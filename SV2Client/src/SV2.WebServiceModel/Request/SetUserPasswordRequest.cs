using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
    /// <summary>
    /// UserName is bound from the path, so it cannot contain a slash. Password is the only body
    /// field.
    /// </summary>
    [Route("/api/users/{UserName}/password", "POST", Summary = "Request to change the user password on the device.")]
    [Tag("User management")]
    public class SetUserPasswordRequest : IReturn<Result>
    {
        /// <summary>
        /// User name.
        /// </summary>
        /// <value>User name.</value>
        [ApiMember(Name = "UserName", Description = "The user name.", IsRequired = true, ExcludeInSchema = true, ParameterType = "path")]
        public string UserName { get; set; }

        /// <summary>
        /// User password.
        /// </summary>
        /// <value>Must be Base64 encoded. Use Web Services metadata wherever possible. Refer to help menu option for metadata URI.</value>
        [ApiMember(Name = "Password", Description = "The user password.", IsRequired = true, ParameterType = "body")]
        public string Password { get; set; }
    }
}
