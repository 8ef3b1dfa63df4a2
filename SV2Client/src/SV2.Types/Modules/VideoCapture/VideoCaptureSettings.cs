/*
 * Holds the per-capture options: user action, pixel format, EDID handling, an action button and an
 * optional periodic snapshot setup. The snapshot period, format and width matter only when
 * EnablePeriodicSnapshot is set, and Equals, GetHashCode and ToString all skip them otherwise, so
 * two settings that differ only in unused snapshot values compare equal. DeepClone still copies
 * every field, including inactive snapshot values. A deserialization hook gives EDIDOverride a
 * value before any members are read.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace SV2.Types
{
    [DataContract, Serializable]
    public class VideoCaptureSettings : IEquatable<VideoCaptureSettings>, IDeepCloneable
    {
        #region constructors

        public VideoCaptureSettings()
        {
            // These defaults apply only to objects built in code. Data contract deserialization
            // does not call this constructor, which is why OnDeserializing sets EDIDOverride
            // separately.
            UserAction = UserAction.Stop;
            PixelFormat = PixelFormat.YUV420_8bits;
            EDIDOverride = string.Empty;
            DisableEDIDPassThrough = false;
            ActionButtonID = ActionButtonID.Invalid;
            EnablePeriodicSnapshot = false;
            SnapshotPeriod = TimeSpan.FromSeconds(2);
            SnapshotFormat = ImageFileFormat.PNG;
            SnapshotWidth = 192;
        }

        #endregion

        #region Properties


        [DataMember]
        public UserAction UserAction { get; set; }

        [DataMember]
        public PixelFormat PixelFormat { get; set; }

        /// <summary>
        /// An empty or whitespace value is treated as no override: ToString prints it as None and
        /// GetHashCode gives it 0.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string EDIDOverride { get; set; }
        [DataMember(IsRequired = false)]
        public bool DisableEDIDPassThrough { get; set; }

        [DataMember(IsRequired = false)]
        public ActionButtonID ActionButtonID { get; set; }

        /// <summary>
        /// Enables or disables periodic snapshot taking on capture
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool EnablePeriodicSnapshot { get; set; }

        /// <summary>
        /// Period between two snapshot taking
        /// </summary>
        [DataMember(IsRequired = false)]
        public TimeSpan SnapshotPeriod { get; set; }

        /// <summary>
        /// Format for periodic snapshot (do not use RAW)
        /// </summary>
        [DataMember(IsRequired = false)]
        public ImageFileFormat SnapshotFormat { get; set; }

        /// <summary>
        /// Width of the periodic snapshot
        /// </summary>
        [DataMember(IsRequired = false)]
        public uint SnapshotWidth { get; set; }

        #endregion

        #region Operators
        public static bool operator ==(VideoCaptureSettings left, VideoCaptureSettings right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (left is null || right is null)
            {
                return false;
            }

            return left.Equals(right);
        }

        public static bool operator !=(VideoCaptureSettings left, VideoCaptureSettings right)
        {
            return !(left == right);
        }
        #endregion

        #region Overridden object's members
        public override bool Equals(object obj)
        {
            return Equals(obj as VideoCaptureSettings);
        }

        /// <summary>
        /// Six fields are always compared. The three snapshot fields join the comparison only when
        /// periodic snapshots are enabled.
        /// </summary>
        public bool Equals(VideoCaptureSettings other)
        {
            // More performant than just GetType()
            if (other is null)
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

            // Check and escape early if any difference to improve performance
            bool result = UserAction == other.UserAction &&
                          PixelFormat == other.PixelFormat &&
                          EDIDOverride == other.EDIDOverride &&
                          DisableEDIDPassThrough == other.DisableEDIDPassThrough &&
                          ActionButtonID == other.ActionButtonID &&
                          EnablePeriodicSnapshot == other.EnablePeriodicSnapshot;

            // If result is still true here, both sides share the same EnablePeriodicSnapshot
            // value, so checking only this instance's flag is enough. For example, two disabled
            // settings with periods of 2 s and 5 s still compare equal.
            if (result && EnablePeriodicSnapshot)
            {
                result = SnapshotPeriod == other.SnapshotPeriod &&
                         SnapshotFormat == other.SnapshotFormat &&
                         SnapshotWidth == other.SnapshotWidth;
            }

            return result;
        }

        public override int GetHashCode()
        {
            // Do not use HashCode.Combine https://learn.microsoft.com/en-us/dotnet/api/system.hashcode.combine#remarks
            var hashCode = UserAction.GetHashCode();
            // Each step shifts the running value left by two, ORs in its top two bits and adds the
            // next field's hash, so the order of the fields changes the result.
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + PixelFormat.GetHashCode();
            // Null, empty and whitespace overrides all add 0. Strings that Equals tells apart may
            // therefore share a hash here, which hashing allows.
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + (string.IsNullOrWhiteSpace(EDIDOverride) ? 0 : EDIDOverride.GetHashCode());
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + DisableEDIDPassThrough.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + ActionButtonID.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + EnablePeriodicSnapshot.GetHashCode();
            // Mirrors the conditional comparison in Equals: snapshot fields enter the hash only
            // when snapshots are enabled, so settings that Equals treats as equal always hash the
            // same.
            if (EnablePeriodicSnapshot)
            {
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + SnapshotPeriod.GetHashCode();
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + SnapshotFormat.GetHashCode();
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + SnapshotWidth.GetHashCode();
            }

            return hashCode;
        }

        public override string ToString()
        {
            string result = string.Format(CultureInfo.InvariantCulture, "User action = {0}, Pixel format = {1}, EDID override = {2}, disable EDID pass through = {3}, Action button = {4}, Periodic snapshot = {5}", UserAction, PixelFormat, string.IsNullOrWhiteSpace(EDIDOverride) ? "None" : EDIDOverride, DisableEDIDPassThrough, ActionButtonID, EnablePeriodicSnapshot);

            if (EnablePeriodicSnapshot)
            {
                // Invariant culture fixes how the TimeSpan period is written; the default period
                // prints as 00:00:02.
                result += string.Format(CultureInfo.InvariantCulture, ", period = {0}, Format = {1}, Width = {2}", SnapshotPeriod, SnapshotFormat, SnapshotWidth);
            }

            return result;
        }
        #endregion

        public virtual object DeepClone()
        {
            // Copies into a fresh instance; a subclass overriding this can pass its own type to
            // the protected overload.
            return DeepClone(new VideoCaptureSettings());
        }

        /// <summary>
        /// Data contract deserialization does not run the constructor, and this hook runs before
        /// any members are read. When the payload has no EDIDOverride, the property therefore ends
        /// up empty rather than null.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializing(StreamingContext context)
        {
            EDIDOverride = string.Empty;
        }

        /// <summary>
        /// Copies every field, snapshot values included even when snapshots are disabled, so
        /// turning snapshots back on in the clone restores the original period, format and width. A
        /// null target returns null.
        /// </summary>
        protected VideoCaptureSettings DeepClone(VideoCaptureSettings obj)
        {
            if (obj == null)
            {
                return null;
            }
            obj.UserAction = UserAction;
            obj.PixelFormat = PixelFormat;
            obj.EDIDOverride = EDIDOverride;
            obj.DisableEDIDPassThrough = DisableEDIDPassThrough;
            obj.ActionButtonID = ActionButtonID;
            obj.EnablePeriodicSnapshot = EnablePeriodicSnapshot;
            obj.SnapshotPeriod = SnapshotPeriod;
            obj.SnapshotFormat = SnapshotFormat;
            obj.SnapshotWidth = SnapshotWidth;

            return obj;
        }
    }
}
