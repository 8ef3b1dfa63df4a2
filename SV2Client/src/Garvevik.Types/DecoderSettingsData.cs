/*
 * Extends DeviceSettingsData with decoder settings: a DecodeStreamData and a StreamAction per
 * DecodeStreamId, the video-out canvas, and fail-safe options. Equality treats FailsafeDelay as
 * meaningful only while EnableFailsafe is true, and GetHashCode follows the same rule. Both
 * dictionaries have private setters, are assigned only in the constructor and are used without
 * null checks throughout. DeepClone runs the base copy first, then refills them in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Garvevik.Types
{
    [ProtoBuf.ProtoContract]
    public class DecoderSettingsData : DeviceSettingsData, IEquatable<DecoderSettingsData>
    {
        public DecoderSettingsData()
        {
            // The dictionaries are created here, and this class assigns them nowhere else; Equals,
            // GetHashCode, ToString and DeepClone rely on that by using them without null checks.
            StreamDataByStreamId = new Dictionary<DecodeStreamId, DecodeStreamData>();
            DecoderVideoOut = new DecoderVideoOutData();
            ActionByStreamId = new Dictionary<DecodeStreamId, StreamAction>();
        }

        [ProtoBuf.ProtoMember(1)]
        public Dictionary<DecodeStreamId, DecodeStreamData> StreamDataByStreamId { get; private set; }

        [ProtoBuf.ProtoMember(2)]
        public DecoderVideoOutData DecoderVideoOut { get; set; }

        [ProtoBuf.ProtoMember(3)]
        public Dictionary<DecodeStreamId, StreamAction> ActionByStreamId { get; private set; }

        [ProtoBuf.ProtoMember(4)]
        public bool EnableFailsafe { get; set; }

        [ProtoBuf.ProtoMember(5)]
        public int FailsafeDelay { get; set; }

        public static bool operator ==(DecoderSettingsData left, DecoderSettingsData right)
        {
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }
            return left.Equals(right);
        }

        public static bool operator !=(DecoderSettingsData left, DecoderSettingsData right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DecoderSettingsData);
        }

        public bool Equals(DecoderSettingsData other)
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

            // Base fields, video-out data and the fail-safe flag are compared first; the delay is
            // left out here and checked only below.
            bool isEqual = base.Equals(other) &&
                DecoderVideoOut == other.DecoderVideoOut &&
                EnableFailsafe == other.EnableFailsafe;

            // Dictionary comparison
            if (isEqual)
            {
                // Entries are compared pairwise in enumeration order through SequenceEqual, so
                // matching content listed in a different order counts as unequal.
                isEqual = StreamDataByStreamId.SequenceEqual(other.StreamDataByStreamId);
            }

            if (isEqual)
            {
                isEqual = ActionByStreamId.SequenceEqual(other.ActionByStreamId);
            }

            // With fail-safe off the delay is ignored; for example, EnableFailsafe false with
            // delays 500 and 0 still compares equal.
            if (isEqual && EnableFailsafe)
            {
                isEqual = (FailsafeDelay == other.FailsafeDelay);
            }

            return isEqual;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            if (DecoderVideoOut != null)
            {
                hash = hash * 23 + DecoderVideoOut.GetHashCode();
            }

            // Only the entry counts are hashed, not the content, which stays in line with Equals,
            // because dictionaries that compare equal always have the same count.
            hash = hash * 23 + StreamDataByStreamId.Count.GetHashCode();
            hash = hash * 23 + ActionByStreamId.Count.GetHashCode();
            hash = hash * 23 + EnableFailsafe.GetHashCode();
            // Adds the delay only when fail-safe is on, mirroring Equals, so objects that differ
            // only in an ignored delay also hash alike.
            if (EnableFailsafe)
            {
                hash = hash * 23 + FailsafeDelay.GetHashCode();
            }

            return hash;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToString());
            sb.Append("Canvas size: ");


            // Prints only the canvas size of the video-out data and guards against either level
            // being null.
            if ((DecoderVideoOut != null) && (DecoderVideoOut.CanvasSize != null))
            {
                sb.Append(DecoderVideoOut.CanvasSize.ToString());
            }
            else
            {
                sb.Append("null");
            }

            foreach (var streamPair in StreamDataByStreamId)
            {
                sb.Append("Stream id: ").AppendLine(streamPair.Key.ToString());
                sb.Append(streamPair.Value != null ? streamPair.Value.ToString() : "null ");
            }

            foreach (KeyValuePair<DecodeStreamId, StreamAction> entry in ActionByStreamId)
            {
                sb.Append("Stream id: ").AppendLine();
                sb
                    .Append(entry.Key.ToString()).Append(": ")
                    .AppendLine(entry.Value.ToString());
            }

            sb.Append("Enable Fail-safe: ").AppendLine(EnableFailsafe.ToString());
            // The delay is printed whether or not fail-safe is enabled.
            sb.Append("Fail-safe delay: ").Append(FailsafeDelay.ToString()).AppendLine(" ms");

            return sb.ToString();
        }

        public override object DeepClone()
        {
            return DeepClone(new DecoderSettingsData());
        }

        /// <summary>
        /// Fills obj after the base class has copied its own fields into it.
        /// </summary>
        protected DecoderSettingsData DeepClone(DecoderSettingsData obj)
        {
            if (obj == null)
            {
                return null;
            }

            base.DeepClone(obj);

            // Clears first because the target's dictionaries cannot be replaced from outside the
            // constructor and may already hold entries, and Add throws on a key that is already
            // present.
            obj.StreamDataByStreamId.Clear();
            foreach (var streamDataPair in StreamDataByStreamId)
            {
                obj.StreamDataByStreamId.Add(
                    streamDataPair.Key,
                    (streamDataPair.Value != null) ?
                        streamDataPair.Value.DeepClone() as DecodeStreamData : null);
            }

            obj.ActionByStreamId.Clear();
            foreach (var actionPair in ActionByStreamId)
            {
                // Actions are copied as they are, with no cloning.
                obj.ActionByStreamId.Add(actionPair.Key, actionPair.Value);
            }

            // The video-out data is deep-cloned, so the copy's canvas can change independently of
            // the source.
            obj.DecoderVideoOut = DecoderVideoOut != null ? DecoderVideoOut.DeepClone() as DecoderVideoOutData : null;
            obj.EnableFailsafe = EnableFailsafe;
            obj.FailsafeDelay = FailsafeDelay;

            return obj;
        }
    }
}
