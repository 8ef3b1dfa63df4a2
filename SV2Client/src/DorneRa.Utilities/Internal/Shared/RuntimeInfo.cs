using System;

namespace DorneRa.Utilities.Internal.Shared
{
	/// <summary>
	/// Provides runtime information.
	/// </summary>
	internal static class RuntimeInfo
	{
		/// <summary>
		/// Checks if the current framework we are running on is mono.
		/// </summary>
		/// <returns>True, if we are running on mono.</returns>
		public static bool IsRunningOnMono()
		{
			// Only the Mono runtime defines Mono.Runtime. Elsewhere GetType returns null.
			return (Type.GetType("Mono.Runtime") != null);
		}
	}
}
