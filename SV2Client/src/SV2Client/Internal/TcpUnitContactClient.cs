using SV2Client.Shared;
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using TcpMonitorProtocol;

namespace SV2Client.Internal
{
  /// <summary>
  /// <see cref="IUnitContactClient"/> implementation using TCP to contact units.
  /// </summary>
  internal class TcpUnitContactClient : IUnitFirstContactClient
  {
    /// <summary>
    /// Contacts the requested unit by sending a SV request to its TCP port and decoding its
    /// response.
    /// </summary>
    /// <param name="unitTypeUrn">URN of the unit type to contact.</param>
    /// <param name="uri">URI of the unit to contact.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Presence entry with the result of contacting the unit.</returns>
    public async Task<UnitPresenceEntry> ContactUnitAsync(string unitTypeUrn, UnitUri uri, CancellationToken cancellationToken)
    {
      // Every early return leaves these at their defaults, so a failed contact reports unreachable
      // with an empty UUID.
      bool isReachable = false;
      string uuid = string.Empty;
      string unitTypeString = string.Empty;
      // Use a task completion source to wait on, since the cancellation token may or may not be
      // triggered. It it's not, a task completion source won't be triggered either and when
      // checking Task.WhenAny on all our tasks, it'll return the TCS and we just leave.
      TaskCompletionSource<bool> cancellationTaskCompletionSource = new TaskCompletionSource<bool>();
      try
      {
        // Cancellation completes the TCS. Each step below races against it, so a stalled connect,
        // write or read returns notFoundEntry instead of hanging.
        using (CancellationTokenRegistration cancellationRegistration = cancellationToken.Register(CancellationAction, cancellationTaskCompletionSource))
        {
          using (TcpClient tcpClient = new TcpClient())
          {
            // Built before any step runs, so it always holds isReachable false and an empty uuid.
            UnitPresenceEntry notFoundEntry = new UnitPresenceEntry(unitTypeUrn, isReachable, uri, uuid);
            // Only the host of the primary URI is used. The port is always
            // TcpMonitorDefinitions.PortNumber.
            var connectTask = tcpClient.ConnectAsync(uri.Primary.Host, TcpMonitorDefinitions.PortNumber);
            // IsFaulted is checked because WhenAny returns a faulted task without throwing its
            // exception.
            if (cancellationTaskCompletionSource.Task == await Task.WhenAny(connectTask, cancellationTaskCompletionSource.Task).ConfigureAwait(false)
              || connectTask.IsFaulted)
              return notFoundEntry;
            using (NetworkStream networkStream = tcpClient.GetStream())
            {
              var writeRequestTask = networkStream.WriteAsync(TcpMonitorDefinitions.ExpectedReq, 0, TcpMonitorDefinitions.ExpectedReq.Length);
              if (cancellationTaskCompletionSource.Task == await Task.WhenAny(writeRequestTask, cancellationTaskCompletionSource.Task).ConfigureAwait(false)
                || writeRequestTask.IsFaulted)
                return notFoundEntry;
              var flushRequestTask = networkStream.FlushAsync();
              if (cancellationTaskCompletionSource.Task == await Task.WhenAny(flushRequestTask, cancellationTaskCompletionSource.Task).ConfigureAwait(false)
                || flushRequestTask.IsFaulted)
                return notFoundEntry;
              // The reply starts with a 4-byte length. ReadAsync may return fewer bytes than
              // asked, so reads loop until all four arrive. A zero-byte read means the peer
              // closed.
              int totalBytesRead = 0;
              var messageSizeBuffer = new byte[4];
              // Read until we have a full size buffer.
              Task<int> readResponseTask;
              do
              {
                readResponseTask = networkStream.ReadAsync(messageSizeBuffer, totalBytesRead, messageSizeBuffer.Length - totalBytesRead);
                if (cancellationTaskCompletionSource.Task == await Task.WhenAny(readResponseTask, cancellationTaskCompletionSource.Task).ConfigureAwait(false)
                  || readResponseTask.IsFaulted)
                  return notFoundEntry;
                int bytesRead = await readResponseTask.ConfigureAwait(false);
                if (bytesRead == 0)
                  return notFoundEntry;
                totalBytesRead += bytesRead;
              }
              while (totalBytesRead < messageSizeBuffer.Length);
              totalBytesRead = 0;
              // BitConverter uses the machine's byte order; on little-endian, bytes 10 00 00 00
              // give 16. A length of zero or less, or of MaxResponseSize and above, skips the body
              // and returns an unreachable entry.
              int remainingMessageSize = BitConverter.ToInt32(messageSizeBuffer, 0);
              if (remainingMessageSize < TcpMonitorDefinitions.MaxResponseSize && remainingMessageSize > 0)
              {
                var messageBuffer = new byte[remainingMessageSize];
                do
                {
                  readResponseTask = networkStream.ReadAsync(messageBuffer, totalBytesRead, messageBuffer.Length - totalBytesRead);
                  if (cancellationTaskCompletionSource.Task == await Task.WhenAny(readResponseTask, cancellationTaskCompletionSource.Task).ConfigureAwait(false)
                    || readResponseTask.IsFaulted)
                    return notFoundEntry;
                  int bytesRead = await readResponseTask.ConfigureAwait(false);
                  if (bytesRead == 0)
                    return notFoundEntry;
                  totalBytesRead += bytesRead;
                }
                while (totalBytesRead < messageBuffer.Length);
                // Reachable only if the reply parses and its type string occurs within the
                // requested URN.
                isReachable = TcpMonitorDefinitions.ParseResponse(messageBuffer, out unitTypeString, out uuid) && unitTypeUrn.Contains(unitTypeString);
                var writeAckTask = networkStream.WriteAsync(TcpMonitorDefinitions.ExpectedAck, 0, TcpMonitorDefinitions.ExpectedAck.Length);
                // The acknowledgement is best-effort: neither its outcome nor the flush's changes
                // the result.
                if (writeAckTask == await Task.WhenAny(writeAckTask, cancellationTaskCompletionSource.Task).ConfigureAwait(false)
                  && !writeAckTask.IsFaulted)
                {
                  flushRequestTask = networkStream.FlushAsync();
                  await Task.WhenAny(flushRequestTask, cancellationTaskCompletionSource.Task).ConfigureAwait(false);
                  // Nothing to do here, device will respond based off of our ACK response.
                }
              }
              return new UnitPresenceEntry(unitTypeUrn, isReachable, uri, uuid);
            }
          }
        }
      }
      finally
      {
        // TrySetResult ignores a source already completed by cancellation, so this is harmless on
        // every exit path.
        CancellationAction(cancellationTaskCompletionSource);
      }
    }

    private static readonly Action<object> CancellationAction = new Action<object>(obj =>
    {
      ((TaskCompletionSource<bool>)obj).TrySetResult(true);
    });
  }
}
