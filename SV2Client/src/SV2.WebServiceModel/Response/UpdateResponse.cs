/*
 * Base reply for updater calls, holding a CommandResult; the transfer and upload replies extend
 * it.
 */
using SV2.Types;

namespace SV2.WebServiceModel
{
	public class UpdateResponse
	{
		public CommandResult Result { get; set; }
	}
}
