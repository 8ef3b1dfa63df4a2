using System;
using System.Text.RegularExpressions;

namespace Utilities.Internal.Shared
{
	/// <summary>
	/// Class used to sort out UNC paths into host/share parts.
	/// </summary>
	internal static class UncPathHelper
	{
		/// <summary>
		/// Converts a Windows UNC path format //host/share to a samba UNC format //host/share
		/// Primarily this path will attempt to convert a URL into a IP-V6 literal.  Examples:
		///   //fe80--215-adff-fe5c-bcdc.ipv6-literal.net/shared to
		///   //fe80::215:adff:fe5c%bcdc/shared
		/// This method is needed to construct a proper URL for smbclient, smbclient is
		/// a samba command that can enumerate samba shares.
		/// </summary>
		public static string ConvertWindowsFormatToSambaFormat(string uncPath)
		{
			if (uncPath == null)
			{
				throw new ArgumentNullException("uncPath");
			}

			Extract(uncPath, out string hostName, out string shareName);

			string samba_hostName = ConvertWindowsHostnameToSambaHostName(hostName);
			return "//" + samba_hostName + "/" + shareName;
		}

		/// <summary>
		/// Extracts out share paths.
		/// </summary>
		public static void Extract(string uncPath, out string hostName, out string shareName)
		{
			if (uncPath == null)
			{
				throw new ArgumentNullException("uncPath");
			}

			// Extract valid characters for a UNC path
			// Source: https://social.msdn.microsoft.com/Forums/vstudio/en-US/e9005ebc-a83b-4fe1-ad68-a52b21e9b098/what-are-the-valid-characters-for-a-unc-path-for-referencing-files-on-a-network-share?forum=csharpgeneral
			uncPath = uncPath.Replace("\\", "/").Replace("[", string.Empty).Replace("]", string.Empty);
			// The host runs to the first '/', and the share takes the rest: "\\Srv\Share\dir"
			// gives "srv" and "share/dir".
			Match match = Regex.Match(uncPath, @"^//(.*?)/(.*)");

			if (!match.Success ||
				match.Groups.Count != 3)
			{
				throw new ArgumentException("Invalid UNC path", "uncPath");
			}

			// Lowercasing here lets the case-sensitive suffix and 's' checks below match when
			// called through ConvertWindowsFormatToSambaFormat.
			hostName = match.Groups[1].Value.ToLower();
			shareName = match.Groups[2].Value.ToLower();
		}

		/// <summary>
		/// Converts a Windows hostname into a Samba UNC hostname.
		/// Primarily this path will attempt to convert UNC paths into IP-V6 literals.  Examples:
		///   fe80--215-adff-fe5c-bcdc.ipv6-literal.net/shared to
		///   fe80::215:adff:fe5c%bcdc|
		/// </summary>
		public static string ConvertWindowsHostnameToSambaHostName(string hostName)
		{
			if (hostName == null)
			{
				throw new ArgumentNullException("hostName");
			}

			// Convert any hostnames in the file that use the Windows format of //fe80--215-adff-fe5c-bcdc.ipv6-literal.net/shared
			// to the samba format of //fe80::215:adff:fe5c%bcdc/shared
			if (hostName.Contains(".ipv6-literal.net"))
			{
				// The suffix must go first, or its '-' would also become ':'. Every '-' then
				// becomes ':' and every lowercase 's' becomes '%': "fe80--1s4.ipv6-literal.net"
				// gives "fe80::1%4".
				hostName = hostName.Replace(".ipv6-literal.net", String.Empty).
									Replace("-", ":").
									Replace("s", "%");
			}

			return hostName;
		}
	}
}
