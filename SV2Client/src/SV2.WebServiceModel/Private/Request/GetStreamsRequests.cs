/*
 * Declares a GET call on the private encoder streams route whose reply gives a device-wide net
 * channel port, a sequence of stream descriptions and a ResponseStatus. Each description carries a
 * URI, HDCP and low-latency flags, its own port and optional per-port HDCP details, all marked for
 * data contract serialization.
 */
using ServiceStack;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SV2.WebServiceModel.Private
{
	[Route("/api/private/encoder/streams", "GET")]
	public class GetStreamsRequest : IReturn<GetStreamsResponse>, IGet { }

	public class GetStreamsResponse
	{
		public int	GlobalDeviceNetChannelPort { get; set; }
		public IEnumerable<StreamInformation> Streams { get; set; }
		public ResponseStatus	ResponseStatus { get; set; }
	}

	[DataContract]
	[Serializable]
	public class StreamInformation
	{
		[DataMember]
		public Uri Uri { get; set; }
		[DataMember]
		public bool IsHDCP { get; set; }
		/// <summary>
		/// A null list is left out of the serialized output instead of being written out.
		/// </summary>
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public HDCPInformation[] HDCPInformationList { get; set; }
		[DataMember]
		public UInt16 NetChannelPort { get; set; }
		[DataMember]
		public bool IsLowLatency { get; set; }

	}

	[DataContract]
	[Serializable]
	public class HDCPInformation
	{
		[DataMember]
		public Int32 PortIndex { get; set; }
		[DataMember]
		public Guid ModuleId { get; set; }
		[DataMember]
		public String HDCPVersion { get; set; }
		[DataMember]
		public HDCPStreamIDType StreamIDType { get; set; }
	}

	[DataContract]
	[Serializable]
	public class HDCPStreamIDType
	{
		[DataMember]
		public Int32 Type { get; set; }
	}
}
