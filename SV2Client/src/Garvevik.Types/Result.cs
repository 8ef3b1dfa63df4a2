/*
 * Models an outcome as a ResultValue and a ResultSource, with optional Details text and an
 * optional InnerResult that forms a cause chain. It is serialized by protobuf-net with
 * DeviceResult as a known subtype. Setting Value always replaces Details with the value's name, so
 * custom text must be assigned after Value. ToString and DeepClone both walk the InnerResult chain
 * recursively.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
	/// <summary>
	/// Tag 1 is taken by the DeviceResult subtype, which is why the members start at tag 2.
	/// </summary>
	[ProtoContract]
	[ProtoInclude(1, typeof(DeviceResult))]
	public class Result : IDeepCloneable
	{
		#region Fields
		private ResultValue resultValue;
		#endregion
		#region Constructors
		public Result() {}

		public Result(ResultValue value, ResultSource source)
		{
			this.Value = value;
			this.Source = source;
		}

		public Result(ResultValue value, ResultSource source, Result innerResult)
			: this(value, source)
		{
			this.InnerResult = innerResult;
		}

		public Result(ResultValue value, ResultSource source, string details)
			: this(value, source)
		{
			if (details == null) 
				throw new ArgumentNullException("message");

			// Only an empty string reaches this check, because null was rejected above.
			if (string.IsNullOrEmpty(details))
				throw new ArgumentException("String can't be empty; supply messsage or use other constructor", "message");
			
			this.Details = details;
		}

		public Result(ResultValue value, ResultSource source, string details, Result innerResult)
			: this(value, source, details)
		{
			this.InnerResult = innerResult;
		}
		#endregion

		#region Properties
		public bool IsSuccess
		{
			get { return this.Value == ResultValue.Success; }
		}

		[ProtoMember(2)]
		public ResultValue Value
		{ 
			get { return this.resultValue; }
			set
			{
				this.resultValue = value;
				// This overwrites Details, so the details constructor sets its text only after
				// chaining through this setter.
				this.Details = value.ToString();
			}
		}

		[ProtoMember(3)]
		public ResultSource Source { get; set; }
		[ProtoMember(4)]
		public Result InnerResult { get; set; }
		[ProtoMember(5)]
		public string Details { get; set; }
		#endregion

		
		/// <summary>
		/// Lets a Result be tested directly, as in if (result); a null reference throws
		/// NullReferenceException here.
		/// </summary>
		public static implicit operator bool(Result result)
		{
			return result.IsSuccess;
		}

		public static implicit operator ResultValue(Result result)
		{
			return result.Value;
		}

		#region Object overrides
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();	
				
			this.AppendToString(sb);
			if (this.InnerResult != null)
			{
				sb.Append(Environment.NewLine).Append(" => caused by ").Append(this.InnerResult.ToString());
			}
			return sb.ToString();
		}
		#endregion
		#region ICloneable Members

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The clone</returns>
		public virtual object DeepClone()
		{
			// The protected overload copies Value again and then restores Details, which the Value
			// setter has just reset. InnerResult goes through the virtual DeepClone, so a derived
			// type that overrides it keeps its own copy logic for inner results.
			return this.DeepClone(new Result(Value, Source));
		}

		/// <summary>
		/// Deep clones the specified obj.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <returns>The clone</returns>
		protected Result DeepClone(Result obj)
		{
			if (obj == null) return null;
			obj.Value = Value;
			obj.Details = Details;
			obj.Source = Source;
			obj.InnerResult = InnerResult != null ? InnerResult.DeepClone() as Result : null;
			return obj;
		}

		#endregion
		#region Auxiliary methods
		protected virtual void AppendToString(StringBuilder builder)
		{
			// Prints the stored value, the source and the details; ToString appends each inner
			// result on a new line after "caused by".
			builder.AppendFormat("{0} (from {1}): {2}", this.resultValue, this.Source, this.Details);
		}
		#endregion
	}
}
