/*
 * Extends the device information in DeviceInfoData with a decoder-wide state, fail-safe info and a
 * per-stream dictionary of DecodeStreamInfoPair values, and tags the device as a decoder. Equals
 * asks the base class first, then compares the dictionaries entry by entry, then the state and
 * fail-safe info. GetHashCode, ToString and DeepClone likewise start from the base result and add
 * the decoder members, so base and derived logic have to change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Garvevik.Types
{
    using DeviceType = SV2.Types.DeviceType;

    [ProtoBuf.ProtoContract]
    public class DecoderInfoData : DeviceInfoData, IEquatable<DecoderInfoData>
    {
        public DecoderInfoData()
        {
            // Sets the inherited DeviceType so every new instance is tagged as a decoder; a clone
            // is tagged too, because DeepClone starts from a new DecoderInfoData.
            DeviceType = DeviceType.Decoder;
            InfoByStreamId = new Dictionary<DecodeStreamId, DecodeStreamInfoPair>();
            FailsafeInfo = new DecoderFailsafeInfo();
        }

        [ProtoBuf.ProtoMember(1)]
        public DecoderState State { get; set; }

        /// <summary>
        /// The setter is private, so in code only this class can replace the dictionary; callers
        /// add and remove entries on the existing one.
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        public Dictionary<DecodeStreamId, DecodeStreamInfoPair> InfoByStreamId { get; private set; }

        [ProtoBuf.ProtoMember(3)]
        public DecoderFailsafeInfo FailsafeInfo { get; set; }

        public static bool operator ==(DecoderInfoData left, DecoderInfoData right)
        {
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }
            return left.Equals(right);
        }

        public static bool operator !=(DecoderInfoData left, DecoderInfoData right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DecoderInfoData);
        }

        public bool Equals(DecoderInfoData other)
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

            // Base fields are checked first, and the dictionary walk runs only when they match.
            var ret = base.Equals(other);

            if (ret)
            {
                // Two null dictionaries count as equal; a null one against a non-null one counts
                // as unequal.
                if (InfoByStreamId == null)
                {
                    ret = (other.InfoByStreamId == null);
                }
                else
                {
                    if (other.InfoByStreamId == null)
                    {
                        ret = false;
                    }
                    else
                    {
                        // SequenceEqual compares the KeyValuePair entries in enumeration order,
                        // using Equals on each key and value, so the two dictionaries are equal
                        // only when they list the same entries in the same order.
                        ret = InfoByStreamId.SequenceEqual(other.InfoByStreamId);
                    }
                }
            }

            return ret &&
                State == other.State &&
                FailsafeInfo == other.FailsafeInfo;
        }


        /// <summary>
        /// Starts from the base hash, adds State and FailsafeInfo, then folds in each key and value
        /// in enumeration order; a null value adds 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            hash = hash * 23 + State.GetHashCode();

            if (FailsafeInfo != null)
            {
                hash = hash * 23 + FailsafeInfo.GetHashCode();
            }

            if (InfoByStreamId != null)
            {
                foreach (var decodingInfo in InfoByStreamId)
                {
                    hash = hash * 23 + decodingInfo.Key.GetHashCode();
                    hash = hash * 23 + (decodingInfo.Value != null ? decodingInfo.Value.GetHashCode() : 0);
                }
            }

            return hash;
        }

        /// <summary>
        /// After the base text and the global state, lists each stream id together with the text of
        /// its pair.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToString());

            sb.Append("Global state: ").AppendLine(State.ToString());

            if (InfoByStreamId != null)
            {
                foreach (var decodingInfo in InfoByStreamId)
                {
                    sb.Append("StreamId: ").AppendLine(decodingInfo.Key.ToString());
                    sb.Append("Stream info: ").AppendLine(decodingInfo.Value != null ? decodingInfo.Value.ToString() : "null");
                }
            }

            sb.Append("Fail-safe: ").Append(FailsafeInfo != null ? FailsafeInfo.ToString() : "null");
            return sb.ToString();
        }

        public override object DeepClone()
        {
            return DeepClone(new DecoderInfoData());
        }

        /// <summary>
        /// Lets the base class copy its own fields into obj before the decoder members are filled
        /// in.
        /// </summary>
        protected DecoderInfoData DeepClone(DecoderInfoData obj)
        {
            if (obj == null)
            {
                return null;
            }

            base.DeepClone(obj);
            obj.State = State;
            obj.FailsafeInfo = (FailsafeInfo != null) ? (FailsafeInfo.DeepClone() as DecoderFailsafeInfo) : null;

            if (InfoByStreamId != null)
            {
                // Builds a new dictionary instead of filling the target's, so any entries already
                // in obj are dropped; values are deep clones of the source pairs, and keys are
                // added as they are.
                obj.InfoByStreamId = new Dictionary<DecodeStreamId, DecodeStreamInfoPair>();
                foreach (var decodingInfo in InfoByStreamId)
                {
                    obj.InfoByStreamId.Add((decodingInfo.Key), (decodingInfo.Value != null) ? (decodingInfo.Value.DeepClone() as DecodeStreamInfoPair) : null);
                }
            }
            else
            {
                // A null source dictionary stays null in the copy.
                obj.InfoByStreamId = null;
            }

            return obj;
        }
    }
}
