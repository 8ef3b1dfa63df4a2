using System;

namespace Utilities.Internal.Shared
{
	/// <summary>
	/// Class WebHelperExtensions.
	/// </summary>
	internal static class WebHelperExtensions
	{
		/// <summary>
		/// Returns a new URI based on the input uri, but with the provided protocol instead of the existing uri's protocol
		/// </summary>
		/// <param name="uri">The base uri.</param>
		/// <param name="scheme">The scheme you'd like to use.</param>
		/// <returns>A new URI including the scheme, and host name only of the provided uri.</returns>
		public static Uri WithScheme(this Uri uri, string scheme)
		{
			// To avoid assigning an explicit port, you must strip it from the origin URI, otherwise you'll get stuff like
			// https://agentbaseaddress.com:12345/ when you change the scheme, where the port (12345) is still from the prior
			// scheme URI, and not valid for the new scheme.  But if yuou strip it off the Authority, you get
			// https://agentbaseaddress.com/

			UriBuilder builder = new UriBuilder(uri) { Scheme = scheme };
			return new Uri(builder.Uri.GetComponents(UriComponents.Scheme | UriComponents.Host, UriFormat.Unescaped));
		}
	}
}
