/*
 * Parameterless POST that starts a docker upload, replying with DockerStatus.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/docker/startupload", "POST")]
    public class StartDockerUploadRequest : IReturn<DockerStatus>
	{
	}
}
