/*
 * Describes a decoded stream as reported back: frame size, frame rate, audio flag and address,
 * serialized with protobuf-net tags 1, 2, 3 and 5. Every equality entry point ends in
 * Equals(DecodeStreamInfo). GetHashCode folds the same four properties into a 17/23 hash, and
 * DeepClone copies into a fresh instance, cloning the Size.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Garvevik.Types
{
    [ProtoBuf.ProtoContract]
    public class DecodeStreamInfo: IEquatable<DecodeStreamInfo>, IEqualityComparer<DecodeStreamInfo>, IDeepCloneable
    {
        /// <summary>
        /// Starts with a non-null Size and an empty address; FrameRate starts at 0 and AudioOn
        /// starts false.
        /// </summary>
        public DecodeStreamInfo()
        {
            FrameSize = new Size();
            Address = String.Empty;
        }

        [ProtoBuf.ProtoMember(1)]
        public Size FrameSize { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public bool AudioOn { get; set; }

        [ProtoBuf.ProtoMember(3)]
        public string Address { get; set; }

        /// <summary>
        /// Tag 4 is not used; each tag must stay as it is for earlier serialized data to keep
        /// decoding into the same property.
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        public double FrameRate { get; set; }

        public static bool operator ==(DecodeStreamInfo left, DecodeStreamInfo right)
        {
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }

            return left.Equals(right);
        }

        public static bool operator !=(DecodeStreamInfo left, DecodeStreamInfo right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DecodeStreamInfo);
        }

        public bool Equals(DecodeStreamInfo other)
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

            // FrameRate is compared with exact double equality, so two rates that differ only by
            // rounding count as different.
            return FrameSize == other.FrameSize &&
                FrameRate == other.FrameRate && 
                AudioOn == other.AudioOn && 
                Address == other.Address;
        }
        /// <summary>
        /// Starts at 17 and adds FrameRate and AudioOn first; the reference members are added only
        /// when present.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + FrameRate.GetHashCode();
            hash = hash * 23 + AudioOn.GetHashCode();

            if (FrameSize != null)
            {
                hash = hash * 23 + FrameSize.GetHashCode();
            }
            // An empty Address is skipped just like a null one; this stays in line with Equals,
            // because equal objects have equal addresses, so both skip it or both add it.
            if (!String.IsNullOrEmpty(Address))
            {
                hash = hash * 23 + Address.GetHashCode();
            }

            return hash;
        }

        /// <summary>
        /// The first argument must not be null, because Equals is called on it.
        /// </summary>
        public bool Equals(DecodeStreamInfo decoderStreamInfo1, DecodeStreamInfo decoderStreamInfo2)
        {
            return decoderStreamInfo1.Equals(decoderStreamInfo2);
        }

        public int GetHashCode(DecodeStreamInfo decoderStreamInfo)
        {
            return decoderStreamInfo.GetHashCode();
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            string nullString = "null";

            // The FrameSize text is followed directly by the FrameRate label, with no line break
            // added here.
            sb.Append("FrameSize: ").Append(FrameSize != null ? FrameSize.ToString() : nullString);
            sb.Append("FrameRate: ").AppendLine(FrameRate.ToString());
            sb.Append("AudioOn: ").AppendLine(AudioOn.ToString());
            sb.Append("Address: ").AppendLine(Address != null ? Address : nullString);

            return sb.ToString();
        }

        public virtual object DeepClone()
        {
            return DeepClone(new DecodeStreamInfo());
        }

        /// <summary>
        /// Deep-clones FrameSize and shares the address string; a null target returns null.
        /// </summary>
        protected DecodeStreamInfo DeepClone(DecodeStreamInfo obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.FrameSize = FrameSize != null ? FrameSize.DeepClone() as Size : null;
            obj.FrameRate = FrameRate;
            obj.AudioOn = AudioOn;
            obj.Address = Address;

            return obj;
        }
    }
}
