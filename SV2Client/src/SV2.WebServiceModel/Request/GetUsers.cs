using System.Collections.Generic;
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
    [Route("/api/users", "GET", Summary = "Get all the registered users.")]
    [Tag("User management")]
    public class GetUsers : IReturn<GetUsersResponse>
    {
    }


    [Api(Description = "Response to the GetUsers request.")]
    public class GetUsersResponse
    {
        /// <summary>
        /// Initializes a new instance of the WebServiceModel.GetUsersResponse class.
        /// </summary>
        public GetUsersResponse()
        {
            // Starts empty rather than null, so callers can enumerate the list without a null
            // check when the service sends no users.
            Users = new List<User>();
        }

        /// <summary>
        /// List of registered users.
        /// </summary>
        /// <value>Users.</value>
        [ApiMember(Name="Users", Description = "List of registered users.", IsRequired = true)]
        public List<User> Users { get; set; }
    }
}
