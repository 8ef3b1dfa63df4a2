using System;
using System.Collections.Generic;
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
    /// <summary>
    /// PUT on the user's path: Name fills the {Name} segment, and Password is expected
    /// base64-encoded.
    /// </summary>
    [Route("/api/users/{Name}", "PUT")]
    public class UserRequest : IReturn<Result>
    {
        /// <summary>
        /// Initializes a new instance of the WebServiceModel.UserRequest class.
        /// </summary>
        public UserRequest()
        {
            // Only Name is defaulted. Permissions stays null unless set, unlike in
            // EditUserRequest.
            Name = string.Empty;
        }

        /// <summary>
        /// User name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// User password.
        /// </summary>
        /// <value>The base 64 encoded password to be associated with this user.</value>
        public string Password { get; set; }

        /// <summary>
        /// Indicates whether the user is an administrator.
        /// When on, the user is a system admin, otherwise user is a regular user.
        /// </summary>
        /// <value><c>true</c> if the user is an admin; otherwise, <c>false</c>.</value>
        public Boolean IsAdmin { get; set; }

        /// <summary>
        /// List of permissions.
        /// </summary>
        /// <value>The list of permissions.</value>
        public List<UserPermissions> Permissions { get; set; }
    }
}
