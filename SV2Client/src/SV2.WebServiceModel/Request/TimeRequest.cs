using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	/// <summary>
	/// This class encapsulates the data needed to complete a Time Request. It is sent
	/// to the service at "/api/time" using HTTP PUT.
	/// </summary>
	[Route ("/api/time", "PUT")]
	public class TimeRequest : IReturn<Result>
	{
		/// <summary>
		/// The other constructor removes the implicit default, so this one lets serializers create
		/// the request before filling Time.
		/// </summary>
		public TimeRequest()
		{
		}
		
		/// <summary>
		/// Creates an instance of the TimeRequest class using the specified parameters
		/// </summary>
		/// <param name="time">
		/// A <see cref="SystemTime"/>
		/// </param>
		public TimeRequest(SystemTime time)
		{
			Time = time;
		}
		
		/// <summary>
		/// Gets or sets the system time value.
		/// </summary>
		/// <value>
		/// The system time.
		/// </value>
		public SystemTime Time { get; set; }
		
	}
}
