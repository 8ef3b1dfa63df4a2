/*
 * Parameterless chunked upload call on a route with no verb restriction.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/uploadHttpChunks")]
    public class UploadHttpChunksRequest : IReturn<UploadHttpResponse>
	{
	}
}
