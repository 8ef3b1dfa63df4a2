using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SV2Client.Internal
{
  /// <summary>
  /// Writes the SSDP search request sent to a unit and reads the unit's answer.
  /// </summary>
  internal static class SsdpUtils
  {
    private const string MulticastHost = "239.255.255.250:1900";
    public const int UnicastPort = 11900;

    /// <summary>
    /// Creates an M-SEARCH request for units of the given type.
    /// </summary>
    /// <param name="host">Host the request is sent to.</param>
    /// <param name="urn">URN of the unit type searched.</param>
    /// <param name="isMulticast">True for the multicast group, false for a request sent to the host itself.</param>
    /// <returns>The request, UTF-8 encoded.</returns>
    public static byte[] CreateSsdpRequest(string host, string urn, bool isMulticast)
    {
      string hostHeader = isMulticast ? MulticastHost : string.Format(CultureInfo.InvariantCulture, "{0}:{1}", host, UnicastPort);
      // Header lines end in CRLF and the request ends with an empty line. MX: 1 asks responders to
      // answer within one second.
      string request = "M-SEARCH * HTTP/1.1\r\n" +
                       "HOST: " + hostHeader + "\r\n" +
                       "MAN: \"ssdp:discover\"\r\n" +
                       "MX: 1\r\n" +
                       "ST: " + urn + "\r\n" +
                       "\r\n";
      return Encoding.UTF8.GetBytes(request);
    }

    /// <summary>
    /// Reads a unit's answer to an M-SEARCH request: its type (ST), UUID (from USN) and address (from LOCATION).
    /// </summary>
    /// <param name="urn">URN of the unit type searched, used when the answer names none.</param>
    /// <param name="response">The answer received.</param>
    /// <returns>The unit found; its UUID is empty and its URI null when the answer lacks them.</returns>
    public static UnitDiscoveryEntry ParseSsdpResponse(string urn, byte[] response)
    {
      var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      // Bare LF endings are accepted too. Lines without a colon, or starting with one, are
      // skipped, and a repeated header keeps its last value.
      foreach (string line in Encoding.UTF8.GetString(response).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
      {
        int colon = line.IndexOf(':');
        if (colon > 0)
        {
          headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
        }
      }

      string uuid = string.Empty;
      if (headers.TryGetValue("USN", out string usn) && usn.StartsWith("uuid:", StringComparison.OrdinalIgnoreCase))
      {
        // For example, "uuid:abc::urn:x" gives "abc". A USN without "::" is kept whole after the
        // prefix.
        uuid = usn.Substring("uuid:".Length);
        int end = uuid.IndexOf("::", StringComparison.Ordinal);
        if (end >= 0)
        {
          uuid = uuid.Substring(0, end);
        }
      }

      UnitUri uri = null;
      if (headers.TryGetValue("LOCATION", out string location) && Uri.TryCreate(location, UriKind.Absolute, out Uri locationUri))
      {
        uri = new UnitUri(locationUri.GetLeftPart(UriPartial.Authority));
      }

      return new UnitDiscoveryEntry(headers.TryGetValue("ST", out string st) ? st : urn, uuid, uri);
    }
  }
}
