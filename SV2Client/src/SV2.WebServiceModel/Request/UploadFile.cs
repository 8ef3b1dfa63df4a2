/*
 * POSTs source and destination file names for an upload; the reply is a Result.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route ("/api/command/files/upload_file", "POST")]
	public class UploadFile : IReturn<Result>
	{
		public string SrcFileName { get; set; }
		public string DstFileName { get; set; }
	}
}
