namespace SV2.Types.Decoder
{
	/// <summary>
	/// The protocol of a stream received by a <see cref="NetReceiver{TProtocolSettings}"/>.
	/// The lower case name is the scheme of the stream Uri.
	/// </summary>
	public enum StreamingProtocol
	{
		/// <summary>
		/// The numbering skips 1. Stored or transmitted numeric values depend on these exact
		/// numbers.
		/// </summary>
		RTSP = 0,
		RTP = 2,
		MPEG2TS = 3,
		SRT = 4,
	}
}
