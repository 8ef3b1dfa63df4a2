// Stand-in for ServiceStack.Client's WebServiceException, which no served package holds.
// Written from its callers: the service clients of this stand-in throw it for any non-2xx answer.
namespace ServiceStack
{
    using System;

    public class WebServiceException : Exception
    {
        public WebServiceException(int statusCode, string statusDescription, ResponseStatus responseStatus)
            : base(responseStatus?.Message ?? statusDescription)
        {
            StatusCode = statusCode;
            StatusDescription = statusDescription;
            ResponseStatus = responseStatus;
        }

        public int StatusCode { get; set; }

        public string StatusDescription { get; set; }

        public ResponseStatus ResponseStatus { get; set; }
    }
}
