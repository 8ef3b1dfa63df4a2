using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Utilities.Internal.Shared;

namespace SV2Client
{
	internal static class UnitPhysicalAddressWindows
	{
		/// <summary>
		/// Completes a pending lookup with -1, a nonzero result like a failed native call, so
		/// cancellation reads as "no address". TrySetResult makes a second call harmless, which the
		/// finally blocks rely on.
		/// </summary>
		private static readonly Action<object> CancellationAction = obj => (obj as TaskCompletionSource<int>).TrySetResult(-1);

		/// <summary>
		/// Returns twelve zero digits when the lookup fails or is cancelled. Otherwise it returns
		/// the six bytes as PhysicalAddress formats them, twelve hex digits with no separators.
		/// </summary>
		public static async Task<string> GetMACAddressAsync(string ip, CancellationToken token)
		{
			/// Skip if we can't resolve the MAC address
			byte[] macAddr = new byte[6];
			uint macAddrLen = (uint)macAddr.Length;

			try
			{
				if (IPAddressStringHelper.IsIPv6UnicastAddress(ip))
				{
					int result = await ResolveIPv6Address(IPAddress.Parse(ip), macAddr, macAddrLen, token).ConfigureAwait(false);
					if (result != 0)
						return @"000000000000";
				}
				else
				{
					// SendARP takes the IPv4 address as an int. BitConverter keeps the four
					// address bytes in memory in their network order.
					int result = await SendARPAsync(BitConverter.ToInt32(IPAddress.Parse(ip).GetAddressBytes(), 0), 0, macAddr, macAddrLen, token).ConfigureAwait(false);
					if (result != 0)
						return @"000000000000";
				}
			}
			catch (TaskCanceledException)
			{ return @"000000000000"; }

			return new PhysicalAddress(macAddr).ToString();
		}

		private static async Task<int> SendARPAsync(int destIp, int srcIP, byte[] macAddr, uint physicalAddrLen, CancellationToken token)
		{
			TaskCompletionSource<int> tcs = new TaskCompletionSource<int>();

			//Create the Task that will perform the Network Probe. Start it.
			Task<int> pingTask = Task.Run(() => NativeMethods.SendARP(destIp, srcIP, macAddr, ref physicalAddrLen), token);

			//Register a delegate on the token's cancellation that will, when invoked, complete the TCS
			using (CancellationTokenRegistration onTokenCancellation = token.Register(CancellationAction, tcs))
			{
				try
				{
					//await a Task.WhenAny on the TCS' Task and the Ping Task: equivalent to Task.WaitAny(pingTask, tcs.Task). We await the task to prevent a deadlock for single-thread synchronization contexts
					return await Task.WhenAny(pingTask, tcs.Task).Unwrap().ConfigureAwait(false);
				}
				finally { CancellationAction(tcs); }
			}
		}

		private static async Task<int> ResolveIPv6Address(IPAddress destIp, byte[] macAddr, uint physicalAddrLen, CancellationToken token)
		{
			NativeMethods.MIB_IPNET_ROW2 row2 = new NativeMethods.MIB_IPNET_ROW2();
			row2.PhysicalAddress = new byte[32];
			row2.Address.Ipv6.Addr.Byte = new byte[16];
			row2.Address.Ipv6.Family = (ushort)NativeMethods.ADDRESS_FAMILY.AF_INET6;
			row2.Address.Ipv6.Flowinfo = 0;
			row2.Address.Ipv6.Port = 0;
			// Carries the zone of a link-local address. It is zero when the address has no scope.
			row2.Address.Ipv6.Scopeid = Convert.ToUInt32(destIp.ScopeId);
			row2.InterfaceIndex = 0;
			row2.State = NativeMethods.NL_NEIGHBOR_STATE.NlnsReachable;

			byte[] addrBytes = destIp.GetAddressBytes();
			System.Buffer.BlockCopy(addrBytes, 0, row2.Address.Ipv6.Addr.Byte, 0, addrBytes.Length);

			TaskCompletionSource<int> tcs = new TaskCompletionSource<int>();

			//Create the Task that will perform the Network Probe. Start it.
			Task<int> resolveTask = Task.Run(() =>
			{
				int returnValue = NativeMethods.ResolveIpNetEntry2(ref row2, IntPtr.Zero);
				if (returnValue == 0)
				{
					// Only the first six bytes of the 32-byte buffer are copied, the length of
					// macAddr.
					physicalAddrLen = 6;
					System.Buffer.BlockCopy(row2.PhysicalAddress, 0, macAddr, 0, (int)physicalAddrLen);
				}

				return returnValue;
			}, token);

			//Register a delegate on the token's cancellation that will, when invoked, complete the TCS
			using (CancellationTokenRegistration onTokenCancellation = token.Register(CancellationAction, tcs))
			{
				try
				{
					//await a Task.WhenAny on the TCS' Task and the resolve Task. We await the task to prevent a deadlock for single-thread synchronization contexts
					return await Task.WhenAny(resolveTask, tcs.Task).Unwrap().ConfigureAwait(false);
				}
				finally { CancellationAction(tcs); }
			}
		}
	}
}
