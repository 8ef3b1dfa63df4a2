using ServiceStack;

namespace SV2.WebServiceModel.LocalStorage
{
    /// <summary>
    /// A successful delete may leave ResponseStatus unset, so its absence is not itself an error.
    /// </summary>
    [Api(Description = "Response to the DeleteLocalStorage request.")]
    public class DeleteLocalStorageResponse
    {
        /// <summary>
        /// Gets or sets the response status. In general, it is only returned in case of
        /// error.
        /// </summary>
        /// <value>The response status.</value>
        [ApiMember(Name="responseStatus", Description = "Response status of the request", IsRequired = true)]
        public ResponseStatus ResponseStatus { get; set; }
    }
}
