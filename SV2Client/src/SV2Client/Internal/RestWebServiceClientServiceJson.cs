/*
 * Sends ServiceStack JSON requests and file uploads for the base REST client, reusing one cached
 * JsonServiceClient per user name and URI. GetClient looks up or creates a Client wrapper in the
 * shared static dictionary under syncLock. Send, SendAsync and UploadFile then copy the bearer
 * token onto it (the async paths also copy user name and password), take a slot in its semaphore,
 * dispatch by HTTP method and hand failures to HandleWebServiceException. Disposal has two phases:
 * RequestDispose flags a client, and whichever caller sees its semaphore back at
 * MaxConcurrentRequests disposes it, so a client is not torn down under requests still in flight.
 * Requests without a user name get a throwaway client that is disposed after each call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using DorneRa.Utilities.Internal.Shared;
using ServiceStack;
using SV2.WebServiceModel;
using SV2Client.Misc;

namespace SV2Client.Internal {
    internal class RestWebServiceClientServiceJson : RestWebServiceClientBase {
        #region Constants and Fields

        private static readonly ILogger Log = LoggerManager.GetLogger(typeof(RestWebServiceClientServiceJson));

        /// <summary>
        /// Completes the TaskCompletionSource passed as state; being static and taking state,
        /// registering it allocates no closure. TrySetResult makes a second call, from the finally
        /// block, harmless.
        /// </summary>
        private static readonly Action<object> CancellationAction = obj => (obj as TaskCompletionSource<bool>).TrySetResult(true);

        /// <summary>
        /// Initial count of each Client's semaphore, so at most 200 requests run at once on one
        /// cached client; the disposal checks compare against it to tell that no request is in
        /// flight.
        /// </summary>
        private const int MaxConcurrentRequests = 200;

        /// <summary>
        /// Guards every read and write of Clients, which is static and shared by all instances.
        /// </summary>
        private static object syncLock = new object();

        #endregion

        #region Properties

        /// <summary>
        /// Cached clients keyed by (UserName, UriString); only requests with a non-blank user name
        /// store a client here.
        /// </summary>
        private static Dictionary<Tuple<string, string>, Client> Clients { get; set; } = new Dictionary<Tuple<string, string>, Client>();

        #endregion

        #region Constructors

        public RestWebServiceClientServiceJson(Uri uri, IWebProxy proxy) : base(uri, proxy) {
        }

        #endregion

        #region Properties

        /// <summary>
        /// A changed password retires the cached client for the current user and URI, so the next
        /// request builds one with the new credentials; setting the same value does nothing.
        /// </summary>
        public override string Password {
            set {
                if(value != base.Password) {
                    base.Password = value;
                    DisposeClientIfNeeded();
                }
            }
            get {
                return base.Password;
            }
        }

        /// <summary>
        /// As with Password, a changed proxy drops the cached client whose JsonServiceClient still
        /// carries the old proxy.
        /// </summary>
        public override IWebProxy Proxy {
            set {
                if(value != base.Proxy) {
                    base.Proxy = value;
                    DisposeClientIfNeeded();
                }
            }
            get {
                return base.Proxy;
            }
        }

        protected override ILogger Logger => Log;

        #endregion

        #region Interface Implementations

        /// <summary>
        /// Empties the cache and disposes each removed client: the snapshot and the clear happen
        /// under the lock, disposal outside it. A client busy with requests is only flagged, and
        /// its last request disposes it in its finally block. RequestDispose returning false means
        /// the flag was already set, so this path leaves disposal to the other one.
        /// </summary>
        public static void DisposeClients() {
            List<Client> clients = null;

            lock(syncLock) {
                clients = Clients?.Values.ToList();

                Clients?.Clear();
            }

            if(clients != null) {
                Parallel.ForEach(clients, client => {
                    if(client.RequestDispose() && client.SemaphoreSlim.CurrentCount == MaxConcurrentRequests) {
                        client.Dispose();
                    }
                });
            }
        }

        /// <summary>
        /// Synchronous request: waits on the client's semaphore, returns default without sending if
        /// the client was flagged for disposal meanwhile, then calls the JsonServiceClient verb
        /// matching method. An unknown method yields default. When HandleWebServiceException
        /// returns false the exception is swallowed and default is returned.
        /// </summary>
        protected override TResponse Send<TResponse>(string method, IReturn<TResponse> requestDto, TimeSpan? timeout) {
            var requestWatch = new Stopwatch();

            Log.Info($"[SENDREQUEST] Start {method} {requestDto.ToUrl(method)} to {UriString}.");

            requestWatch.Restart();

            var client = GetClient(timeout);

            requestWatch.Stop();

            Log.Info($"[SENDREQUEST] Got client for {method} {requestDto.ToUrl(method)} to {UriString} after {requestWatch.ElapsedMilliseconds:N3}ms.");

            requestWatch.Restart();

            // Only the bearer token is copied here; user name and password come from CreateClient
            // or from an async call on the same cached client.
            if(!Token.IsNullOrEmpty() && client.JsonClient != null) {
                client.JsonClient.BearerToken = Token;
            }

            try {
                client.SemaphoreSlim?.Wait();

                requestWatch.Stop();

                Log.Info($"[SENDREQUEST] Semaphore waited for {method} {requestDto.ToUrl(method)} to {UriString} after {requestWatch.ElapsedMilliseconds:N3}ms.");

                requestWatch.Restart();

                // A flag set while this call waited means the client is being retired; returning
                // early stops new work on it so the in-flight count can drain and the last finally
                // can dispose it.
                if(client.DisposeRequested) {
                    return default(TResponse);
                }

                switch(method) {
                    case HttpMethods.Get:
                        return client.JsonClient.Get(requestDto);
                    case HttpMethods.Put:
                        return client.JsonClient.Put(requestDto);
                    case HttpMethods.Post:
                        return client.JsonClient.Post(requestDto);
                    case HttpMethods.Delete:
                        return client.JsonClient.Delete(requestDto);
                    case HttpMethods.Patch:
                        return client.JsonClient.Patch(requestDto);
                    default:
                        return default(TResponse);
                }
            } catch(Exception e) {
                if(HandleWebServiceException(method, e)) {
                    throw;
                }
            } finally {
                // Release returns the count before releasing, so MaxConcurrentRequests - 1 (199)
                // means this was the last request in flight and this call disposes a flagged
                // client. A client without a user name was never cached and is disposed every
                // time.
                var previousCount = client.SemaphoreSlim?.Release();

                if(string.IsNullOrWhiteSpace(UserName) || (client.DisposeRequested && previousCount == MaxConcurrentRequests - 1)) {
                    client.Dispose();
                }

                requestWatch.Stop();

                Log.Info($"[SENDREQUEST] Completed {method} {requestDto.ToUrl(method)} to {UriString} in {requestWatch.ElapsedMilliseconds:N3}ms.");
            }

            return default(TResponse);
        }

        /// <summary>
        /// Asynchronous form of Send that also copies password and user name to the client.
        /// Cancellation of the token surfaces as TaskCanceledException from the ServiceStack call
        /// and becomes a default result instead of an exception.
        /// </summary>
        protected override async Task<TResponse> SendAsync<TResponse>(string method, IReturn<TResponse> requestDto, CancellationToken cancellationToken, TimeSpan? timeout = null) {
            var requestWatch = new Stopwatch();

            Log.Info($"[SENDREQUEST] Start {method} {requestDto.ToUrl(method)} to {UriString}.");

            requestWatch.Restart();

            var cancellationTaskCompletionSource = new TaskCompletionSource<bool>();

            var client = GetClient(timeout);

            requestWatch.Stop();

            Log.Info($"[SENDREQUEST] Got client for {method} {requestDto.ToUrl(method)} to {UriString} after {requestWatch.ElapsedMilliseconds:N3}ms.");

            if(!Token.IsNullOrEmpty() && client.JsonClient != null) {
                client.JsonClient.BearerToken = Token;
            }

            if(!Password.IsNullOrEmpty() && client.JsonClient != null) {
                client.JsonClient.Password = Password;
            }

            if(!UserName.IsNullOrEmpty() && client.JsonClient != null) {
                client.JsonClient.UserName = UserName;
            }

            try {
                // Awaits a free slot among MaxConcurrentRequests without blocking the thread.
                await (client?.SemaphoreSlim?.WaitAsync());

                requestWatch.Stop();

                Log.Info($"[SENDREQUEST] Semaphore waited for {method} {requestDto.ToUrl(method)} to {UriString} after {requestWatch.ElapsedMilliseconds:N3}ms.");

                requestWatch.Restart();

                if(client.DisposeRequested) {
                    return default(TResponse);
                }

                // The registration completes cancellationTaskCompletionSource if the token fires
                // while the request runs; disposing it at the end of the block detaches the
                // callback.
                using(cancellationToken.Register(CancellationAction, cancellationTaskCompletionSource)) {
                    Task<TResponse> task = null;
                    switch(method) {
                        case HttpMethods.Get:
                            task = client.JsonClient.GetAsync(requestDto, cancellationToken);
                            break;
                        case HttpMethods.Put:
                            task = client.JsonClient.PutAsync(requestDto, cancellationToken);
                            break;
                        case HttpMethods.Post:
                            task = client.JsonClient.PostAsync(requestDto, cancellationToken);
                            break;
                        case HttpMethods.Delete:
                            task = client.JsonClient.DeleteAsync(requestDto, cancellationToken);
                            break;
                        case HttpMethods.Patch:
                            task = client.JsonClient.PatchAsync(requestDto, cancellationToken);
                            break;
                    }

                    try {
                        return await task.ConfigureAwait(false);
                    } catch(TaskCanceledException) {
                        return default(TResponse);
                    }
                }
            } catch(AggregateException e) {
                if(HandleWebServiceException(method, e.InnerException)) {
                    throw e.InnerException;
                }
            } catch(Exception e) {
                if(HandleWebServiceException(method, e)) {
                    throw;
                }
            } finally {
                var previousCount = client.SemaphoreSlim?.Release();

                if(string.IsNullOrWhiteSpace(UserName) || (client.DisposeRequested && previousCount == MaxConcurrentRequests - 1)) {
                    client.Dispose();
                }

                // Completes the source even when the token never fired; TrySetResult ignores a
                // second completion.
                CancellationAction(cancellationTaskCompletionSource);

                requestWatch.Stop();

                Log.Info($"[SENDREQUEST] Completed {method} {requestDto.ToUrl(method)} to {UriString} in {requestWatch.ElapsedMilliseconds:N3}ms.");
            }

            return default(TResponse);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Finds the cached client for the current user and URI. If its JsonServiceClient's
        /// password or proxy no longer match this instance, it flags the client, disposes it at
        /// once when no request holds its semaphore, and removes it from the cache. Returns true
        /// only when an entry was removed; a busy client is disposed later by its last request.
        /// </summary>
        private bool DisposeClientIfNeeded() {
            var key = Tuple.Create(UserName, UriString);

            Client client = null;

            lock(syncLock) {
                Clients?.TryGetValue(key, out client);
            }

            if((client != null) && ((client.JsonClient.Password != Password) || (client.JsonClient.Proxy != Proxy))) {
                if(client.RequestDispose() && (client.SemaphoreSlim?.CurrentCount ?? 0) == MaxConcurrentRequests) {
                    client.Dispose();
                }

                lock(syncLock) {
                    return Clients.Remove(key);
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a JsonServiceClient for UriString with this instance's credentials, proxy and
        /// timeout, wrapped in a Client with a fresh semaphore. AlwaysSendBasicAuthHeader sends the
        /// credentials with the first request instead of waiting for a challenge.
        /// </summary>
        private Client CreateClient(TimeSpan? timeout) {
            var jsonClient = new JsonServiceClient(UriString) {
                UserName = UserName,
                Password = Password,
                Proxy = Proxy,
                AlwaysSendBasicAuthHeader = true,
                Timeout = timeout
            };

            var client = new Client(jsonClient);

            // Runs for each outgoing HttpWebRequest: checks the server certificate with
            // ValidateRemoteCertificate, turns off keep-alive, and sends to IPv6 hosts without the
            // proxy. A UriString that fails to parse leaves the proxy as set.
            jsonClient.RequestFilter = c => {
                c.ServerCertificateValidationCallback += ValidateRemoteCertificate;

                c.KeepAlive = false;

                try {
                    var url = new Uri(UriString);
                    if (url.HostNameType == UriHostNameType.IPv6) {
                        c.Proxy = null;
                    }
                } catch {
                    // ignored
                }
            };

            return client;
        }

        /// <summary>
        /// Returns the cached client for (UserName, UriString), creating and storing it on first
        /// use under syncLock. A reused client gets this call's timeout, which then applies to
        /// every request sharing it. Without a user name a new uncached client is returned, and the
        /// caller disposes it after its request.
        /// </summary>
        private Client GetClient(TimeSpan? timeout) {
            var watch = new Stopwatch();

            Log.Info($"[SENDREQUEST] Start Get Rest client to {UriString}.");

            watch.Restart();

            Client client = null;
            Tuple<string, string> key = null;

            if(!string.IsNullOrWhiteSpace(UserName)) {
                key = Tuple.Create(UserName, UriString);

                lock(syncLock) {
                    watch.Stop();

                    Log.Info($"[SENDREQUEST] In lock to create or get existing Rest client for {UriString} in {watch.ElapsedMilliseconds:N3}ms.");

                    watch.Restart();

                    // TryGetValue through ?. yields bool?, so comparing with true treats a miss
                    // and a null result alike as not found.
                    if(Clients?.TryGetValue(key, out client) != true) {
                        client = CreateClient(timeout);
                        Clients.Add(key, client);
                    } else {
                        client.JsonClient.Timeout = timeout;
                    }
                }
            } else {
                client = CreateClient(timeout);
            }

            watch.Stop();

            Log.Info($"[SENDREQUEST] Completed Rest client to {UriString} in {watch.ElapsedMilliseconds:N3}ms.");

            return client;
        }

        /// <summary>
        /// Uploads the file named by SrcFileName to the fixed upload_file route, with the MIME type
        /// taken from the file name; the file and the DTO go in one request. It uses the same
        /// cached client, semaphore and disposal rules as SendAsync. requestDto must be an
        /// UploadFile.
        /// </summary>
        protected override async Task<TResponse> UploadFile<TResponse>(object requestDto, CancellationToken cancellationToken, TimeSpan? timeout) {
            Log.Info($"[SENDREQUEST] Start PostFileAsync to {UriString}.");

            var scopeTimer = new Stopwatch();

            scopeTimer.Start();

            var cancellationTaskCompletionSource = new TaskCompletionSource<bool>();

            var client = GetClient(timeout);

            scopeTimer.Stop();

            Log.Info($"[SENDREQUEST] Got client for PostFileAsync to {UriString} after {scopeTimer.ElapsedMilliseconds:N3}ms.");

            scopeTimer.Restart();

            if(!Token.IsNullOrEmpty() && client.JsonClient != null) {
                client.JsonClient.BearerToken = Token;
            }

            if(!Password.IsNullOrEmpty() && client.JsonClient != null) {
                client.JsonClient.Password = Password;
            }

            if(!UserName.IsNullOrEmpty() && client.JsonClient != null) {
                client.JsonClient.UserName = UserName;
            }

            try {
                if(client.SemaphoreSlim != null) {
                    await client.SemaphoreSlim.WaitAsync();
                }

                if(client.DisposeRequested) {
                    return default(TResponse);
                }

                using(cancellationToken.Register(() => cancellationTaskCompletionSource.TrySetResult(true))) {
                    var fileInfo = new FileInfo((requestDto as UploadFile).SrcFileName);

                    var result = client.JsonClient.PostFileWithRequest<TResponse>("/api/command/files/upload_file", fileInfo, requestDto, MimeTypes.GetMimeType(fileInfo.Name));

                    scopeTimer.Stop();

                    Log.Info($"[SENDREQUEST] Completed PostFileWithRequest to {UriString} in {scopeTimer.ElapsedMilliseconds:N3}ms.");

                    return result;
                }
            } catch(TaskCanceledException) {
                return default(TResponse);
            } catch(AggregateException e) when (HandleWebServiceException("PostFileWithRequest", e.InnerException)) {
                throw e.InnerException;
            } catch(Exception e) when (HandleWebServiceException("PostFileWithRequest", e)) {
                throw;
            } finally {
                // Same release and disposal rule as in Send.
                var previousCount = client.SemaphoreSlim?.Release();

                if(string.IsNullOrWhiteSpace(UserName) || (client.DisposeRequested && previousCount == MaxConcurrentRequests - 1)) {
                    client.Dispose();
                }
            }
        }

        #endregion

        #region Client Class

        /// <summary>
        /// Wraps a JsonServiceClient with a semaphore limiting its concurrent requests and a
        /// one-way disposal flag shared by the request paths and the disposing paths.
        /// </summary>
        private class Client :IDisposable {
            #region Properties

            public JsonServiceClient JsonClient { get; private set; }

            public SemaphoreSlim SemaphoreSlim { get; set; } = new SemaphoreSlim(MaxConcurrentRequests);

            #endregion

            #region Constructors

            public Client(JsonServiceClient jsonClient) {
                JsonClient = jsonClient;
            }

            #endregion

            #region Fields

            /// <summary>
            /// 0 until RequestDispose sets it to 1; an int so Interlocked can flip it atomically.
            /// </summary>
            private int disposeRequested;

            #endregion

            #region Properties

            public bool DisposeRequested => disposeRequested == 1;

            #endregion

            #region Methods

            /// <summary>
            /// Sets the flag and returns true only to the first caller, so among concurrent callers
            /// exactly one sees true.
            /// </summary>
            public bool RequestDispose() {
                return Interlocked.Exchange(ref disposeRequested, 1) == 0;
            }

            #endregion

            #region Interface Implementations

            #region IDisposable 

            /// <summary>
            /// Nulls both members after disposing them, so a repeated call finds null and does
            /// nothing more.
            /// </summary>
            public void Dispose() {
                JsonClient?.Dispose();
                JsonClient = null;

                SemaphoreSlim?.Dispose();
                SemaphoreSlim = null;
            }

            #endregion

            #endregion
        }

        #endregion
    }
}
