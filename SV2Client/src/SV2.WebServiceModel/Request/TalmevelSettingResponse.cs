/*
 * Wraps one SettingResult as the outcome of a Talmevel setting call.
 */
namespace SV2.WebServiceModel
{
	public class TalmevelSettingResponse
	{
		public SettingResult	Result { get; set; }
	}
}
