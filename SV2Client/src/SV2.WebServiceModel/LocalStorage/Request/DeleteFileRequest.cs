using ServiceStack;
using ServiceStack.DataAnnotations;
using System;

namespace SV2.WebServiceModel.LocalStorage
{
    /// <summary>
    /// Filename fills one path segment, so a name containing a slash will not match this route.
    /// </summary>
    [Route("/api/decoder/localStorage/{Filename}", "DELETE", Summary = "Delete a specific file in the local storage (failsafe).")]
    [Tag("Local file management")]
    public class DeleteFileRequest : IReturn<DeleteFileResponse>
    {
        /// <summary>
        /// The filename that the client wants to delete.
        /// </summary>
        /// <value>The local storage filename.</value>
        [ApiMember(Name="Filename", Description = "The filename that the client wants to delete.", IsRequired = true)]
        public String Filename { get; set; }
    }

    [Api(Description = "Response to the DeleteFile request.")]
    public class DeleteFileResponse
    {
        /// <summary>
        /// Gets or sets the response status. In general, it is only returned in case of
        /// error.
        /// </summary>
        /// <value>The response status.</value>
        [ApiMember(Name="responseStatus", Description = "Response status of the request", IsRequired = true)]
        public ResponseStatus ResponseStatus { get; set; }
    }
    /// <summary>
    /// This uses the same verb on the same path without the filename segment, so it removes
    /// everything in local storage rather than one file.
    /// </summary>
    [Route("/api/decoder/localStorage", "DELETE", Summary = "Delete everything in the local storage (failsafe).")]
    [Tag("Local file management")]
    public class DeleteLocalStorageRequest : IReturn<DeleteLocalStorageResponse>
    {
    }
}
