/*
 * Records an operation's outcome as a ResultValue plus an optional source and details, with
 * setters limited to derived classes. Success is derived from the numeric value of Value. Implicit
 * conversions let a Result be used directly as a bool or as a ResultValue.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;

namespace SV2.Types
{
	[Serializable]
	[DataContract]
	[Api(Description = "A result to store an operation status.")]
	public class Result
	{
		#region Constructors

		public Result()
		{

		}

		public Result(ResultValue value)
		{
			Value = value;
		}

		public Result(ResultValue value, string source)
		{
			Value = value;
			Source = source;
		}

		/// <summary>
		/// Runs the two-argument constructor first. It then rejects null details with
		/// ArgumentNullException and empty or whitespace-only details with ArgumentException.
		/// </summary>
		public Result(ResultValue value, string source, string details) : this(value, source)
		{
			if (details == null)
			{
				throw new ArgumentNullException(nameof(details));
			}

			if (string.IsNullOrWhiteSpace(details))
			{
				throw new ArgumentException($"{nameof(String)} can't be empty; supply details or use other constructor", nameof(details));
			}

			Details = details;
		}

		/// <summary>
		/// Copies the three members of the given result; result must be non-null.
		/// </summary>
		public Result(Result result)
		{
			Value = result.Value;
			Source = result.Source;
			Details = result.Details;
		}
		#endregion

		#region Properties

		[DataMember]
		[ApiMember(Name = "IsSuccess", Description = "A boolean value indicating whether or not the operation was a success.")]
		public virtual bool IsSuccess => (int)Value <= 0;

		[DataMember]
		[ApiMember(Name = "Source", Description = "The name of the source from which the result originates.")]
		public string Source { get; protected set; }

		[DataMember]
		[ApiMember(Name = "Value", Description = "The result value.")]
		[ApiAllowableValues(nameof(Value), typeof(ResultValue))]
		public ResultValue Value { get; protected set; }

		[DataMember]
		[ApiMember(Name = "Details", Description = "A detailed message describing the result.")]
		public string Details { get; protected set; }

		#endregion

		#region Methods

		#region implicit operators

		/// <summary>
		/// The operand must be non-null, because the conversion reads IsSuccess directly.
		/// </summary>
		public static implicit operator bool(Result result)
		{
			return result.IsSuccess;
		}

		public static implicit operator ResultValue(Result result)
		{
			return result.Value;
		}

		#endregion

		public override string ToString()
		{
			// Substitutes fixed text for a missing source or missing details; with a null Source
			// and null Details the output reads "<Value> (from Unknown source): No details".
			return $"{Value} (from {(string.IsNullOrWhiteSpace(Source) ? "Unknown source" : Source)}): {(string.IsNullOrWhiteSpace(Details) ? "No details" : Details)}";
		}
		#endregion
	}
}
