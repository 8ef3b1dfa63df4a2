/*
 * Combines several results into one whose value is Success only when each inner result reports
 * IsSuccess, and keeps the inner results in a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using ServiceStack;

namespace SV2.Types
{
	[Serializable]
	[DataContract]
	[Api(Description = "A result aggregating the results of several operations.")]
	public class AggregateResult : Result
	{
		#region Constructors

		public AggregateResult()
		{
			Results = new List<Result>();
		}

		/// <summary>
		/// An empty sequence counts as all successful, so it yields Success; a null sequence makes
		/// All throw ArgumentNullException.
		/// </summary>
		public AggregateResult(IEnumerable<Result> results)
			: base(results.All(r => r.IsSuccess) ? ResultValue.Success : ResultValue.AggregatedFailure)
		{
			Results = new List<Result>(results);
		}

		#endregion

		#region Properties

		[DataMember]
		[ApiMember(Name = "Results", Description = "The results of the aggregated operations.", AllowMultiple = true)]
		public List<Result> Results { get; private set; }

		#endregion
	}
}
