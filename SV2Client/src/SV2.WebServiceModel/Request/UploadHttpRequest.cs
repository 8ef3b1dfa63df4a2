/*
 * Upload call on a route with no verb restriction, replying with UploadHttpResponse.
 */
using System;
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/uploadHttp")]
    public class UploadHttpRequest : IReturn<UploadHttpResponse>
	{
	}
	
	public class UploadHttpResponse : UpdateResponse
	{
		/// <summary>
		/// A lower-case alias that reads and writes MyText, so both names share one value.
		/// </summary>
		[Obsolete("Use DeleteUpdaterFileRequest.FileName instead")]
		public string myText
		{
			get { return MyText;}
			set { MyText = value;}
		}	
		public string MyText { get; set; }
	}
}
