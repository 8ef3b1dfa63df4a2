/*
 * Narrows a low-level result to one decode stream by adding a stream id. Each constructor forwards
 * the device, error code, source and optional details or inner result to the matching
 * LowLevelResult constructor, then sets the id. Cloning and text output chain onto the base
 * versions.
 */
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
    [ProtoContract]
    public class LowLevelStreamResult : LowLevelResult
    {
        /// <summary>
        /// The implicit base constructor sets Error to Success, and this one defaults the stream to
        /// Stream1.
        /// </summary>
        public LowLevelStreamResult()
        {
            StreamId = DecodeStreamId.Stream1;
        }

        public LowLevelStreamResult(string deviceSerialNumber, LowLevelErrorCode errorCode, 
            ResultSource source, DecodeStreamId streamId)
            : base(deviceSerialNumber, errorCode, source)
        {
            StreamId = streamId;
        }

        public LowLevelStreamResult(string deviceSerialNumber, LowLevelErrorCode errorCode, 
            ResultSource source, DecodeStreamId streamId, Result innerResult)
            : base(deviceSerialNumber, errorCode, source, innerResult)
        {
            StreamId = streamId;
        }

        public LowLevelStreamResult(string deviceSerialNumber, LowLevelErrorCode errorCode, 
            ResultSource source, DecodeStreamId streamId, string details)
            : base(deviceSerialNumber, errorCode, source, details)
        {
            StreamId = streamId;
        }

        public LowLevelStreamResult(string deviceSerialNumber, LowLevelErrorCode errorCode, 
            ResultSource source, DecodeStreamId streamId, string details, Result innerResult)
            : base(deviceSerialNumber, errorCode, source, details, innerResult)
        {
            StreamId = streamId;
        }

        /// <summary>
        /// Field number 1 here lives inside the subtype's own message in protobuf-net, so it does
        /// not clash with the ProtoInclude number 1 on the base class.
        /// </summary>
        [ProtoMember(1)]
        public DecodeStreamId StreamId { get; set; }

        public override object DeepClone()
        {
            return DeepClone(new LowLevelStreamResult());
        }

        /// <summary>
        /// Base fields, including Error, are copied first; a null target gives null.
        /// </summary>
        protected LowLevelStreamResult DeepClone(LowLevelStreamResult obj)
        {
            if (obj == null)
            {
                return null;
            }

            base.DeepClone(obj);
            obj.StreamId = StreamId;

            return obj;
        }

        /// <summary>
        /// The stream text comes after the base text, including its low-level error code.
        /// </summary>
        protected override void AppendToString(StringBuilder builder)
        {
            base.AppendToString(builder);
            builder.AppendFormat(" for {0}", StreamId);
        }
    }
}
