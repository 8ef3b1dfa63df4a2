/*
 * POSTs a name and password to the configure credential route; the reply is a string.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/shared/change_configure_credential", "POST")]
	public class SetTalmevelCredentialsRequest : IReturn<string>
	{
		public string	Name { get; set; }
		public string	Password { get; set; }
	}
}
