using System;
using System.Linq;

namespace TcpMonitorProtocol
{
	/// <summary>
	/// Contains TCP Monitor-specific definitions and methods.
	/// </summary>
	public static class TcpMonitorDefinitions
	{

		#region constants

		// -------------------------------------------------------------
		// Summary
		// - generic
		// -------------------------------------------------------------

		/// <summary>
		/// The port number for TCP Monitor.
		/// </summary>
		public const int PortNumber = 13000;

		/// <summary>
		/// Max response size in bytes (256)
		/// </summary>
		public const int MaxResponseSize = 256;

		/// <summary>
		/// The urn: prefix.
		/// </summary>
		public const string UrnPrefix = "urn:";

		/// <summary>
		/// The uuid: prefix.
		/// </summary>
		public const string UuidPrefix = "uuid:";

		/// <summary>
		/// The expected TCP Monitor data request.
		/// </summary>
		public static readonly byte[] ExpectedReq;

		/// <summary>
		/// The expected TCP Monitor data acknowledgement.
		/// </summary>
		public static readonly byte[] ExpectedAck;

		static TcpMonitorDefinitions()
		{
			// UTF-8 of ASCII text gives one byte per character, so the request is 15 bytes and the
			// acknowledgement 22.
			ExpectedReq = System.Text.Encoding.UTF8.GetBytes("AreYouSv2Device");
			ExpectedAck = System.Text.Encoding.UTF8.GetBytes("ReadyToCloseConnection");
		}

		#endregion constants

		/// <summary>
		/// Parse a response from a Sv2 device, populating the urn and uuid elements.
		/// </summary>
		/// <param name="response">The response from an SV2 device.</param>
		/// <param name="urn">The urn reported by the SV2 device.</param>
		/// <param name="uuid">The UUID reported by the SV2 device.</param>
		/// <returns>True if the device could be parsed as an SV2 device; otherwise, false.</returns>
		public static bool ParseResponse(byte[] response, out string urn, out string uuid)
		{
			var r = System.Text.Encoding.UTF8.GetString(response, 0, response.Length);
			// Splitting on both CR and LF leaves empty lines for CRLF, which never match. The
			// prefix test ignores case but the value keeps it, and the first matching line wins:
			// "URN: Abc\r\nuuid: 12" gives urn "Abc", uuid "12".
			urn = r.Split(new[] { '\r', '\n' }).Where(
												line => line.ToLowerInvariant().StartsWith(UrnPrefix)).Select(
													line => line.Substring(UrnPrefix.Length).Trim()).FirstOrDefault();
			uuid = r.Split(new[] { '\r', '\n' }).Where(
												line => line.ToLowerInvariant().StartsWith(UuidPrefix)).Select(
													line => line.Substring(UuidPrefix.Length).Trim()).FirstOrDefault();
			// Both values must be present and non-blank; a missing line leaves that value null and
			// returns false.
			return (!string.IsNullOrWhiteSpace(urn) && !string.IsNullOrWhiteSpace(uuid));
		}

		#region helper methods

		/// <summary>
		/// Gets the response prefixed with length.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <returns></returns>
		public static byte[] PrefixMessageWithLength(byte[] message)
		{
			// BitConverter writes a 4-byte int in machine byte order. On little-endian, a 15-byte
			// message becomes 19 bytes starting 0F 00 00 00.
			var messageLength = BitConverter.GetBytes(message.Length);
			var prefixed = new byte[messageLength.Length + message.Length];
			messageLength.CopyTo(prefixed, 0);
			message.CopyTo(prefixed, messageLength.Length);
			return prefixed;
		}

		#endregion
	}
}
