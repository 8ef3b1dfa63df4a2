// Stand-in unit: a device is not rebuilt; this plain stand-in lets the library run without one.
// On a loopback address it answers as a unit of one family (URN) would: the TCP 13000 contact
// (AreYouSv2Device), the unicast SSDP request on UDP 11900, and over HTTP the Garvevik v1 routes in
// protobuf (Basic auth as admin) and the context route of every family (open: the library polls it), from the
// state it keeps (settings, time, password, upload session). Unavailable makes every route answer 503.
namespace UnitStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Garvevik.Types;
    using Garvevik.WebServiceModel;
    using ServiceStack.Text;
    using SV2Client;
    using TcpMonitorProtocol;

    public sealed class StandInUnit : IDisposable
    {
        public const string UserName = "admin";

        public static readonly IReadOnlyDictionary<string, string> Families = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Garvevik1", UnitURN.Garvevik1 }, { "SV2", UnitURN.SV2 }, { "SV2Dec", UnitURN.SV2Dec }, { "ZenreRa", UnitURN.ZenreRaEn },
        };

        /// <summary>The context polls of the families (Garvevik1 and SV2, SV2Dec, ZenreRa): open, as the library polls them without credentials.</summary>
        private static readonly string[] ContextPaths = { "/api/context", "/api/decoder/context", "/api/v1/system/context" };

        private readonly object sync = new object();
        private readonly CancellationTokenSource stop = new CancellationTokenSource();
        private TcpListener tcpListener;
        private UdpClient udpClient;
        private HttpListener httpListener;

        public StandInUnit(string urn, string uuid, string address = "127.0.0.1", int httpPort = 8080)
        {
            Urn = urn;
            Uuid = uuid;
            Address = IPAddress.Parse(address);
            HttpPort = httpPort;
            Context = new ContextData { Settings = DefaultSettings };
            Context.General.InfoMark = Context.General.SettingsMark = Context.General.StatisticsMark = Context.General.BootMark = Context.General.GeneralMark = 1;
        }

        public string Urn { get; }

        public string Uuid { get; }

        public IPAddress Address { get; }

        public int HttpPort { get; }

        public Uri HttpUri => new Uri($"http://{Address}:{HttpPort}/");

        /// <summary>Password of the user admin (HTTP Basic auth); a password change sets it.</summary>
        public string Password { get; set; } = "admin";

        /// <summary>When set, every HTTP route answers 503 (Service Unavailable).</summary>
        public bool Unavailable { get; set; }

        public DeviceSettingsData DefaultSettings { get; set; } = new EncoderSettingsData { FriendlyName = "Stand-in unit" };

        /// <summary>What a Garvevik unit keeps: its settings, its time (General.Time) and the marks of its context.</summary>
        public ContextData Context { get; }

        public string UploadSessionKey { get; private set; }

        public int RebootCount { get; private set; }

        public void Start()
        {
            tcpListener = new TcpListener(Address, TcpMonitorDefinitions.PortNumber);
            tcpListener.Start();
            udpClient = new UdpClient(new IPEndPoint(Address, 11900));
            httpListener = new HttpListener();
            httpListener.Prefixes.Add(HttpUri.ToString());
            httpListener.Start();
            _ = ServeTcpAsync();
            _ = ServeSsdpAsync();
            _ = ServeHttpAsync();
        }

        public void Dispose()
        {
            stop.Cancel();
            tcpListener?.Stop();
            udpClient?.Dispose();
            httpListener?.Close();
        }

        private async Task ServeTcpAsync()
        {
            while (!stop.IsCancellationRequested)
            {
                try
                {
                    _ = AnswerContactAsync(await tcpListener.AcceptTcpClientAsync(stop.Token).ConfigureAwait(false));
                }
                catch (Exception) when (stop.IsCancellationRequested)
                {
                }
            }
        }

        private async Task AnswerContactAsync(TcpClient client)
        {
            using (client)
            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(stop.Token))
            {
                timeout.CancelAfter(TimeSpan.FromSeconds(5));
                try
                {
                    var stream = client.GetStream();
                    if ((await ReadAsync(stream, TcpMonitorDefinitions.ExpectedReq.Length, timeout.Token)).SequenceEqual(TcpMonitorDefinitions.ExpectedReq))
                    {
                        var urn = Urn.StartsWith(TcpMonitorDefinitions.UrnPrefix) ? Urn.Substring(TcpMonitorDefinitions.UrnPrefix.Length) : Urn;
                        var message = Encoding.UTF8.GetBytes($"{TcpMonitorDefinitions.UrnPrefix}{urn}\r\n{TcpMonitorDefinitions.UuidPrefix}{Uuid}\r\n");
                        await stream.WriteAsync(TcpMonitorDefinitions.PrefixMessageWithLength(message), timeout.Token);
                        await ReadAsync(stream, TcpMonitorDefinitions.ExpectedAck.Length, timeout.Token);
                    }
                }
                catch (Exception)
                {
                    // The caller went away or was too slow: the contact ends.
                }
            }
        }

        private static async Task<byte[]> ReadAsync(Stream stream, int count, CancellationToken token)
        {
            var buffer = new byte[count];
            int read = 0, n;
            while (read < count && (n = await stream.ReadAsync(buffer.AsMemory(read), token)) > 0)
            {
                read += n;
            }

            return buffer;
        }

        private async Task ServeSsdpAsync()
        {
            while (!stop.IsCancellationRequested)
            {
                try
                {
                    var received = await udpClient.ReceiveAsync(stop.Token).ConfigureAwait(false);
                    var lines = Encoding.UTF8.GetString(received.Buffer).Split("\r\n");
                    var searchTarget = lines.FirstOrDefault(l => l.StartsWith("ST:", StringComparison.OrdinalIgnoreCase))?.Substring(3).Trim();
                    if (lines[0].StartsWith("M-SEARCH") && (searchTarget == Urn || searchTarget == "ssdp:all"))
                    {
                        var answer = $"HTTP/1.1 200 OK\r\nCACHE-CONTROL: max-age=1800\r\nEXT:\r\nLOCATION: {HttpUri}\r\nST: {Urn}\r\nUSN: uuid:{Uuid}::{Urn}\r\n\r\n";
                        await udpClient.SendAsync(Encoding.UTF8.GetBytes(answer), received.RemoteEndPoint, stop.Token).ConfigureAwait(false);
                    }
                }
                catch (Exception) when (!stop.IsCancellationRequested)
                {
                    // A datagram that could not be read or answered: wait for the next one.
                }
                catch (Exception)
                {
                }
            }
        }

        private async Task ServeHttpAsync()
        {
            while (!stop.IsCancellationRequested)
            {
                try
                {
                    var http = await httpListener.GetContextAsync().ConfigureAwait(false);
                    _ = Task.Run(() => Answer(http));
                }
                catch (Exception) when (stop.IsCancellationRequested)
                {
                }
            }
        }

        private void Answer(HttpListenerContext http)
        {
            var response = http.Response;
            try
            {
                if (Unavailable)
                {
                    response.StatusCode = (int)HttpStatusCode.ServiceUnavailable;
                    return;
                }

                if (!(http.Request.HttpMethod == "GET" && ContextPaths.Contains(http.Request.Url.AbsolutePath)) && !IsAuthorized(http.Request))
                {
                    response.StatusCode = (int)HttpStatusCode.Unauthorized;
                    response.AddHeader("WWW-Authenticate", "Basic realm=\"unit\"");
                    return;
                }

                byte[] body;
                lock (sync)
                {
                    var answer = Urn == UnitURN.Garvevik1 ? AnswerGarvevik(http.Request) : AnswerContext(http.Request);
                    if (answer == null)
                    {
                        response.StatusCode = (int)HttpStatusCode.NotFound;
                        return;
                    }

                    using (var stream = new MemoryStream())
                    {
                        if (Urn == UnitURN.Garvevik1)
                        {
                            ProtoBuf.Meta.RuntimeTypeModel.Default.Serialize(stream, answer);
                        }
                        else
                        {
                            JsonSerializer.SerializeToStream(answer, answer.GetType(), stream);
                        }

                        body = stream.ToArray();
                    }
                }

                response.ContentType = Urn == UnitURN.Garvevik1 ? "application/x-protobuf" : "application/json";
                response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"{http.Request.HttpMethod} {http.Request.Url}: {e}");
                response.StatusCode = (int)HttpStatusCode.InternalServerError;
            }
            finally
            {
                response.Close();
            }
        }

        private bool IsAuthorized(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())).Split(':', 2);
            return pair.Length == 2 && pair[0] == UserName && pair[1] == Password;
        }

        /// <summary>The context route of the JSON families (SV2 encoder, SV2 decoder, ZenreRa).</summary>
        private object AnswerContext(HttpListenerRequest request)
        {
            var route = request.HttpMethod + " " + request.Url.AbsolutePath;
            if (Urn == UnitURN.ZenreRaEn)
            {
                return route == "GET /api/v1/system/context" ? new Zenrera.Types.Context { StatisticsMark = 1 } : null;
            }

            if (Urn == UnitURN.SV2Dec)
            {
                return route != "GET /api/decoder/context" ? null : new SV2.Types.Decoder.Context { MarkMap = new SV2.Types.Decoder.ContextDetails.MarkMap { { SV2.Types.Decoder.ContextDetails.MarkMap.GeneralBootKey, 1 } } };
            }

            return route != "GET /api/context" ? null : new SV2.WebServiceModel.ContextResponse { Context = new SV2.Types.Context { General = new SV2.Types.General { BootMark = 1 } }, Result = new SV2.Types.Result(SV2.Types.ResultValue.Success) };
        }

        /// <summary>The routes of a Garvevik v1 unit (protobuf), as the [Route]s of the DTOs GarvevikController sends name them.</summary>
        private object AnswerGarvevik(HttpListenerRequest request)
        {
            var path = request.Url.AbsolutePath;
            switch (request.HttpMethod + " " + path)
            {
                case "GET /api/context":
                    return new ContextRequestResponse { ContextData = Context, Result = Success(ResultSource.Uninitialized) };
                case "GET /x-protobuf/reply/GetUserRoleRequest":
                    return new GetUserRoleRequestResponse { Role = request.QueryString["Username"] == UserName ? UserRole.Administrator : default(UserRole) };
                case "PUT /api/context/settings":
                    var settings = Read<SetSettingsRequest>(request).UnitSettings;
                    if (settings == null)
                    {
                        return new SetSettingsRequestResponse { Results = new ResultCollection(new Result(ResultValue.Error, ResultSource.Uninitialized, "No settings sent")) };
                    }

                    Context.Settings = settings;
                    Context.General.SettingsMark++;
                    return new SetSettingsRequestResponse { Results = Successes(), ContextData = Context };
                case "GET /api/context/info/default_settings":
                    return new GetDeviceSettingsRequestResponse { Settings = DefaultSettings, Result = Success(ResultSource.Uninitialized) };
                case "POST /api/command/reboot":
                    RebootCount++;
                    Context.General.BootMark++;
                    return Success(ResultSource.Reboot);
                case "PATCH /api/users/" + UserName:
                    Password = Read<SetUserAccessCodeRequest>(request).AccessCode;
                    Context.General.UserAccountMark++;
                    return Success(ResultSource.Uninitialized);
                case "POST /api/upload/begin":
                    UploadSessionKey = Guid.NewGuid().ToString("N");
                    return new BeginFileUploadResponse { SessionKey = UploadSessionKey, UploadFolder = "/upload/" + UploadSessionKey, Results = Successes() };
                case "DELETE /api/upload/files":
                    Context.General.SettingsMark++;
                    return new DeleteFilesResponse { Results = Successes(), ContextData = Context };
                case "PUT /api/time":
                    Context.General.Time = Read<TimeRequest>(request).Time;
                    Context.General.GeneralMark++;
                    return Success(ResultSource.Uninitialized);
            }

            const string endUpload = "/api/upload/end/";
            if (request.HttpMethod == "POST" && path.StartsWith(endUpload))
            {
                if (UploadSessionKey == null || Uri.UnescapeDataString(path.Substring(endUpload.Length)) != UploadSessionKey)
                {
                    return new EndFileUploadResponse { Results = new ResultCollection(new Result(ResultValue.Error, ResultSource.Uninitialized, "Unknown upload session")) };
                }

                UploadSessionKey = null;
                Context.General.SettingsMark++;
                return new EndFileUploadResponse { Results = Successes(), ContextData = Context };
            }

            return null;
        }

        private static T Read<T>(HttpListenerRequest request) => ProtoBuf.Serializer.Deserialize<T>(request.InputStream);

        private static Result Success(ResultSource source) => new Result(ResultValue.Success, source);

        private static ResultCollection Successes() => new ResultCollection(Success(ResultSource.Uninitialized));
    }
}
