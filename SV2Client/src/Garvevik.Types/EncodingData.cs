/*
 * Carries the video encoding parameters: frame-size origin, frame size, preset, GOP structure,
 * rate control and target bitrate, as a protobuf-net contract. Equality compares the value fields
 * directly and the three nested blocks through their == operators. Hashing and cloning skip or
 * keep nulls. The constructor makes all three nested blocks non-null, but the setters accept null,
 * so every method still checks for null.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
    [ProtoContract]
    public class EncodingData : IEquatable<EncodingData>, IDeepCloneable
    {
        /// <summary>
        /// Nested blocks start as fresh default instances; the enum-like fields and TargetBitrate
        /// keep their type defaults.
        /// </summary>
        public EncodingData()
        {
            FrameSize = new Size();
            Gop = new GroupOfPictures();
            RateControl = new RateControl();
        }

        [ProtoMember(1)]
        public FrameSizeOrigin FrameSizeOrigin { get; set; }
        [ProtoMember(2)]
        public Size FrameSize { get; set; }
        [ProtoMember(3)]
        public EncodingPreset Preset { get; set; }
        [ProtoMember(4)]
        public GroupOfPictures Gop { get; set; }
        [ProtoMember(5)]
        public RateControl RateControl { get; set; }
        /// <summary>
        /// Stored as a plain int with no range check in this type.
        /// </summary>
        [ProtoMember(6)]
        public int TargetBitrate { get; set; }

        public static bool operator ==(EncodingData left, EncodingData right)
        {
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);

            return left.Equals(right);
        }

        public static bool operator !=(EncodingData left, EncodingData right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EncodingData);
        }

        /// <summary>
        /// Checks if the encoding data object equals the current one
        /// </summary>
        public bool Equals(EncodingData other)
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

            // The cheap value fields are compared before the nested blocks, so && can stop early.
            // Gop uses GroupOfPictures' field-wise ==, and a null block only equals null.
            return FrameSizeOrigin == other.FrameSizeOrigin
                   && FrameSize == other.FrameSize
                   && Preset == other.Preset
                   && TargetBitrate == other.TargetBitrate
                   && Gop == other.Gop
                   && RateControl == other.RateControl;
        }

        /// <summary>
        /// Generates a hashcode for the current object
        /// </summary>
        public override int GetHashCode()
        {
            // Folds the value fields in as hash * 23 + field hash starting from 17, then adds each
            // nested block only when it is non-null.
            var hashCode = 17;

            hashCode = (hashCode * 23) + FrameSizeOrigin.GetHashCode();
            hashCode = (hashCode * 23) + Preset.GetHashCode();
            hashCode = (hashCode * 23) + TargetBitrate.GetHashCode();

            if (Gop != null)
                hashCode = (hashCode * 23) + Gop.GetHashCode();

            if (RateControl != null)
                hashCode = (hashCode * 23) + RateControl.GetHashCode();

            if (FrameSize != null)
                hashCode = (hashCode * 23) + FrameSize.GetHashCode();

            return hashCode;
        }

        /// <summary>
        /// Returns a simple string representation of the current object
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            const string nullString = "null";
            builder.Append("FrameSizeOrigin: ").AppendLine(FrameSizeOrigin.ToString());
            // FrameSize is written with Append, not AppendLine, so the line break after it has to
            // come from the text of Size itself.
            builder.Append("FrameSize: ").Append(FrameSize != null ? FrameSize.ToString() : nullString);
            builder.Append("TargetBitrate: ").AppendLine(TargetBitrate.ToString());
            builder.Append("Preset: ").AppendLine(Preset.ToString());
            builder.Append("GroupOfPictures: ").AppendLine();
            builder.Append(Gop != null ? Gop.ToString() : nullString);
            builder.AppendLine("RateControl:");
            builder.Append(RateControl != null ? RateControl.ToString() : nullString);

            return builder.ToString();
        }

        public virtual object DeepClone()
        {
            return DeepClone(new EncodingData());
        }

        /// <summary>
        /// Returns null for a null target.
        /// </summary>
        protected EncodingData DeepClone(EncodingData obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return null;
            }

            obj.FrameSizeOrigin = FrameSizeOrigin;
            // Nested blocks are deep-cloned so the copy can be edited independently; a clone that
            // does not cast back to the expected type becomes null.
            obj.FrameSize = FrameSize != null ? FrameSize.DeepClone() as Size : null;
            obj.Preset = Preset;
            obj.TargetBitrate = TargetBitrate;
            obj.Gop = Gop != null ? Gop.DeepClone() as GroupOfPictures : null;
            obj.RateControl = RateControl != null ? RateControl.DeepClone() as RateControl : null;

            return obj;
        }
    }
}
