/*
 * A device result that also carries a low-level error code. Each constructor derives the base
 * success or error value from that code, and sets Details automatically when none is passed. It
 * takes part in protobuf-net inheritance with LowLevelStreamResult as its registered subtype.
 * Cloning and text output extend the base versions by adding the error code after the inherited
 * part.
 */
using System.Globalization;
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
    /// <summary>
    /// ProtoInclude takes field number 1 for the LowLevelStreamResult subtype, which is why this
    /// class's own member uses number 2; the two numbers must not collide.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(1, typeof(LowLevelStreamResult))]
    public class LowLevelResult : DeviceResult
    {
        /// <summary>
        /// A default instance reports Success as its error code.
        /// </summary>
        public LowLevelResult()
        {
            Error = LowLevelErrorCode.Success;
        }

        /// <summary>
        /// Any code other than Success maps to ResultValue.Error in the base constructor, so the
        /// base value and Error always agree about success.
        /// </summary>
        public LowLevelResult(string deviceSerialNumber, LowLevelErrorCode errorCode, ResultSource source)
            : base(
                deviceSerialNumber, errorCode == LowLevelErrorCode.Success ? ResultValue.Success : ResultValue.Error,
                source)
        {
            Error = errorCode;
            // Runs after the base constructor, so Value is already set. Details combines it with
            // the error code, using the invariant culture so the text does not depend on the
            // machine's locale.
            Details = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", Value, Error);
        }

        public LowLevelResult(string deviceSerialNumber, LowLevelErrorCode errorCode, ResultSource source, Result innerResult)
            : base(
                deviceSerialNumber, errorCode == LowLevelErrorCode.Success ? ResultValue.Success : ResultValue.Error,
                source, innerResult)
        {
            Error = errorCode;
            Details = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", Value, Error);
        }

        /// <summary>
        /// The caller's details are passed to the base unchanged, and no automatic Details text is
        /// built here.
        /// </summary>
        public LowLevelResult(string deviceSerialNumber, LowLevelErrorCode errorCode, ResultSource source, string details)
            : base(
                deviceSerialNumber, errorCode == LowLevelErrorCode.Success ? ResultValue.Success : ResultValue.Error,
                source, details)
        {
            Error = errorCode;
        }

        public LowLevelResult(string deviceSerialNumber, LowLevelErrorCode errorCode, ResultSource source, string details, Result innerResult)
            : base(
                deviceSerialNumber, errorCode == LowLevelErrorCode.Success ? ResultValue.Success : ResultValue.Error,
                source, details, innerResult)
        {
            Error = errorCode;
        }

        [ProtoMember(2)]
        public LowLevelErrorCode Error { get; set; }

        public override object DeepClone()
        {
            return DeepClone(new LowLevelResult());
        }

        /// <summary>
        /// The base fields are copied into obj before Error; a null target gives null.
        /// </summary>
        protected LowLevelResult DeepClone(LowLevelResult obj)
        {
            if (obj == null)
            {
                return null;
            }

            base.DeepClone(obj);
            obj.Error = Error;

            return obj;
        }

        /// <summary>
        /// The error code text is appended after the base text, so subclasses that call this first
        /// see it before their own additions.
        /// </summary>
        protected override void AppendToString(StringBuilder builder)
        {
            base.AppendToString(builder);
            builder.AppendFormat(" (LowLevelErrorCode: {0})", Error);
        }
    }
}
