/*
 * Checks whether a unit answers an ICMP echo and returns a presence entry carrying the unit type,
 * the outcome, the URI and an empty string. The ping races a task completed by the cancellation
 * token. Cancellation, a non-success reply or any thrown exception all give a not-present entry,
 * so no error reaches the caller.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using ServiceStack;

namespace SV2Client.Internal
{
    internal class PingUnitContactClient : IUnitContactClient
    {
        private static readonly Action<object> CancellationAction = obj => (obj as TaskCompletionSource<bool>).TrySetResult(true);

        public PingUnitContactClient()
        {
        }

        public async Task<UnitPresenceEntry> ContactUnitAsync(string unitTypeUrn, UnitUri uri, CancellationToken cancellationToken)
        {
            var cancellationTaskCompletionSource = new TaskCompletionSource<bool>();

            try
            {
                using (var registration = cancellationToken.Register(CancellationAction, cancellationTaskCompletionSource, false))
                {
					using (var ping = new Ping())
					{
						Task<PingReply> sendAsyncTask;
						// A literal IP address is pinged directly; any other host text goes to the
						// host-name overload.
						if (IPAddress.TryParse(uri.Primary.Host, out IPAddress ip))
						{
							sendAsyncTask = ping.SendPingAsync(ip);
						}
						else
						{
							sendAsyncTask = ping.SendPingAsync(uri.Primary.Host);
						}

						// When the token fires first, the result is not-present without waiting
						// for the reply.
						if (await Task.WhenAny(sendAsyncTask, cancellationTaskCompletionSource.Task).ConfigureAwait(false) == cancellationTaskCompletionSource.Task)
						{
							// timeout maxwait
							return new UnitPresenceEntry(unitTypeUrn, false, uri, String.Empty);
						}

						// Only IPStatus.Success counts as present; other statuses, such as a
						// timeout reported by Ping, give false.
						var pingReply = await sendAsyncTask.ConfigureAwait(false);
						// response found
						return new UnitPresenceEntry(unitTypeUrn, (pingReply.Status == IPStatus.Success), uri, String.Empty);
					}
                }
            }
            catch (Exception)
            {
                //fail/timeout/cancel
                return new UnitPresenceEntry(unitTypeUrn, false, uri, String.Empty);
            }
            finally
            {
                // Completes the source on every exit path, so its task never stays pending after
                // the call.
                CancellationAction(cancellationTaskCompletionSource);
            }
        }
    }
}
