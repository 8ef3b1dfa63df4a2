using SV2.Types;

namespace SV2.WebServiceModel
{
	public class SetInputGainResponse
	{		
		/// <summary>
		/// Creates a new instance of the SetInputGainResponse class.
		/// </summary>
		public SetInputGainResponse ()
		{
			// Result is created here so that it stays non-null when the service omits it from the
			// reply.
			Result = new Result();
		}
		
		/// <summary>
		/// The general SV2 Result class containing results of the requested action
		/// </summary>
		/// <value>the Result object containing the detailing the results</value>
		public Result Result { get; set; }
		
		/// <summary>
		/// The zero-based index identifying which input to perform the requested action on.
		/// </summary>
		/// <value>The port index or ID of the target port to operate on.</value>
		public int PortIndex { get; set; }
		
		/// <summary>
		/// The desired audio gain setting for the specified PortIndex
		/// </summary>
		/// <value>The gain aspect of the specified PortIndex's state.</value>
		public int Gain { get; set; }
		
		/// <summary>
		/// Unlike Result, Context has no default, so it stays null unless the service returns one.
		/// </summary>
		public Context Context { get; set; }
	}
}
