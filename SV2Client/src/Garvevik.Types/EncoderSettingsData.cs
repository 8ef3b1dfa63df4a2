/*
 * Holds an encoder's full settings as a protobuf-net contract that nests capture, video-out,
 * multicast, encoding, RTSP, recording and serial blocks plus a raw EDID byte array and a bitmap
 * path. Equality, hashing, text dumping and deep cloning each start with the inherited
 * DeviceSettingsData part and then walk the nested blocks in a fixed order. Nested blocks are
 * compared through their own == operators. The EDID array and the bitmap path get special
 * handling. Cloning builds a fresh instance and fills it through a protected overload, so a
 * derived type can reuse the same copy steps on its own instance.
 */
using System;
using System.Text;
using System.Linq;
using ProtoBuf;

namespace Garvevik.Types
{
    /// <summary>
    /// Protobuf field numbers 1 to 10 identify the members on the wire, so changing a number breaks
    /// compatibility with data already encoded under the old numbers.
    /// </summary>
    [ProtoContract]
    public class EncoderSettingsData : DeviceSettingsData, IEquatable<EncoderSettingsData>
    {
        /// <summary>
        /// Every nested block starts as a fresh non-null instance and the path starts empty, while
        /// the EDID starts null, meaning no EDID. Action keeps its type's default.
        /// </summary>
        public EncoderSettingsData()
        {
            CaptureData = new CaptureData();
            HdmiInEdid = null;
            DefaultBitmapPath = string.Empty;
            EncoderVideoOut = new EncoderVideoOutData();
            Multicast = new MulticastData();
            EncodingData = new EncodingData();
            RTSP = new RtspData();
            Recording = new RecordingData();
            RS232 = new RS232Data();
        }

        [ProtoMember(1)]
        public CaptureData CaptureData { get; set; }
        [ProtoMember(2)]
        public byte[] HdmiInEdid { get; set; }
        [ProtoMember(3)]
        public string DefaultBitmapPath { get; set; }
        [ProtoMember(4)]
        public EncoderVideoOutData EncoderVideoOut { get; set; }
        [ProtoMember(5)]
        public MulticastData Multicast { get; set; }
        [ProtoMember(6)]
        public EncodingData EncodingData { get; set; }
        [ProtoMember(7)]
        public RtspData RTSP { get; set; }
        [ProtoMember(8)]
        public StreamAction Action { get; set; }
        [ProtoMember(9)]
        public RecordingData Recording { get; set; }
        [ProtoMember(10)]
        public RS232Data RS232 { get; set; }

        /// <summary>
        /// Uses ReferenceEquals for the null test, because writing left == null here would call
        /// this operator again and recurse; two nulls are equal, and null never equals an instance.
        /// </summary>
        public static bool operator ==(EncoderSettingsData left, EncoderSettingsData right)
        {
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);

            return left.Equals(right);
        }

        public static bool operator !=(EncoderSettingsData left, EncoderSettingsData right)
        {
            return !(left == right);
        }

