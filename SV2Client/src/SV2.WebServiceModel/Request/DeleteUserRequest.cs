/*
 * Sends a DELETE for the user named in the route and expects an AggregateResult.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route ("/api/users/{Username}", "DELETE")]
	public class DeleteUserRequest : IReturn<AggregateResult>
	{
		public string Username { get; set; }
	}
}
