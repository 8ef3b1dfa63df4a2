/*
 * Parameterless POST for a docker image upload, replying with UploadHttpResponse.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/docker/upload", "POST")]
    public class UploadDockerImageRequest : IReturn<UploadHttpResponse>
	{
	}
}
