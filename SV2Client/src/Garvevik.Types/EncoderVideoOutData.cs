/*
 * Describes where an encoder sends its HDMI signal and whether VGA output is enabled, as a
 * protobuf-net contract with two value fields. Equality, hashing, text output and deep cloning all
 * work on these two fields alone. Cloning copies both values into a fresh instance, since neither
 * field holds a reference to shared state.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
    [ProtoContract]
    public class EncoderVideoOutData : IEquatable<EncoderVideoOutData>, IDeepCloneable
    {
        public EncoderVideoOutData()
        {
        }

        /// <summary>
        /// Sets both fields at once; the parameterless constructor leaves both at their type
        /// defaults.
        /// </summary>
        public EncoderVideoOutData(HdmiSignalPath hdmiSignalPath, bool enableVgaOut)
        {
            HdmiSignalPath = hdmiSignalPath;
            EnableVgaOut = enableVgaOut;
        }

        [ProtoMember(1)]
        public HdmiSignalPath HdmiSignalPath { get; set; }
        [ProtoMember(2)]
        public bool EnableVgaOut { get; set; }

        /// <summary>
        /// The ReferenceEquals check handles a null left side without recursing into this operator.
        /// </summary>
        public static bool operator ==(EncoderVideoOutData left, EncoderVideoOutData right)
        {
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);

            return left.Equals(right);
        }

        public static bool operator !=(EncoderVideoOutData left, EncoderVideoOutData right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EncoderVideoOutData);
        }

        /// <summary>
        /// Checks if the encoder video out object equals the current one
        /// </summary>
        public bool Equals(EncoderVideoOutData other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only the exact same runtime type can be equal.
            if (GetType() != other.GetType())
            {
                return false;
            }

            return HdmiSignalPath == other.HdmiSignalPath
                   && EnableVgaOut == other.EnableVgaOut;
        }

        /// <summary>
        /// Generates a hashcode for the current object
        /// </summary>
        public override int GetHashCode()
        {
            // Seeds with 17 * 23 = 391, adds the signal-path hash, then multiplies by 23 and adds
            // the VGA flag's hash. The field order matters, so swapping the two values changes the
            // result.
            var hashCode = unchecked(17 * 23) + HdmiSignalPath.GetHashCode();
            return (hashCode * 23) + EnableVgaOut.GetHashCode();
        }

        /// <summary>
        /// Returns a simple string representation of the current object
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();

            builder.Append("HdmiSignalPath: ").AppendLine(HdmiSignalPath.ToString());
            builder.Append("EnableVgaOut: ").AppendLine(EnableVgaOut.ToString());

            return builder.ToString();
        }

        /// <summary>
        /// Virtual so a subclass can return its own type, while still reusing the protected
        /// overload to copy these fields.
        /// </summary>
        public virtual object DeepClone()
        {
            return DeepClone(new EncoderVideoOutData());
        }

        /// <summary>
        /// Returns null for a null target; otherwise copies both values and hands back the same
        /// obj.
        /// </summary>
        protected EncoderVideoOutData DeepClone(EncoderVideoOutData obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return null;
            }

            obj.HdmiSignalPath = HdmiSignalPath;
            obj.EnableVgaOut = EnableVgaOut;

            return obj;
        }
    }
}