        /// <summary>
        /// The as cast yields null for any object that is not an EncoderSettingsData, so the typed
        /// Equals returns false for it.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as EncoderSettingsData);
        }

        /// <summary>
        /// Checks if the encoder settings data object equals the current one
        /// </summary>
        public bool Equals(EncoderSettingsData other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Requires the exact same runtime type, so a derived instance never equals a base
            // instance and a.Equals(b) agrees with b.Equals(a).
            if (GetType() != other.GetType())
            {
                return false;
            }

            // The base settings are compared first and && stops at the first mismatch. Each nested
            // block is compared through its type's == operator, so null only matches null.
            var equals = base.Equals(other)
                         && CaptureData == other.CaptureData
                         && EncoderVideoOut == other.EncoderVideoOut
                         && Multicast == other.Multicast
                         && EncodingData == other.EncodingData
                         && RTSP == other.RTSP
                         && Action == other.Action
                         && Recording == other.Recording
                         && RS232 == other.RS232;
            if (equals)
            {
                // Null and empty paths count as equal, so a default object with "" matches one
                // whose path was decoded as null.
                if (string.IsNullOrEmpty(DefaultBitmapPath))
                {
                    equals = string.IsNullOrEmpty(other.DefaultBitmapPath);
                }
                else
                {
                    equals = DefaultBitmapPath == other.DefaultBitmapPath;
                }
            }

            if (equals)
            {
                // Null EDID matches only null EDID. Otherwise the arrays must hold the same bytes
                // in the same order, compared with SequenceEqual rather than by reference.
                if (HdmiInEdid == null)
                {
                    if (other.HdmiInEdid != null)
                    {
                        equals = false;
                    }
                }
                else if (other.HdmiInEdid == null)
                {
                    equals = false;
                }
                else
                {
                    equals = HdmiInEdid.SequenceEqual(other.HdmiInEdid);
                }
            }

            return equals;
        }

        /// <summary>
        /// Generates a hashcode for the current data object
        /// </summary>
        public override int GetHashCode()
        {
            // Starts from the base hash and folds each non-null member in as hash * 23 + member
            // hash. Null members are skipped rather than hashed. RS232 is left out, which never
            // makes two equal objects hash differently.
            var hashCode = base.GetHashCode();

            if (CaptureData != null)
                hashCode = (hashCode * 23) + CaptureData.GetHashCode();

            if (EncoderVideoOut != null)
                hashCode = (hashCode * 23) + EncoderVideoOut.GetHashCode();

            if (Multicast != null)
                hashCode = (hashCode * 23) + Multicast.GetHashCode();

            if (EncodingData != null)
                hashCode = (hashCode * 23) + EncodingData.GetHashCode();

            if (RTSP != null)
                hashCode = (hashCode * 23) + RTSP.GetHashCode();

            hashCode = (hashCode * 23) + Action.GetHashCode();

            if (Recording != null)
                hashCode = (hashCode * 23) + Recording.GetHashCode();

            if (DefaultBitmapPath != null)
                hashCode = (hashCode * 23) + DefaultBitmapPath.GetHashCode();

            // The EDID bytes are folded in only when the array has at least 16 of them; shorter
            // arrays add nothing to the hash. Equal arrays have equal lengths, so they always take
            // the same branch.
            if (HdmiInEdid != null && HdmiInEdid.Length >= 16)
            {
                var hdmiInEdidHashCode = 17;
                foreach (var edidByte in HdmiInEdid)
                {
                    hdmiInEdidHashCode = (hdmiInEdidHashCode * 23) + edidByte.GetHashCode();
                }
                hashCode = (hashCode * 23) + hdmiInEdidHashCode;
            }

            return hashCode;
        }

        /// <summary>
        /// Returns a simple string representation of the current data object
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();

            const string nullString = "null";
            builder.Append(base.ToString());

            builder.AppendLine("CaptureData:");
            builder.Append(CaptureData != null ? CaptureData.ToString() : nullString);

            builder.Append("HdmiInEdid: ");
            // Prints each byte as two upper-case hex digits followed by a space, so the bytes 0
            // and 255 give "00 FF ". Both a null array and an empty array print "None".
            if (HdmiInEdid == null || (HdmiInEdid != null && HdmiInEdid.Length == 0))
            {
                builder.Append("None");
            }
            else
            {
                foreach (byte s in HdmiInEdid)
                {
                    builder.Append(s.ToString("X2")).Append(" ");
                }
            }
            builder.AppendLine();

            builder.Append("DefaultBitmapPath: ").AppendLine(DefaultBitmapPath != null ? DefaultBitmapPath : nullString);

            builder.AppendLine("EncoderVideoOut:");
            builder.Append(EncoderVideoOut != null ? EncoderVideoOut.ToString() : nullString);

            builder.AppendLine("Multicast:");
            builder.Append(Multicast != null ? Multicast.ToString() : nullString);

            builder.AppendLine("EncodingData:");
            builder.Append(EncodingData != null ? EncodingData.ToString() : nullString);

            builder.AppendLine("RTSP:");
            builder.Append(RTSP != null ? RTSP.ToString() : nullString);

            builder.Append("Action: ").AppendLine(Action.ToString());

            builder.Append("Recording: ").AppendLine(Recording != null ? Recording.ToString() : nullString);

            builder.Append("Rs232: ").AppendLine(RS232 != null ? RS232.ToString() : nullString);

            return builder.ToString();
        }

        /// <summary>
        /// Creates a deep copy of the current data object
        /// </summary>
        public override object DeepClone()
        {
            return DeepClone(new EncoderSettingsData());
        }

        /// <summary>
        /// Fills the given instance rather than creating one, so the public DeepClone of a derived
        /// type can pass in its own instance; a null target gives null.
        /// </summary>
        protected EncoderSettingsData DeepClone(EncoderSettingsData obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return null;
            }

            // The base fields are copied into obj first, then each nested block is cloned. A null
            // block stays null, and so does a clone that does not cast back to the expected type.
            base.DeepClone(obj);
            obj.CaptureData = CaptureData != null ? CaptureData.DeepClone() as CaptureData : null;
            obj.EncoderVideoOut = EncoderVideoOut != null ? EncoderVideoOut.DeepClone() as EncoderVideoOutData : null;
            // Strings are immutable, so copying the reference is enough here, unlike the nested
            // blocks.
            obj.DefaultBitmapPath = DefaultBitmapPath;
            obj.Multicast = Multicast != null ? Multicast.DeepClone() as MulticastData : null;
            obj.EncodingData = EncodingData != null ? EncodingData.DeepClone() as EncodingData : null;
            obj.RTSP = RTSP != null ? RTSP.DeepClone() as RtspData : null;
            obj.Action = Action;
            obj.Recording = Recording != null ? Recording.DeepClone() as RecordingData : null;
            obj.RS232 = RS232 != null ? RS232.DeepClone() as RS232Data : null;

            // A new array is allocated and filled, so editing the clone's EDID bytes never touches
            // this object's array.
            if (HdmiInEdid != null)
            {
                obj.HdmiInEdid = new byte[HdmiInEdid.Length];
                Array.Copy(HdmiInEdid, obj.HdmiInEdid, HdmiInEdid.Length);
            }
            else
            {
                obj.HdmiInEdid = null;
            }

            return obj;
        }
    }
}
