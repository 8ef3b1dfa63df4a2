using System.Collections.Generic;
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
    /// <summary>
    /// Uses PUT on the path that GetUsers reads with GET. Users is not initialised, so a request
    /// built without setting it sends null.
    /// </summary>
    [Route("/api/users", "PUT", Summary = "Request to edit user permissions.")]
    [Tag("User management")]
    public class SetUsersRequest : IReturn<SetUsersResponse>
    {
        /// <summary>
        /// List of User Edition information.
        /// </summary>
        /// <value>The list of User Edition structures.</value>
        [ApiMember(Name="Users", Description = "List of User Edition information.", ParameterType = "body", 
        	IsRequired = true, AllowMultiple = true)]
        public List<UserEdition> Users { get; set; }
    }

    [Api(Description = "Response to the SetUsersRequest request.")]
    public class SetUsersResponse
    {
        /// <summary>
        /// Initializes a new instance of the WebServiceModel.SetUsersResponse class.
        /// </summary>
        public SetUsersResponse()
        {
            // Users starts empty, but Result has no default and stays null unless the service sets
            // it.
            Users = new List<User>();
        }

        /// <summary>
        /// Users authorized on the device.
        /// </summary>
        /// <value>The list of users.</value>
        [ApiMember(Name="Users", Description = "Users authorized on the device.", 
					AllowMultiple = true, IsRequired = true)]
        public List<User> Users { get; set; }

        /// <summary>
        /// Aggregated results of the operation.
        /// </summary>
        /// <value>Result for the operation.</value>
        [ApiMember(Name="Result", Description = "Aggregated results of the operation.", IsRequired = true)]
        public AggregateResult Result { get; set; }
    }
}
