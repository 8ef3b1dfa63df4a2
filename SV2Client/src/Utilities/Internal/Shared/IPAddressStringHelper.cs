/*
 * Parses dotted IPv4 and colon-hex IPv6 text into fixed arrays stored in reverse order, so index 3
 * (IPv4) or index 7 (IPv6) holds the first octet or group. The unicast and multicast checks parse
 * first and then test those leading parts, and the DNS filters run the unicast checks over
 * space-separated lists.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Utilities.Internal.Shared
{
	// ReSharper disable InconsistentNaming

	internal static class IPAddressStringHelper
	{
		public static bool TryGetIPv4AddressBytes(string address, byte[] bytes)
		{
			if (bytes == null)
			{
				throw new ArgumentNullException("bytes");
			}

			if (bytes.Length != 4)
			{
				throw new ArgumentException("Byte array must be exactly 4 bytes long", "bytes");
			}

			if (string.IsNullOrWhiteSpace(address))
			{
				return false;
			}

			var addressArray = address.Split('.');
			if (addressArray.Length != 4)
			{
				return false;
			}

			for (int i = 0; i < 4; i++)
			{
				if (!byte.TryParse(addressArray[i], out bytes[3 - i]))
				{
					return false;
				}
			}

			return true;
		}

		public static bool TryGetIPv6AddressBytes(string address, ushort[] shorts)
		{
			if (shorts == null)
			{
				throw new ArgumentNullException("shorts");
			}

			if (shorts.Length != 8)
			{
				throw new ArgumentException("Short array must be exactly 8 short long", "shorts");
			}

			if (string.IsNullOrWhiteSpace(address))
			{
				return false;
			}

			// Brackets are stripped so that URL-style forms such as "[fe80::1]" parse the same as
			// bare addresses.
			address = address.TrimStart('[').TrimEnd(']');

			var count = address.Count(x => x == ':');
			// Overlapping pairs are counted, so ":::" counts as two and is rejected below, as is
			// more than one "::".
			var doubleColon = 0;
			for (int i = 0; i < address.Length - 1; i++)
			{
				if (address[i] == ':' && address[i + 1] == ':')
				{
					doubleColon++;
				}
			}

			if (doubleColon > 1 || count > 7)
			{
				return false;
			}

			// Zero compression example: "fe80::1" has 2 colons, so increase is 5 and "::" becomes
			// 7 colons, giving 8 parts whose 6 empty middle parts become "0". A bare "::" likewise
			// expands to 8 empty parts, all zero.
			if (count < 7)
			{
				// Sort out zero compression!
				int increase = 7 - count;
				address = address.Replace("::", new string(':', increase + 2));
			}

			var addressArray = address.Split(':');
			// An address with fewer than 7 colons and no "::" still splits into fewer than 8 parts
			// and fails here.
			if (addressArray.Length != 8)
			{
				return false;
			}

			for (int i = 0; i < 8; i++)
			{
				if (string.IsNullOrEmpty(addressArray[i]))
				{
					addressArray[i] = "0";
				}

				if (!ushort.TryParse(addressArray[i], NumberStyles.AllowHexSpecifier, null, out shorts[7 - i]))
				{
					return false;
				}
			}

			return true;
		}

		public static bool IsUnicastAddress(string address)
		{
			return IsIPv4UnicastAddress(address) || IsIPv6UnicastAddress(address);
		}

		public static bool IsIPv4UnicastAddress(string address)
		{
			var bytes = new byte[4];
			if (TryGetIPv4AddressBytes(address, bytes))
			{
				// Because of the reverse storage, bytes[3] is the first octet, so any address
				// whose first octet is 0 is rejected.
				if (bytes[3] == 0)
				{
					return false; // 0.0.0.0 is non-publishable
				}

				if (bytes[0] == byte.MaxValue && bytes[1] == byte.MaxValue && bytes[2] == byte.MaxValue && bytes[3] == byte.MaxValue)
				{
					return false; // 255.255.255.255 is non-publishable
				}

				// A high nibble of 0xE covers first octets 224 to 239, and 0xF covers 240 to 255.
				if ((bytes[3] & 0xF0) == 0xE0)
				{
					return false; // Class D or Multicast
				}

				if ((bytes[3] & 0xF0) == 0xF0)
				{
					return false; // Class E or Reserved
				}

				return true;
			}
			return false;
		}

		public static bool IsIPv6UnicastAddress(string address)
		{
			var shorts = new ushort[8];
			if (TryGetIPv6AddressBytes(address, shorts))
			{
				// shorts[0] is the last group and shorts[1..7] are the first seven, so this
				// matches only :: and ::1.
				if (shorts[0] == 0 || shorts[0] == 1)
				{
					if (shorts[1] == 0 && shorts[2] == 0 && shorts[3] == 0 && shorts[4] == 0 && shorts[5] == 0 &&
						shorts[6] == 0 && shorts[7] == 0)
					{
						return false; // ::/128 or ::1/128
					}
				}

				if ((shorts[7] & 0xFF00) == 0xFF00)
				{
					return false; // ff::/8, Multicast
				}

				return true;
			}
			return false;
		}

		public static bool IsMulticastAddress(string address)
		{
			byte[] byteAddress = new byte[4];
			ushort[] shortAddress = new ushort[8];
			// IPv4 is tried first; an IPv4 string has no colons, so it would also fail the IPv6
			// parse.
			if (TryGetIPv4AddressBytes(address, byteAddress))
			{
				return IsIPv4MulticastAddress(byteAddress);
			}
			else if (TryGetIPv6AddressBytes(address, shortAddress))
			{
				return IsIPv6MulticastAddress(shortAddress);
			}
			return false;
		}

		public static bool IsIPv4MulticastAddress(byte[] address)
		{
			if (address == null)
			{
				throw new ArgumentNullException("address");
			}

			if (address.Length != 4)
			{
				throw new ArgumentException("Byte array must be exactly 4 bytes long", "address");
			}

			if (address[3] < 0xE0 || address[3] > 0xEF)
			{
				return false;
			}

			return true;
		}

		public static bool IsIPv6MulticastAddress(ushort[] address)
		{
			if (address == null)
			{
				throw new ArgumentNullException("address");
			}

			if (address.Length != 8)
			{
				throw new ArgumentException("Short array must be exactly 8 short long", "address");
			}

			// address[7] is the first group, so this tests whether the address begins with ff.
			return address[7] >> 8 == 0xFF;
		}

		public static bool IsIPv4MulticastAddress(string address)
		{
			{
				byte[] addressBytes = new byte[4];
				return TryGetIPv4AddressBytes(address, addressBytes) && IsIPv4MulticastAddress(addressBytes);
			}
		}

		public static bool IsIPv6MulticastAddress(string address)
		{
			{
				ushort[] addressBytes = new ushort[8];
				return TryGetIPv6AddressBytes(address, addressBytes) && IsIPv6MulticastAddress(addressBytes);
			}
		}

		public static bool IsIPv6LinkLocalAddress(string address)
		{
			address = address.TrimStart('[').TrimEnd(']');
			return address.Substring(0, 3) == "fe8" ||
				   address.Substring(0, 3) == "fe9" ||
				   address.Substring(0, 3) == "fea" ||
				   address.Substring(0, 3) == "feb";
		}

		public static string FilterIpv4DnsServers(string nameServers)
		{
			string validIpv4dnsServers = string.Empty;
			// Order is kept and accepted entries are joined by single spaces; empty entries from
			// repeated spaces fail the parse and are dropped.
			foreach (var nameServer in nameServers.Split(' '))
			{
				if (IsIPv4UnicastAddress(nameServer))
				{
					validIpv4dnsServers = validIpv4dnsServers + nameServer + " ";
				}
			}
			return validIpv4dnsServers.TrimEnd();
		}

		public static string FilterIpv6DnsServers(string nameServers)
		{
			string validIpv6dnsServers = string.Empty;
			foreach (var nameServer in nameServers.Split(' '))
			{
				if (IsIPv6UnicastAddress(nameServer))
				{
					validIpv6dnsServers = validIpv6dnsServers + nameServer + " ";
				}
			}
			return validIpv6dnsServers.TrimEnd();
		}
	}

	// ReSharper restore InconsistentNaming
}
