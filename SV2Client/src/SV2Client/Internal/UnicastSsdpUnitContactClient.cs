using PELVELIN.SSDP;
using SV2Client.Shared;
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace SV2Client.Internal
{
  /// <summary>
  /// <see cref="IUnitFirstContactClient"/> implementation using unicaset SSDP to contact units.
  /// </summary>
  internal class UnicastSsdpUnitContactClient : IUnitFirstContactClient
  {
    private static readonly ILogger Log = LoggerManager.GetLogger(typeof(UnicastSsdpUnitContactClient));

    /// <summary>
    /// Contacts the requested unit by sending a unicast SSDP message and decoding its response.
    /// </summary>
    /// <param name="unitTypeUrn">URN of the unit type to contact.</param>
    /// <param name="uri">URI of the unit to contact.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Presence entry with the result of contacting the unit.</returns>
    public async Task<UnitPresenceEntry> ContactUnitAsync(string unitTypeUrn, UnitUri uri, CancellationToken cancellationToken)
    {
      // Use a task completion source to wait on, since the cancellation token may or may not be
      // triggered. It it's not, a task completion source won't be triggered either and when
      // checking Task.WhenAny on all our tasks, it'll return the TCS and we just leave.
      TaskCompletionSource<bool> cancellationTaskCompletionSource = new TaskCompletionSource<bool>();
      try
      {
        // Cancellation completes the TCS, which each send below races against.
        using (CancellationTokenRegistration cancellationRegistration = cancellationToken.Register(CancellationAction, cancellationTaskCompletionSource))
        {
          // false puts the unit and UnicastPort in the HOST header instead of the multicast group.
          byte[] requestBuffer = SsdpUtils.CreateSsdpRequest(uri.Primary.Host, unitTypeUrn, false);
          // Choose address family based on input. Defaults to IPv4 so if we can't find our static IP for this device, we at least will try to find it on its dynamic IP.
          AddressFamily addressFamily = uri.Primary.Host.Contains("[") ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork;
          using (UdpClient client = new UdpClient(addressFamily))
          {
            // Connecting fixes the default remote endpoint, so the sends below need no address.
            client.Connect(uri.Primary.Host, SsdpUtils.UnicastPort);
            // Since UDP is 'best effort', we'll try to send the unicast SSDP message a few times just to make
            // sure it was sent.
            for (int i = 0; i < 3; i++)
            {
              // Try sending a request.
              var sendTask = ClientSendAsync(client, requestBuffer);
              // Only the caller's cancellation ends the loop here. A failed send returns 0 from
              // ClientSendAsync, and the attempt still waits for a reply.
              if (cancellationTaskCompletionSource.Task == await Task.WhenAny(sendTask, cancellationTaskCompletionSource.Task).ConfigureAwait(false))
                return new UnitPresenceEntry(unitTypeUrn, false, uri.DeepClone(), string.Empty);
              // Wait for a response from the unit.
              var receiveTask = ClientReceiveAsync(client);
              // Create a token for the receive timeout.
              // Start a task to receive a response with the timeout.
              using (CancellationTokenSource receiveTimeoutCancelSource = new CancellationTokenSource(TimeSpan.FromMilliseconds(1050)))
              {
                // Link the parent token to the receive response token to handle either of those being canceled.
                using (CancellationTokenSource linkedCancelSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, receiveTimeoutCancelSource.Token))
                {
                  // Use a task completion source to wait on, since the cancellation token may or may not
                  // be triggered. It it's not, a task completion source won't be triggered either and when
                  // checking Task.WhenAny on all our tasks, it'll return the TCS and we just move on.
                  TaskCompletionSource<bool> receiveCancellationTaskCompletionSource = new TaskCompletionSource<bool>();
                  try
                  {
                    using (CancellationTokenRegistration linkedCancellationRegistration = linkedCancelSource.Token.Register(CancellationAction, receiveCancellationTaskCompletionSource))
                    {
                      // Each attempt waits up to 1050 ms, just over the one-second MX in the
                      // request, or until the caller cancels. A timeout moves on to the next of
                      // the three attempts.
                      if (receiveTask == await Task.WhenAny(receiveTask, receiveCancellationTaskCompletionSource.Task).ConfigureAwait(false))
                      {
                        UdpReceiveResult receiveResult = await receiveTask.ConfigureAwait(false);
                        // ClientReceiveAsync returns default(UdpReceiveResult), whose Buffer is
                        // null, when the receive fails, so that counts as no answer.
                        if (receiveResult.Buffer != null)
                        {
                          UnitDiscoveryEntry discoveryEntry = SsdpUtils.ParseSsdpResponse(unitTypeUrn, receiveResult.Buffer);
                          // Any reply that arrives counts as present, whatever its ST. Uri and
                          // UUID come from the reply, so Uri is null when LOCATION is missing or
                          // not absolute.
                          return new UnitPresenceEntry(unitTypeUrn, true, discoveryEntry.Uri, discoveryEntry.Uuid);
                        }
                      }
                    }
                  }
                  finally
                  {
                    // Completing the receive TCS on every exit leaves nothing pending on this
                    // attempt's registration.
                    receiveCancellationTaskCompletionSource.TrySetResult(true);
                  }
                }
              }
            }
          }
        }
      }
      catch (SocketException)
      {
        // Socket errors, such as one from Connect, report the unit as not present with a clone of
        // the requested URI.
        return new UnitPresenceEntry(unitTypeUrn, false, uri.DeepClone(), string.Empty);
      }
      finally
      {
        CancellationAction(cancellationTaskCompletionSource);
      }
      // Reached when no attempt of the three got a usable reply.
      return new UnitPresenceEntry(unitTypeUrn, false, uri.DeepClone(), string.Empty);
    }

    /// <summary>
    /// Never throws. A null client or socket, or any failure, yields default(UdpReceiveResult).
    /// Disposed-socket, socket and null-reference errors are logged as warnings, others as errors.
    /// </summary>
    private async Task<UdpReceiveResult> ClientReceiveAsync(UdpClient client)
    {
      try
      {
        if (client?.Client != null)
        {
          return await client.ReceiveAsync().ConfigureAwait(false);
        }
      }
      catch (Exception e)
      {
        var aggregateException = e as AggregateException;
        if (aggregateException != null)
        {
          foreach (Exception ex in aggregateException.InnerExceptions)
          {
            if ((ex is ObjectDisposedException) || (ex is SocketException) || (ex is NullReferenceException))
            {
              Log.Warn(ex, nameof(ClientReceiveAsync));
            }
            else
            {
              Log.Error(ex, nameof(ClientReceiveAsync));
            }
          }
        }
        else
        {
          if (e is ObjectDisposedException || e is SocketException || e is NullReferenceException)
          {
            Log.Warn(e, nameof(ClientReceiveAsync));
            return default(UdpReceiveResult);
          }

          Log.Error(e, nameof(ClientReceiveAsync));
        }
      }
      return default(UdpReceiveResult);
    }

    /// <summary>
    /// Never throws. Returns the bytes sent, or 0 when the client or its socket is null or the send
    /// fails. ObjectDisposedException is not logged.
    /// </summary>
    private async Task<int> ClientSendAsync(UdpClient client, byte[] requestBuffer)
    {
      try
      {
        if (client?.Client != null)
        {
          return await client.SendAsync(requestBuffer, requestBuffer.Length).ConfigureAwait(false);
        }
      }
      catch (Exception e)
      {
        var aggregateException = e as AggregateException;
        if (aggregateException != null)
        {
          foreach (var ex in aggregateException.InnerExceptions)
          {
            if (!(e is ObjectDisposedException))
            {
              Log.Error(e, nameof(ClientSendAsync));
            }
          }
        }
        else if (!(e is ObjectDisposedException))
        {
          Log.Error(e, nameof(ClientSendAsync));
        }
      }
      return 0;
    }

    private static readonly Action<object> CancellationAction = new Action<object>(obj =>
    {
      ((TaskCompletionSource<bool>)obj).TrySetResult(true);
    });
  }
}
