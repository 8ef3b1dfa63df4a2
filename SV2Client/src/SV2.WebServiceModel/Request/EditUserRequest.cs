using System;
using System.Collections.Generic;
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
    /// <summary>
    /// One route serves both POST and DELETE, and Name fills the {Name} path segment.
    /// </summary>
    [Route("/api/users/{Name}/edit", "POST DELETE")]
    public class EditUserRequest : IReturn<AggregateResult>
    {
        /// <summary>
        /// Initializes a new instance of the WebServiceModel.EditUserRequest class.
        /// </summary>
        public EditUserRequest()
        {
            // Defaults keep Name and Permissions non-null, so a request built without them sends
            // an empty name and an empty list.
            Name = string.Empty;
            Permissions = new List<UserPermissions>();
        }

        /// <summary>
        /// User name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Indicates whether the user is an administrators.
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
