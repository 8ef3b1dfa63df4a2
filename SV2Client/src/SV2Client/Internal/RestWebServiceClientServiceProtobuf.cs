/*
 * Sends ServiceStack protobuf requests asynchronously, building a fresh ProtoBufServiceClient for
 * each call and disposing it afterwards, so no client state is shared between requests. The
 * caller's token is linked with an optional timeout, and cancellation or timeout yields default
 * instead of an exception. Failures go to HandleWebServiceException, which decides whether they
 * are rethrown or turned into default. The synchronous Send returns default without sending
 * anything.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using DorneRa.Utilities.Internal.Shared;
using ServiceStack;
using SV2Client.Misc;

namespace SV2Client.Internal {
    internal class RestWebServiceClientServiceProtobuf : RestWebServiceClientBase {
        #region Constants and Fields

        private static readonly ILogger Log = LoggerManager.GetLogger(typeof(RestWebServiceClientServiceProtobuf));

        private static readonly Action<object> CancellationAction = obj => (obj as TaskCompletionSource<bool>).TrySetResult(true);

        #endregion

        #region Constructors

        public RestWebServiceClientServiceProtobuf(Uri uri, IWebProxy proxy) : base(uri, proxy) {
        }

        #endregion

        #region Properties

        protected override ILogger Logger => Log;

        #endregion

        #region Methods

        protected override TResponse Send<TResponse>(string method, IReturn<TResponse> requestDto, TimeSpan? timeout) {
            return default(TResponse);
        }

        protected override async Task<TResponse> SendAsync<TResponse>(string method, IReturn<TResponse> requestDto, CancellationToken cancellationToken, TimeSpan? timeout = null) {
            // The linked source cancels when either the caller's token fires or the timeout
            // elapses; for example, a 30 s timeout cancels the request after 30 s even if the
            // caller's token never fires.
            using(var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(new[] {cancellationToken})) {
                if(timeout.HasValue) {
                    cancellationTokenSource.CancelAfter(timeout.Value);
                }
                try {
                    using(var client = new ProtoBufServiceClient(UriString)) {
                        IDisposable localCert = null;
                        IDisposable localChain = null;
                        IDisposable localRequestServicePointCertificate = null;

                        // On Mono the validation callback records the certificate, chain and
                        // service point certificate so the finally block can dispose them once the
                        // request ends; elsewhere ValidateRemoteCertificate is used directly.
                        if(RuntimeInfo.IsRunningOnMono()) {
                            client.RequestFilter = c => {
                                c.ServerCertificateValidationCallback = (sender, cert, chain, policyErrors) => {
                                    localRequestServicePointCertificate = (sender as HttpWebRequest)?.ServicePoint?.Certificate as IDisposable;
                                    localCert = cert as IDisposable;
                                    localChain = chain as IDisposable;

                                    return ValidateRemoteCertificate(sender, cert, chain, policyErrors);
                                };
                                c.KeepAlive = false;
                            };
                        } else {
                            client.RequestFilter = c => {
                                c.ServerCertificateValidationCallback = ValidateRemoteCertificate;
                                c.KeepAlive = false;
                            };
                        }

                        // Credentials are set per call from the instance's current UserName and
                        // Password, since each call has its own client.
                        client.Credentials = new NetworkCredential(UserName, Password);
                        client.Proxy = Proxy;

                        try {
                            Task<TResponse> task = null;
                            switch(method) {
                                case HttpMethods.Get:
                                    task = client.GetAsync(requestDto, cancellationTokenSource.Token);
                                    break;
                                case HttpMethods.Put:
                                    task = client.PutAsync(requestDto, cancellationTokenSource.Token);
                                    break;
                                case HttpMethods.Post:
                                    task = client.PostAsync(requestDto, cancellationTokenSource.Token);
                                    break;
                                case HttpMethods.Delete:
                                    task = client.DeleteAsync(requestDto, cancellationTokenSource.Token);
                                    break;
                                case HttpMethods.Patch:
                                    task = client.PatchAsync(requestDto, cancellationTokenSource.Token);
                                    break;
                            }

                            // A TaskCanceledException from the caller's token or from the timeout
                            // becomes default(TResponse).
                            try {
                                return await task.ConfigureAwait(false);
                            } catch(TaskCanceledException) {
                                return default(TResponse);
                            }
                        } catch(Exception e) {
                            if(HandleWebServiceException(method, e)) {
                                throw;
                            }
                        } finally {
                            localCert?.Dispose();
                            localChain?.Dispose();
                            localRequestServicePointCertificate?.Dispose();
                        }
                    }
                } finally {
                    cancellationTokenSource.Cancel();
                }
            }

            return default(TResponse);
        }

        #endregion
    }
}
