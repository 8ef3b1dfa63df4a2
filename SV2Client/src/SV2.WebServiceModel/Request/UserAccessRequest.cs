using System;
using System.Collections.Generic;
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
    /// <summary>
    /// Takes no fields. The answer depends on which user the request is authenticated as.
    /// </summary>
    [Route("/api/users/user/access", "GET", Summary = "Retrieves the permissions and role of the authenticated user on the device.")]
    [Tag("User management")]
    public class UserAccessRequest : IReturn<UserAccessResponse>
    {
    }

    /// <summary>
    /// The role flags and the permission list are separate fields, and nothing here keeps them
    /// consistent with each other.
    /// </summary>
    [Api(Description = "Response to the UserAccessRequest request.")]
    public class UserAccessResponse
    {
        /// <summary>
        /// Initializes a new instance of the WebServiceModel.UserAccessResponse class.
        /// </summary>
        public UserAccessResponse()
        {
            // Permissions starts empty, not null, so a user with no permissions can still be
            // enumerated. IsAdmin and IsDefaultAdmin default to false.
            Permissions = new List<UserPermissions>();
        }

        /// <summary>
        /// Indicates whether the user has the 'Admin' role.
        /// </summary>
        /// <value><c>true</c> if is admin; otherwise, <c>false</c>.</value>
        [ApiMember(Name = "IsAdmin", Description = "Indicates whether the user has the 'Admin' role.", IsRequired = true)]
        public Boolean IsAdmin { get; set; }

        /// <summary>
        /// Indicates whether the user has the 'Default Admin' role.
        /// </summary>
        /// <value><c>true</c> if the user has the 'Default Admin' role on the device; otherwise, <c>false</c>.</value>
        [ApiMember(Name = "IsDefaultAdmin", Description = "Indicates whether the user has the 'Default Admin' role.", IsRequired = true)]
        public Boolean IsDefaultAdmin { get; set; }

        /// <summary>
        /// User's list of permissions authorized on the device.
        /// </summary>
        /// <value>List of permissions.</value>
        [ApiMember(Name="Permissions", Description = "User's list of permissions authorized on the device.", 
					AllowMultiple = true, IsRequired = true)]
        public List<UserPermissions> Permissions { get; set; }
    }
}
