/*
 * Holds one stream's decoding settings as a protobuf-net message: viewport and display-window
 * bounds, protocol, stream address, audio flag, three timing values and z-order. Equality, hashing
 * and deep cloning each cover all eleven serialized properties, so a new property has to be added
 * to Equals, GetHashCode and the protected DeepClone together to keep them consistent. The ==
 * operator, Equals(object) and the IEqualityComparer methods all lead into
 * Equals(DecodeStreamData). The public DeepClone hands a fresh instance to the protected overload,
 * which fills it from this one.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Garvevik.Types
{
    using StreamingProtocol = SV2.Types.StreamingProtocol;

    [ProtoBuf.ProtoContract]
    public class DecodeStreamData : IEquatable<DecodeStreamData>, IEqualityComparer<DecodeStreamData>, IDeepCloneable
    {
        /// <summary>
        /// Gives the two Bounds members and the address non-null starting values; every other
        /// property keeps its type default, such as false or 0.
        /// </summary>
        public DecodeStreamData()
        {
            Viewport = new Bounds();
            StreamAddress = String.Empty;
            DisplayWindow = new Bounds();
        }

        /// <summary>
        /// Tags 1 to 11 identify each property in the protobuf wire format, so renumbering a tag
        /// makes earlier serialized data land in the wrong property.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public bool EnableViewport { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public Bounds Viewport { get; set; }

        [ProtoBuf.ProtoMember(3)]
        public StreamingProtocol StreamingProtocol { get; set; }

        [ProtoBuf.ProtoMember(4)]
        public string StreamAddress { get; set; }

        [ProtoBuf.ProtoMember(5)]
        public bool UseDisplayWindow { get; set; }

        [ProtoBuf.ProtoMember(6)]
        public Bounds DisplayWindow { get; set; }

        [ProtoBuf.ProtoMember(7)]
        public bool AudioOn { get; set; }

        [ProtoBuf.ProtoMember(8)]
        public int Latency { get; set; }

        [ProtoBuf.ProtoMember(9)]
        public int MaxLateness { get; set; }

        [ProtoBuf.ProtoMember(10)]
        public int RenderDelay { get; set; }

        [ProtoBuf.ProtoMember(11)]
        public int ZOrder { get; set; }

        /// <summary>
        /// A null left side is handled here because calling Equals on it would throw; two nulls
        /// compare equal, and null against non-null compares unequal.
        /// </summary>
        public static bool operator ==(DecodeStreamData left, DecodeStreamData right)
        {
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }

            return left.Equals(right);
        }

        public static bool operator !=(DecodeStreamData left, DecodeStreamData right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DecodeStreamData);
        }

        /// <summary>
        /// Runs cheap reference and type checks before comparing values; because of the GetType
        /// test, an instance of a derived class never equals a plain DecodeStreamData, even when
        /// every property matches.
        /// </summary>
        public bool Equals(DecodeStreamData other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (GetType() != other.GetType())
            {
                return false;
            }

            // Viewport and DisplayWindow go through the Bounds == operator, and StreamAddress goes
            // through string ==, which compares characters, so two distinct strings with the same
            // text match.
            return Latency == other.Latency &&
                MaxLateness == other.MaxLateness &&
                RenderDelay == other.RenderDelay &&
                EnableViewport == other.EnableViewport &&
                Viewport == other.Viewport &&
                StreamingProtocol == other.StreamingProtocol &&
                StreamAddress == other.StreamAddress &&
                UseDisplayWindow == other.UseDisplayWindow &&
                DisplayWindow == other.DisplayWindow &&
                ZOrder == other.ZOrder &&
                AudioOn == other.AudioOn;
        }

        /// <summary>
        /// Folds each property into a running value with multiply-by-23 steps; with Latency 100,
        /// for example, the first step gives 17*23+100 = 491, and each following property is added
        /// the same way.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + Latency.GetHashCode();
            hash = hash * 23 + MaxLateness.GetHashCode();
            hash = hash * 23 + RenderDelay.GetHashCode();
            hash = hash * 23 + EnableViewport.GetHashCode();
            hash = hash * 23 + StreamingProtocol.GetHashCode();
            hash = hash * 23 + UseDisplayWindow.GetHashCode();
            hash = hash * 23 + ZOrder.GetHashCode();
            hash = hash * 23 + AudioOn.GetHashCode();

            // Reference members that are null add nothing to the hash instead of throwing; they
            // are only null if a caller assigns null, because the constructor sets all three.
            if (StreamAddress != null)
            {
                hash = hash * 23 + StreamAddress.GetHashCode();
            }
            if (Viewport != null)
            {
                hash = hash * 23 + Viewport.GetHashCode();
            }
            if (DisplayWindow != null)
            {
                hash = hash * 23 + DisplayWindow.GetHashCode();
            }

            return hash;
        }

        /// <summary>
        /// Collection comparer form; the first argument must not be null, because Equals is called
        /// on it.
        /// </summary>
        public bool Equals(DecodeStreamData decoderStreamData1, DecodeStreamData decoderStreamData2)
        {
            return decoderStreamData1.Equals(decoderStreamData2);
        }

        /// <summary>
        /// The argument must not be null, because GetHashCode is called on it.
        /// </summary>
        public int GetHashCode(DecodeStreamData decoderStreamData)
        {
            return decoderStreamData.GetHashCode();
        }

        /// <summary>
        /// Builds a multi-line text dump; a missing address or bounds prints as "null", and the
        /// bounds text is appended without a line break added here.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            string nullString = "null";

            sb.Append("Stream address: ").AppendLine(StreamAddress != null ? StreamAddress : nullString);
            sb.Append("Latency: ").AppendLine(Latency.ToString());
            sb.Append("MaxLateness: ").AppendLine(MaxLateness.ToString());
            sb.Append("RenderDelay: ").AppendLine(RenderDelay.ToString());
            sb.AppendLine("Viewport:");
            sb.Append(Viewport != null ? Viewport.ToString() : nullString);
            sb.Append("StreamingProtocol: ").AppendLine(StreamingProtocol.ToString());
            sb.Append("UseDisplayWindow: ").AppendLine(UseDisplayWindow.ToString());
            sb.AppendLine("DisplayWindow:");
            sb.Append(DisplayWindow != null ? DisplayWindow.ToString() : nullString);
            sb.Append("Zorder: ").AppendLine(ZOrder.ToString());
            sb.Append("AudioOn: ").AppendLine(AudioOn.ToString());

            return sb.ToString();
        }

        /// <summary>
        /// Virtual, so a derived type can pass in its own instance; the copying happens in the
        /// protected overload.
        /// </summary>
        public virtual object DeepClone()
        {
            return DeepClone(new DecodeStreamData());
        }

        /// <summary>
        /// Copies value members and the address reference and deep-clones both Bounds, so the
        /// copy's bounds can be edited without touching the source; a null target returns null.
        /// </summary>
        protected DecodeStreamData DeepClone(DecodeStreamData obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.Latency = Latency;
            obj.MaxLateness = MaxLateness;
            obj.RenderDelay = RenderDelay;

            obj.EnableViewport = EnableViewport;
            obj.Viewport = Viewport != null ? Viewport.DeepClone() as Bounds : null;
            obj.StreamingProtocol = StreamingProtocol;
            obj.StreamAddress = StreamAddress;
            obj.UseDisplayWindow = UseDisplayWindow;
            obj.DisplayWindow = DisplayWindow != null ? DisplayWindow.DeepClone() as Bounds : null;
            obj.ZOrder = ZOrder;
            obj.AudioOn = AudioOn;

            return obj;
        }
    }
}
