using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Utilities.Internal.Shared
{
	internal static class DnsHostLookupHelper
	{
		/// <summary>
		/// RFC1123 compliant Regex for valid FQDN hostnames.
		/// </summary>
		private static Regex regex =
			new Regex("^((?!-)(?!_)[-_a-zA-Z0-9]*(?<!-)(?<!_)\\.)+([a-zA-Z]{2,63})$", RegexOptions.Compiled);

		/// <summary>
		/// Determines if a host name is valid.
		/// </summary>
		public static bool IsHostValid(string host)
		{
			if (string.IsNullOrWhiteSpace(host))
			{
				return false;
			}
			// The pattern needs at least one dot and a final label of 2-63 letters. Bare names
			// such as "localhost" and IP literals fail, leaving addresses null.
			return regex.IsMatch(host);
		}

		/// <summary>
		/// Try getting the host addresses using IPv4.  This method uses Dns.GetHostAddresses to get
		/// the IP addresses for the host.
		/// </summary>
		/// <param name="host">The host name, e.g. android-123456.local or 123456.local</param>
		/// <param name="addresses">The IP addresses for the host name.</param>
		/// <returns><see langword="true"/> if there are IP addresses returned; otherwise false.</returns>
		public static bool TryGetHostAddressesIPv4(string host, out string[] addresses)
		{
			return TryGetHostAddresses(host, out addresses, AddressFamily.InterNetwork);
		}

		/// <summary>
		/// Try getting the host addresses using IPv6.  This method uses Dns.GetHostAddresses to get
		/// the IP addresses for the host.
		/// </summary>
		/// <param name="host">The host name, e.g. android-123456.local or 123456.local</param>
		/// <param name="addresses">The IP addresses for the host name.</param>
		/// <returns><see langword="true"/> if there are IP addresses returned; otherwise false.</returns>
		public static bool TryGetHostAddressesIPv6(string host, out string[] addresses)
		{
			return TryGetHostAddresses(host, out addresses, AddressFamily.InterNetworkV6);
		}

		/// <summary>
		/// Try getting the host addresses.  This method uses Dns.GetHostAddresses to get
		/// the IP addresses for the host.
		/// </summary>
		/// <param name="host">The host name, e.g. android-123456.local or 123456.local</param>
		/// <param name="addresses">The IP addresses for the host name.</param>
		/// <param name="family">The <see cref="AddressFamily"/> to filter the host addresses on.</param>
		/// <returns><see langword="true"/> if there are IP addresses returned; otherwise false.</returns>
		public static bool TryGetHostAddresses(string host, out string[] addresses, AddressFamily family = AddressFamily.Unspecified)
		{
			bool success = false;
			if (IsHostValid(host))
			{
				string[] ips = null;

				// This is the nuclear option here.
				// Unfortunately, the Socket's private static method, SocketProtocolSupportPal.OSSupportsIPv6
				// is cached on first execution, even through it calls SocketPal.GetSupportsIPv6 each time. Given
				// this, the Socket.OSSupportsIPv6 cannot be changed once its evaluated once without a proces restart.
				// When going offline, this can cause the Dns.GetHostAddresses(...) to cease working as only AF_INET6
				// is supported after some period of time.
				{
					// This looks up a private field by name, and the null-conditional skips the
					// write if the field is absent. It runs on every valid lookup.
					FieldInfo fieldInfo = typeof(System.Net.Sockets.Socket).GetField("s_SupportsIPv6", BindingFlags.NonPublic | BindingFlags.Static);
					fieldInfo?.SetValue(null, true);
				}

				IPAddress[] hostAddresses = null;
				// Running the lookup as a task lets the caller give up after 500 ms. On timeout
				// the task keeps running and its result is discarded, leaving hostAddresses null.
				Task<IPAddress[]> task = Task<IPAddress[]>.Factory.StartNew(() =>
				{
					try
					{
						return Dns.GetHostAddresses(host);
					}
					catch (System.Net.Sockets.SocketException)
					{
					}
					catch (ArgumentOutOfRangeException)
					{
					}

					// A failed lookup yields null, handled the same as a timeout. Any other
					// exception resurfaces from task.Result.
					return null;
				}, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);

				if (task.Wait(500))
				{
					// Dns.GetHostAddresses(...) completed within 0.5 second.
					hostAddresses = task.Result;
				}

				if (hostAddresses != null)
				{
					if (family != AddressFamily.Unspecified)
					{
						ips = hostAddresses.Where(ip => ip.AddressFamily == family).Select(ip => ip.ToString()).ToArray();
					}
					else
					{
						// Unspecified still drops families other than IPv4 and IPv6.
						ips = hostAddresses.Where(ip => ip.AddressFamily == AddressFamily.InterNetwork || 
														ip.AddressFamily == AddressFamily.InterNetworkV6).Select(ip => ip.ToString()).ToArray();
					}

					// When no address matches, addresses is an empty array and the result is
					// false. A failed or timed-out lookup leaves it null instead.
					success = ips.Any();
				}
				addresses = ips;
			}
			else
			{
				addresses = null;
			}
			return success;
		}
	}
}
