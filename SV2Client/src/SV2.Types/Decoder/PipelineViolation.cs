/*
 * Describes pipeline violations and carries a set of them as an exception. Each PipelineViolation
 * pairs a message with the IDs of the modules it concerns. PipelineViolationsException builds its
 * text from a header line followed by one JSON line per violation and keeps the sequence. Its
 * ToResponseStatus turns that sequence into a ServiceStack ResponseStatus with one ResponseError
 * per violation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;

using ServiceStack;
using ServiceStack.Model;

namespace SV2.Types.Decoder
{
	/// <summary>
	/// A Pipeline Violation.
	/// </summary>
	[Serializable]
	[DataContract]
	[Api("Pipeline violation.")]
	public class PipelineViolation
	{
		/// <summary>
		/// The message.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ApiMember(Name = "Message", Description = "The violation message.", IsRequired = true)]
		public String Message { get; set; }

		/// <summary>
		/// ModuleIDs linked to this violation.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ApiMember(Name = "Message", Description = "The collection of the modules linked to the violation.", IsRequired = true)]
		public IEnumerable<Guid> ModuleIDs { get; set; } = new List<Guid>();


		/// <summary>
		/// String representation.
		/// </summary>
		public override String ToString()
		{
			// Gives e.g. "Loop found: modules = {id1, id2}" for two IDs, or "{}" after the colon
			// when the list is empty; a null ModuleIDs makes String.Join throw
			// ArgumentNullException.
			return Message + ": modules = {" + String.Join(", ", ModuleIDs) + "}";
		}
	}

	/// <summary>
	/// A Pipeline Violations Exception.
	/// </summary>
	[Serializable]
	public class PipelineViolationsException : ArgumentException, IResponseStatusConvertible
	{
		/// <summary>
		/// The sequence is stored as passed, not copied, and is enumerated here and again on every
		/// ToResponseStatus call.
		/// </summary>
		public PipelineViolationsException(IEnumerable<PipelineViolation> violations) 
					: base(string.Join(Environment.NewLine, new[] { "Pipeline violations:" }.Concat(violations.Select(p => p.ToSafeJson()))))
		{
			this.violations = violations;
		}

		private IEnumerable<PipelineViolation> violations = new List<PipelineViolation>();

		#region Serialization

		/// <summary>
		/// The exception serialization constructor.
		/// </summary>
		/// <param name="info">The serialization information.</param>
		/// <param name="context">The streaming context.</param>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		protected PipelineViolationsException(SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		#endregion

		public ResponseStatus ToResponseStatus()
		{
			// ErrorCode is the exception's runtime type name, while each violation's own Message
			// becomes the error code of its ResponseError.
			return new ResponseStatus
			{
				ErrorCode = GetType().Name,
				Message = Message,
				Errors = violations.Select(
				p => new ResponseError { ErrorCode = p.Message, Message = p.ToString() }).ToList()
			};
		}
	}
}
