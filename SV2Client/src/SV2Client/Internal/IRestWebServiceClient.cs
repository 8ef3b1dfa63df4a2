/*
 * Describes the calls made to one unit: credentials plus one method per HTTP verb. Each method
 * takes a request DTO whose IReturn<TResponse> fixes the response type, and each can be cancelled
 * by its token.
 */
using System.Threading;
using System.Threading.Tasks;
using ServiceStack;

namespace SV2Client.Internal {
    /// <summary>
    /// REST client of one unit (resolved from the container by "urn" and "uri").
    /// </summary>
    internal interface IRestWebServiceClient {
        string UserName { get; set; }

        string Password { get; set; }

        Task<TResponse> GetAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken cancellationToken);

        Task<TResponse> PutAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken cancellationToken);

        Task<TResponse> PostAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken cancellationToken);

        Task<TResponse> PatchAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken cancellationToken);

        Task<TResponse> DeleteAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken cancellationToken);
    }
}
