// Stand-in for the service clients of ServiceStack.Client (JsonServiceClient, JsonHttpClient) and of
// ServiceStack's protobuf client (ProtoBufServiceClient), which no served package holds. Written from
// their callers (the REST clients under SV2Client/Internal): real HTTP on .NET's HttpClient, JSON through
// ServiceStack.Text, protobuf through protobuf-net, HTTP Basic auth and bearer token; a non-2xx answer
// throws WebServiceException with its status code, a unit that cannot be reached a WebException.
namespace ServiceStack
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Net.Security;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using ServiceStack.Text;

    /// <summary>What a RequestFilter may set before the requests of a client are sent.</summary>
    public class HttpRequestSettings
    {
        public RemoteCertificateValidationCallback ServerCertificateValidationCallback { get; set; }

        public bool KeepAlive { get; set; } = true;

        public IWebProxy Proxy { get; set; }
    }

    public abstract class ServiceClientBase : IDisposable
    {
        private readonly string format;
        private HttpClient httpClient;
        private bool keepAlive = true;
        private CancellationTokenSource cancelSource = new CancellationTokenSource();

        protected ServiceClientBase(string baseUri, string format)
        {
            BaseUri = baseUri.TrimEnd('/');
            this.format = format;
        }

        public string BaseUri { get; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool AlwaysSendBasicAuthHeader { get; set; }

        public string BearerToken { get; set; }

        public ICredentials Credentials { get; set; }

        public IWebProxy Proxy { get; set; }

        public TimeSpan? Timeout { get; set; }

        /// <summary>
        /// In ServiceStack's JsonServiceClient, RequestFilter receives each HttpWebRequest before
        /// it is sent. This stub calls the filter only once, with a settings object, when the
        /// HttpClient is first built, and never calls it when HttpMessageHandler is set.
        /// </summary>
        public Action<HttpRequestSettings> RequestFilter { get; set; }

        public HttpMessageHandler HttpMessageHandler { get; set; }

        protected abstract string ContentType { get; }

        protected abstract byte[] Serialize(object requestDto);

        protected abstract T Deserialize<T>(byte[] body);

        /// <summary>
        /// The protobuf client keeps this null default, so its WebServiceException carries no
        /// ResponseStatus. ServiceStack's clients read the error DTO from the response body.
        /// </summary>
        protected virtual ResponseStatus ReadResponseStatus(byte[] body) => null;

        public TResponse Get<TResponse>(IReturn<TResponse> requestDto) => GetAsync(requestDto).GetAwaiter().GetResult();

        public TResponse Put<TResponse>(IReturn<TResponse> requestDto) => PutAsync(requestDto).GetAwaiter().GetResult();

        public TResponse Post<TResponse>(IReturn<TResponse> requestDto) => PostAsync(requestDto).GetAwaiter().GetResult();

        public TResponse Delete<TResponse>(IReturn<TResponse> requestDto) => DeleteAsync(requestDto).GetAwaiter().GetResult();

        public TResponse Patch<TResponse>(IReturn<TResponse> requestDto) => PatchAsync(requestDto).GetAwaiter().GetResult();

        public Task<TResponse> GetAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken token = default) => SendAsync(HttpMethods.Get, requestDto, token);

        public Task<TResponse> PutAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken token = default) => SendAsync(HttpMethods.Put, requestDto, token);

        public Task<TResponse> PostAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken token = default) => SendAsync(HttpMethods.Post, requestDto, token);

        public Task<TResponse> DeleteAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken token = default) => SendAsync(HttpMethods.Delete, requestDto, token);

        public Task<TResponse> PatchAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken token = default) => SendAsync(HttpMethods.Patch, requestDto, token);

        /// <summary>Posts a file as multipart/form-data, with the properties of the request as form fields.</summary>
        public TResponse PostFileWithRequest<TResponse>(string relativeOrAbsoluteUrl, FileInfo fileToUpload, object request, string fieldName = "upload")
        {
            var bytes = File.ReadAllBytes(fileToUpload.FullName);
            return SendAsync<TResponse>(HttpMethods.Post, relativeOrAbsoluteUrl, () =>
            {
                var content = new MultipartFormDataContent();
                foreach (var property in request.GetType().GetProperties())
                {
                    var value = property.GetValue(request);
                    if (value != null)
                    {
                        content.Add(new StringContent(value as string ?? TypeSerializer.SerializeToString(value, value.GetType())), property.Name);
                    }
                }

                var file = new ByteArrayContent(bytes);
                file.Headers.ContentType = MediaTypeHeaderValue.Parse(MimeTypes.GetMimeType(fileToUpload.Name));
                content.Add(file, fieldName, fileToUpload.Name);
                return content;
            }, default).GetAwaiter().GetResult();
        }

        public void CancelAsync()
        {
            Interlocked.Exchange(ref cancelSource, new CancellationTokenSource()).Cancel();
        }

        public void Dispose()
        {
            httpClient?.Dispose();
            httpClient = null;
        }

        private Task<TResponse> SendAsync<TResponse>(string method, IReturn<TResponse> requestDto, CancellationToken token)
        {
            var body = method == HttpMethods.Get || method == HttpMethods.Delete ? null : Serialize(requestDto);
            return SendAsync<TResponse>(method, requestDto.ToUrl(method, format), body == null ? null : () => new ByteArrayContent(body), token);
        }

        private async Task<TResponse> SendAsync<TResponse>(string method, string url, Func<HttpContent> content, CancellationToken token)
        {
            var client = GetHttpClient();
            using (var cancel = CancellationTokenSource.CreateLinkedTokenSource(token, cancelSource.Token))
            {
                // A timeout here cancels the linked token and surfaces as an
                // OperationCanceledException, where ServiceStack's JsonServiceClient throws a
                // WebException with status Timeout.
                if (Timeout.HasValue)
                {
                    cancel.CancelAfter(Timeout.Value);
                }

                var basicAuth = AlwaysSendBasicAuthHeader;
                while (true)
                {
                    HttpResponseMessage response;
                    using (var request = new HttpRequestMessage(new HttpMethod(method), url.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? url : BaseUri + url))
                    {
                        request.Content = content?.Invoke();
                        if (request.Content != null && request.Content.Headers.ContentType == null)
                        {
                            request.Content.Headers.ContentType = new MediaTypeHeaderValue(ContentType);
                        }

                        request.Headers.Accept.ParseAdd(ContentType);
                        request.Headers.ConnectionClose = !keepAlive;
                        if (!string.IsNullOrEmpty(BearerToken))
                        {
                            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", BearerToken);
                        }
                        else if (basicAuth && !string.IsNullOrEmpty(UserName))
                        {
                            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(UserName + ":" + Password)));
                        }

                        try
                        {
                            response = await client.SendAsync(request, cancel.Token).ConfigureAwait(false);
                        }
                        catch (HttpRequestException e)
                        {
                            throw new WebException(e.Message, e, WebExceptionStatus.ConnectFailure, null);
                        }
                    }

                    using (response)
                    {
                        var body = await response.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
                        if (response.StatusCode == HttpStatusCode.Unauthorized && !basicAuth && !string.IsNullOrEmpty(UserName))
                        {
                            basicAuth = true;
                            continue;
                        }

                        if (!response.IsSuccessStatusCode)
                        {
                            throw new WebServiceException((int)response.StatusCode, response.ReasonPhrase, ReadResponseStatus(body));
                        }

                        return Deserialize<TResponse>(body);
                    }
                }
            }
        }

        private HttpClient GetHttpClient()
        {
            if (httpClient == null)
            {
                var handler = HttpMessageHandler;
                if (handler == null)
                {
                    var settings = new HttpRequestSettings { Proxy = Proxy };
                    RequestFilter?.Invoke(settings);
                    keepAlive = settings.KeepAlive;
                    var clientHandler = new HttpClientHandler { Proxy = settings.Proxy, UseProxy = settings.Proxy != null, Credentials = Credentials };
                    if (settings.ServerCertificateValidationCallback != null)
                    {
                        clientHandler.ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => settings.ServerCertificateValidationCallback(message, certificate, chain, errors);
                    }

                    handler = clientHandler;
                }

                httpClient = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
            }

            return httpClient;
        }
    }

    public abstract class JsonClientBase : ServiceClientBase
    {
        protected JsonClientBase(string baseUri) : base(baseUri, "json") { }

        protected override string ContentType => MimeTypes.Json;

        protected override byte[] Serialize(object requestDto) => Encoding.UTF8.GetBytes(JsonSerializer.SerializeToString(requestDto, requestDto.GetType()));

        protected override T Deserialize<T>(byte[] body) => JsonSerializer.DeserializeFromString<T>(Encoding.UTF8.GetString(body));

        protected override ResponseStatus ReadResponseStatus(byte[] body)
        {
            try
            {
                return JsonSerializer.DeserializeFromString<ErrorResponse>(Encoding.UTF8.GetString(body))?.ResponseStatus;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private class ErrorResponse
        {
            public ResponseStatus ResponseStatus { get; set; }
        }
    }

    public class JsonServiceClient : JsonClientBase
    {
        public JsonServiceClient(string baseUri) : base(baseUri) { }
    }

    public class JsonHttpClient : JsonClientBase
    {
        public JsonHttpClient(string baseUri) : base(baseUri) { }
    }

    public class ProtoBufServiceClient : ServiceClientBase
    {
        public ProtoBufServiceClient(string baseUri) : base(baseUri, "x-protobuf") { }

        protected override string ContentType => "application/x-protobuf";

        protected override byte[] Serialize(object requestDto)
        {
            using (var stream = new MemoryStream())
            {
                ProtoBuf.Meta.RuntimeTypeModel.Default.Serialize(stream, requestDto);
                return stream.ToArray();
            }
        }

        protected override T Deserialize<T>(byte[] body) => ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(body));
    }
}
