using SV2.Types;

namespace SV2.WebServiceModel
{
	public class SetOutputVolumeResponse
	{
		/// <summary>
		/// Creates a new instance of the SetOutputVolumeResponse.
		/// </summary>
		public SetOutputVolumeResponse()
		{
			// Created here so Result stays non-null when the service omits it from the reply.
			Result = new Result();
		}
		
		/// <summary>
		/// The general SV2 Result class containing results of the requested action.
		/// </summary>
		/// <value>the Result object containing the detailing the results.</value>
		public Result Result { get; set; }
		
		/// <summary>
		/// The zero-based index identifying which output to perform the requested action on.
		/// </summary>
		/// <value>The port index or ID of the target port to operate on.</value>
		public int PortIndex { get; set; }
		
		/// <summary>
		/// The volume setting for the given PortIndex (property).
		/// </summary>
		/// <value>The volume setting.</value>
		public int Volume { get; set; }
		
		/// <summary>
		/// Context has no default, so it stays null unless the service returns one.
		/// </summary>
		public Context Context { get; set; }
	}
}
