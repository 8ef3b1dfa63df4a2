/*
 * Holds a result that carries a low-level return code. Each constructor that takes a code maps it
 * to an overall value: OK for Success and Fail for anything else.
 */
#pragma warning disable SA1402 // File may only contain a single type
namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class LowLevelResult : Result
    {
        public LowLevelResult()
        {
        }

        public LowLevelResult(LowLevelReturnCode returnCode)
        {
            this.ReturnCode = returnCode;
            // For example, Success gives OK, while every other code gives Fail.
            this.Value = returnCode == LowLevelReturnCode.Success ? ResultValue.OK : ResultValue.Fail;
        }

        public LowLevelResult(LowLevelReturnCode returnCode, string source)
        {
            this.ReturnCode = returnCode;
            this.Value = returnCode == LowLevelReturnCode.Success ? ResultValue.OK : ResultValue.Fail;
            this.Source = source;
        }

        /// <summary>
        /// The chained constructor runs first, so the code, value and source are already set when
        /// details is checked. A null details throws ArgumentNullException, and empty or
        /// whitespace-only text throws ArgumentException.
        /// </summary>
        public LowLevelResult(LowLevelReturnCode returnCode, string source, string details) : this(returnCode, source)
        {
            if (details == null)
            {
                throw new ArgumentNullException(nameof(details));
            }

            if (string.IsNullOrWhiteSpace(details))
            {
                throw new ArgumentException("String can't be empty; supply details or use other constructor", nameof(details));
            }

            this.Details = details;
        }

        /// <summary>
        /// Copies the code, value, source and details as they are, without recomputing the value
        /// from the code. A null result throws NullReferenceException.
        /// </summary>
        public LowLevelResult(LowLevelResult result)
        {
            this.ReturnCode = result.ReturnCode;
            this.Value = result.Value;
            this.Source = result.Source;
            this.Details = result.Details;
        }

        [DataMember]
        public LowLevelReturnCode ReturnCode { get; protected set; }
    }
}
