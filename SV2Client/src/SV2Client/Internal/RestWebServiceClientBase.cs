/*
 * Supplies the shared plumbing of a unit's REST clients: the base address cut from the unit URI,
 * credentials, the five verb methods, certificate checks and failure logging. Each verb forwards
 * to the abstract SendAsync with its HttpMethods name, so derived classes implement sending once.
 * They use HandleWebServiceException to log a failure and decide on rethrowing, and
 * AwaitAndCatchException for calls they stop waiting for.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using ServiceStack;
using SV2Client.Shared;

namespace SV2Client.Internal {
    /// <summary>
    /// Common part of the REST clients of a unit: the unit's address and credentials, the verbs, and the handling of
    /// failed calls. The derived classes send the requests in their format.
    /// </summary>
    internal abstract class RestWebServiceClientBase : IRestWebServiceClient {
        #region Constants and Fields

        /// <summary>
        /// One validator is shared by every client instance and every subclass.
        /// </summary>
        private static readonly CertificateValidation CertificateValidation = new CertificateValidation();

        #endregion

        #region Constructors

        protected RestWebServiceClientBase(Uri uri, IWebProxy proxy) {
            UriString = uri?.GetLeftPart(UriPartial.Authority);
            Proxy = proxy;
        }

        #endregion

        #region Properties

        public string UriString { get; private set; }

        public string UserName { get; set; }

        public string Token { get; set; }

        public virtual string Password { get; set; }

        public virtual IWebProxy Proxy { get; set; }

        protected abstract ILogger Logger { get; }

        #endregion

        #region Interface Implementations

        public Task<TResponse> GetAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken cancellationToken) {
            // No timeout is passed, so SendAsync receives its null default.
            return SendAsync(HttpMethods.Get, requestDto, cancellationToken);
        }

        public Task<TResponse> PutAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken cancellationToken) {
            return SendAsync(HttpMethods.Put, requestDto, cancellationToken);
        }

        public Task<TResponse> PostAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken cancellationToken) {
            return SendAsync(HttpMethods.Post, requestDto, cancellationToken);
        }

        public Task<TResponse> PatchAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken cancellationToken) {
            return SendAsync(HttpMethods.Patch, requestDto, cancellationToken);
        }

        public Task<TResponse> DeleteAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken cancellationToken) {
            return SendAsync(HttpMethods.Delete, requestDto, cancellationToken);
        }

        #endregion

        #region Methods

        protected abstract TResponse Send<TResponse>(string method, IReturn<TResponse> requestDto, TimeSpan? timeout);

        protected abstract Task<TResponse> SendAsync<TResponse>(string method, IReturn<TResponse> requestDto, CancellationToken cancellationToken, TimeSpan? timeout = null);

        protected virtual Task<TResponse> UploadFile<TResponse>(object requestDto, CancellationToken cancellationToken, TimeSpan? timeout) {
            // Derived clients that do not override this reject file uploads.
            throw new NotSupportedException(GetType().Name + " does not upload files");
        }

        /// <summary>
        /// Logs a failed call; returns true when the exception is to be rethrown to the caller (all but a cancellation).
        /// </summary>
        protected bool HandleWebServiceException(string method, Exception exception) {
            var webServiceException = exception as WebServiceException;
            if(webServiceException != null) {
                // A service error logs its HTTP status. Any other exception logs its message, and
                // a null exception logs an empty message.
                Logger.Debug($"{method} to {UriString} failed: HTTP {webServiceException.StatusCode} {webServiceException.StatusDescription}");
            } else {
                Logger.Debug($"{method} to {UriString} failed: {exception?.Message}");
            }

            // OperationCanceledException, including its subclass TaskCanceledException, returns
            // false so a cancellation is not rethrown. Every other exception, and null, returns
            // true.
            return !(exception is OperationCanceledException);
        }

        protected bool ValidateRemoteCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {
            // Matches the RemoteCertificateValidationCallback signature, so it can serve as a
            // request's certificate callback.
            return CertificateValidation.ValidateRemoteCertificate(sender, certificate, chain, sslPolicyErrors);
        }

        /// <summary>
        /// Observes a call that was given up, so that its failure is logged rather than left unobserved.
        /// </summary>
        protected void AwaitAndCatchException(string method, Task task) {
            // The continuation runs only when the task faults, and it logs the first inner
            // exception of the AggregateException. Reading Exception marks it observed, so it is
            // not raised as unobserved. The rethrow decision is discarded, and a null task does
            // nothing.
            task?.ContinueWith(t => HandleWebServiceException(method, t.Exception?.InnerException), TaskContinuationOptions.OnlyOnFaulted);
        }

        #endregion
    }
}
