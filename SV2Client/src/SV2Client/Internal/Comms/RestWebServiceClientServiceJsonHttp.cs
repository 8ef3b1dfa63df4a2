/*
 * Sends REST calls through ServiceStack JsonHttpClient instances, sharing one client per user name
 * and URI pair across all instances of this class through a static dictionary guarded by a lock.
 * Each send takes a slot from the client's semaphore, dispatches on the HTTP method and releases
 * the slot in its finally block. When the password or proxy changes, the cached client is marked
 * for disposal and dropped from the dictionary. The client is disposed by whichever path sees its
 * semaphore back at full count: the setter, DisposeClients, or the send releasing the last slot.
 * Clients for a blank user name are never cached and are disposed after each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ServiceStack;

namespace SV2Client.Internal
{
    internal class RestWebServiceClientServiceJsonHttp : RestWebServiceClientBase
    {
        private static readonly ILogger Log = LoggerManager.GetLogger(typeof(RestWebServiceClientServiceJsonHttp));

        /// <summary>
        /// Completes the given TaskCompletionSource&lt;bool&gt; with true; TrySetResult does not
        /// throw when the task is already complete, so both the token registration and the finally
        /// block can call it.
        /// </summary>
        private static readonly Action<object> CancellationAction = obj => (obj as TaskCompletionSource<bool>).TrySetResult(true);

        /// <summary>
        /// Initial count of each client's semaphore; a current count equal to this value means no
        /// request holds the client, which every disposal check relies on.
        /// </summary>
        private const int MaxConcurrentRequests = 200;

        private class Client : IDisposable
        {
            /// <summary>
            /// Holds 0 until RequestDispose first runs, then 1; an int so Interlocked.Exchange can
            /// flip it atomically.
            /// </summary>
            private int disposeRequested;

            public SemaphoreSlim SemaphoreSlim { get; set; } = new SemaphoreSlim(MaxConcurrentRequests);

            public Client(JsonHttpClient jsonClient)
            {
                JsonClient = jsonClient;
            }

            public JsonHttpClient JsonClient { get; private set; }

            public bool DisposeRequested => disposeRequested == 1;

            /// <summary>
            /// Returns true only for the first caller, so only one path goes on to the idle check
            /// and disposal.
            /// </summary>
            public bool RequestDispose()
            {
                return Interlocked.Exchange(ref disposeRequested, 1) == 0;
            }

            /// <summary>
            /// Sets both members to null after disposing them, so a repeated call disposes nothing
            /// twice.
            /// </summary>
            public void Dispose()
            {
                JsonClient?.Dispose();
                JsonClient = null;
                SemaphoreSlim?.Dispose();
                SemaphoreSlim = null;
            }
        }

        public RestWebServiceClientServiceJsonHttp(Uri uri, IWebProxy proxy) : base(uri, proxy)
        {
        }

        public override string Password
        {
            get => base.Password;
            set
            {
                // The disposal check runs only on a real change, since an unchanged password
                // leaves the cached client valid.
                if (value != base.Password)
                {
                    base.Password = value;
                    // Drops the cached client if its stored password no longer matches, so the
                    // next request builds a client with the new credentials.
                    DisposeClientIfNeeded();
                }
            }
        }

        public override IWebProxy Proxy
        {
            get => base.Proxy;
            set
            {
                if (value != base.Proxy)
                {
                    base.Proxy = value;
                    DisposeClientIfNeeded();
                }
            }
        }

        protected override ILogger Logger => Log;

        private static object syncLock = new object();
        /// <summary>
        /// Keyed by (UserName, UriString); every read and write takes syncLock because sends run
        /// concurrently.
        /// </summary>
        private static Dictionary<Tuple<string, string>, Client> Clients { get; set; } = new Dictionary<Tuple<string, string>, Client>();

        public static void DisposeClients()
        {
            List<Client> clients = null;
            // The cache is emptied under the lock, but disposal happens outside it so that slow
            // disposals do not block GetClient.
            lock (syncLock)
            {
                clients = Clients?.Values.ToList();
                Clients?.Clear();
            }

            if (clients != null)
            {
                Parallel.ForEach(clients, client =>
                {
                    // Busy clients are only marked; the send that releases their last slot
                    // disposes them.
                    if (client.RequestDispose() && client.SemaphoreSlim.CurrentCount == MaxConcurrentRequests)
                    {
                        client.Dispose();
                    }
                });
            }
        }

        protected override TResponse Send<TResponse>(string method, IReturn<TResponse> requestDto, TimeSpan? timeout)
        {
            // For a non-blank user name this may be a client shared with other concurrent callers.
            var client = GetClient();

            try
            {
                // Blocks once MaxConcurrentRequests calls are already using this client.
                client.SemaphoreSlim?.Wait();

                // A client marked for disposal after it was fetched gets no request; the default
                // is returned and the finally block may dispose it.
                if (client.DisposeRequested)
                {
                    return default(TResponse);
                }

                TResponse result = default(TResponse);

                switch (method)
                {
                    case HttpMethods.Get:
                        result = client.JsonClient.Get<TResponse>(requestDto);
                        break;
                    case HttpMethods.Put:
                        result = client.JsonClient.Put<TResponse>(requestDto);
                        break;
                    case HttpMethods.Post:
                        result = client.JsonClient.Post<TResponse>(requestDto);
                        break;
                    case HttpMethods.Delete:
                        result = client.JsonClient.Delete<TResponse>(requestDto);
                        break;
                    case HttpMethods.Patch:
                        throw new NotImplementedException("JsonHttpClient does not implement Patch");
                }

                return result;
            }
            catch (Exception e)
            {
                // A true result rethrows; false swallows the error and the method returns the
                // default after the finally block.
                if (HandleWebServiceException(method, e))
                {
                    throw;
                }
            }
            finally
            {
                // Release returns the count before releasing, so MaxConcurrentRequests - 1 means
                // this call was the last holder: with one request in flight, 199 comes back and
                // the count returns to 200.
                var previousCount = client.SemaphoreSlim?.Release();

                //with shared Client strategy do not dispose the Client, it is done in DisposeClientIfNeeded
                //but do dispose if no user is specified since in that case the client is not shared/cached
                if (string.IsNullOrWhiteSpace(UserName) || (client.DisposeRequested && previousCount == MaxConcurrentRequests - 1))
                {
                    client.Dispose();
                }
            }

            return default(TResponse);
        }

        protected override async Task<TResponse> SendAsync<TResponse>(
            string method,
            IReturn<TResponse> requestDto,
            CancellationToken cancellationToken,
            TimeSpan? timeout)
        {
            // Completed either by the token's registration or by the finally block, whichever
            // comes first.
            var cancellationTaskCompletionSource = new TaskCompletionSource<bool>();

            var client = GetClient();
            try
            {
                // Read once into a local so the null check and WaitAsync see the same reference
                // even if the client is disposed meanwhile.
                var semaphore = client.SemaphoreSlim;
                if (semaphore != null)
                {
                    await semaphore.WaitAsync().ConfigureAwait(false);
                }

                if (client.DisposeRequested)
                {
                    return default(TResponse);
                }

                // Disposing the registration at the end of the block stops the token from
                // completing the source after the request is over.
                using (var registration = cancellationToken.Register(CancellationAction, cancellationTaskCompletionSource, false))
                {
                    try
                    {
                        Task<TResponse> task = null;

                        switch (method)
                        {
                            case HttpMethods.Get:
                                task = client.JsonClient.GetAsync<TResponse>(requestDto);
                                break;
                            case HttpMethods.Put:
                                task = client.JsonClient.PutAsync<TResponse>(requestDto);
                                break;
                            case HttpMethods.Post:
                                task = client.JsonClient.PostAsync<TResponse>(requestDto);
                                break;
                            case HttpMethods.Delete:
                                task = client.JsonClient.DeleteAsync<TResponse>(requestDto);
                                break;
                            case HttpMethods.Patch:
                                throw new NotImplementedException("JsonHttpClient does not implement PatchAsync");
                        }

                        // If the request finishes first, awaiting it returns its result or throws
                        // its exception; otherwise cancellation won the race.
                        if (await Task.WhenAny(task, cancellationTaskCompletionSource.Task).ConfigureAwait(false) == task)
                        {
                            return await task.ConfigureAwait(false);
                        }
                        else
                        {
                            // Only uncached anonymous clients are cancelled, since a shared client
                            // may be carrying other callers' requests.
                            if (string.IsNullOrWhiteSpace(UserName))
                            {
                                client.JsonClient.CancelAsync();
                            }
                            // The abandoned request task is handed to AwaitAndCatchException
                            // without being awaited here.
                            AwaitAndCatchException(method, task);
                            return default(TResponse);
                        }
                    }
                    catch (AggregateException e)
                    {
                        // Unwraps the inner exception so HandleWebServiceException sees the
                        // web-service error, not the wrapper.
                        if (HandleWebServiceException(method, e.InnerException))
                        {
                            throw e.InnerException;
                        }
                    }
                    catch (Exception e)
                    {
                        if (HandleWebServiceException(method, e))
                        {
                            throw;
                        }
                    }
                }
            }
            finally
            {
                // Same last-holder test as in Send: a previous count of MaxConcurrentRequests - 1
                // means no request is left on a marked client.
                var previousCount = client.SemaphoreSlim?.Release();

                //with shared Client strategy do not dispose the Client, it is done in DisposeClientIfNeeded
                //but do dispose if no user is specified since in that case the client is not shared/cached
                if (string.IsNullOrWhiteSpace(UserName) || (client.DisposeRequested && previousCount == MaxConcurrentRequests - 1))
                {
                    client.Dispose();
                }

                // Runs after the registration has been disposed, completing the source on every
                // exit path.
                CancellationAction(cancellationTaskCompletionSource);
            }

            return default(TResponse);
        }

        //only applies to authenticated users
        private bool DisposeClientIfNeeded()
        {
            // Applies only when a client is cached for this user and URI; if its password or proxy
            // differs from this instance's, the client is marked, disposed at once if idle, and
            // removed so the next GetClient builds a fresh one. Returns whether an entry was
            // removed.
            var key = Tuple.Create(UserName, UriString);
            Client localClient = null;
            lock (syncLock)
            {
                Clients?.TryGetValue(key, out localClient);
            }

            if (localClient != null &&
                (
                 localClient.JsonClient.Password != Password ||
                 ((HttpClientHandler)localClient.JsonClient.HttpMessageHandler).Proxy != Proxy
                ))
            {
                if (localClient.RequestDispose())
                {
                    // A null semaphore yields 0 here, which never equals the full count, so an
                    // already disposed client is not disposed again.
                    if ((localClient.SemaphoreSlim?.CurrentCount ?? 0) == MaxConcurrentRequests)
                    {
                        localClient.Dispose();
                    }
                }

                lock (syncLock)
                {
                    return Clients.Remove(key);
                }
            }

            return false;
        }

        private Client GetClient()
        {
            // Stays null for a blank user name, which makes the cache steps below skip.
            Client localClient = null;
            Tuple<string, string> key = null;
            if (!string.IsNullOrWhiteSpace(UserName))
            {
                key = Tuple.Create(UserName, UriString);
                lock (syncLock)
                {
                    Clients?.TryGetValue(key, out localClient);
                }

                if (localClient != null)
                {
                    return localClient;
                }
            }

            // Each new client gets its own HttpClientHandler so the proxy can be set on it and
            // later compared in DisposeClientIfNeeded.
            var client = new JsonHttpClient(UriString)
            {
                HttpMessageHandler = new HttpClientHandler()
            };
            ((HttpClientHandler)client.HttpMessageHandler).Proxy = Proxy;
            client.UserName = UserName;
            client.Password = Password;
            localClient = new Client(client);

            // no use really caching anonymous clients as there isn't any
            if (!string.IsNullOrWhiteSpace(UserName))
            {
                lock (syncLock)
                {
                    // Another thread may have cached a client for the same key between the lookup
                    // and here; the new one is disposed and the existing one returned, keeping one
                    // client per key.
                    if (Clients.TryGetValue(key, out var existingClient))
                    {
                        localClient.Dispose();
                        return existingClient;
                    }

                    Clients.Add(key, localClient);
                }
            }

            return localClient;
        }

        protected override Task<TResponse> UploadFile<TResponse>(object requestDto, CancellationToken cancellationToken, TimeSpan? timeout)
        {
            throw new NotImplementedException();
        }
    }
}
