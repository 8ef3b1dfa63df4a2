namespace Garvevik.Types
{
	/// <summary>
	/// Helps building new results from inner results.
	/// </summary>
	public static class ResultHelper
	{
		/// <summary>
		/// Creates a new low level result with an inner result and a new source value.
		/// </summary>
		/// <param name="innerResult">The inner result.</param>
		/// <param name="outerSource">The outer source.</param>
		/// <returns>The new low level result</returns>
		public static LowLevelResult NestInLowLevelResult(LowLevelResult innerResult, ResultSource outerSource)
		{
			// The inner serial number and error carry over, so the outer result reports the same
			// failure under the new source. The inner result must not be null, because its members
			// are read.
			return new LowLevelResult(innerResult.SerialNumber, innerResult.Error, outerSource) {InnerResult = innerResult};
		}

		/// <summary>
		/// Creates a new device result with a value copied from a low level result and an outer source.
		/// </summary>
		/// <param name="innerResult">The inner low level result.</param>
		/// <param name="outerSource">The new outer source.</param>
		/// <returns>The new device result</returns>
		public static DeviceResult NestInDeviceResult(LowLevelResult innerResult, ResultSource outerSource)
		{
			// Any failing low-level result becomes LowLevelError here. The specific error survives
			// only in InnerResult.
			return new DeviceResult(innerResult.SerialNumber, innerResult.IsSuccess ? ResultValue.Success : ResultValue.LowLevelError, outerSource) {InnerResult = innerResult};
		}

		/// <summary>
		/// Creates a new device result with a value copied from a low level result and an outer source.
		/// </summary>
		/// <param name="innerResult">The inner low level result.</param>
		/// <param name="outerSource">The new outer source.</param>
		/// <returns>The new device result</returns>
		public static DeviceResult NestInDeviceResult(DeviceResult innerResult, ResultSource outerSource)
		{
			// The value passes through unchanged, so repeated nesting keeps the original value
			// while each layer records its own source.
			return new DeviceResult(innerResult.SerialNumber, innerResult.Value, outerSource) {InnerResult = innerResult};
		}
	}
}
