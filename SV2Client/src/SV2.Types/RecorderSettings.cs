using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    /// <summary>
    /// Describes recording settings for serialize/deserialize purposes.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RecorderSettings : IEquatable<RecorderSettings>,
        IDeepCloneable
    {
        /// <summary>
        /// Upper bound of 180 for the I-frame interval when fragmented MP4 is used.
        /// </summary>
        public const int MaxFmp4IFrameInterval = 180;

        #region Construction
        public RecorderSettings()
        {
            // Reads the clock once so start and stop come from the same instant. Seconds are
            // dropped. For example, 14:37:52 gives a start of 14:37:00 and a stop of 15:37:00,
            // both with Kind Unspecified.
            var now = DateTime.Now;
            StartRecordingTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
            StopRecordingTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0).AddHours(1);
            // Domain starts empty, while RecordingPath and FileNamePrefix stay null until set.
            Domain = string.Empty;
        }

        #endregion //Construction

        #region Properties
        /// <summary>
        /// Gets or sets the recording path.
        /// </summary>
        /// <value>The recording path.</value>
        [DataMember]
        public string RecordingPath { get; set; }

        /// <summary>
        /// Gets or sets the domain.
        /// </summary>
        /// <value>The domain.</value>
        [DataMember]
        public string Domain { get; set; }

        /// <summary>
        /// Gets or sets the filename prefix.
        /// </summary>
        /// <value>The filename prefix.</value>
        [DataMember]
        public string FileNamePrefix { get; set; }

        /// <summary>
        /// Gets or sets the user action.
        /// </summary>
        [DataMember]
        public UserAction UserAction { get; set; }

        [DataMember]
        public bool IsRecordingScheduled { get; set; }

        /// <summary>
        /// Equality and hashing use StartRecordingTime and StopRecordingTime only when
        /// IsRecordingScheduled is true.
        /// </summary>
        [DataMember]
        public DateTime StartRecordingTime { get; set; }

        [DataMember]
        public DateTime StopRecordingTime { get; set; }

        /// <summary>
        /// True to limit the file duration, false otherwise.
        /// </summary>
        [DataMember]
        public bool LimitFileDuration { get; set; } = true;

        /// <summary>
        /// The maximum file duration.
        /// 30 minutes by default.
        /// </summary>
        [DataMember]
        public TimeSpan MaxFileDuration { get; set; } = TimeSpan.FromMinutes(30);

        /// <summary>
        /// The ID of the remote action button to which this recording is attached, if any.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ActionButtonID ActionButtonID { get; set; } = ActionButtonID.None;

        /// <summary>
        /// Get or set the file format.  MP4 is default.
        /// </summary>
        [DataMember(IsRequired = false)]
        public RecordingFileFormat FileFormat { get; set; } = RecordingFileFormat.MP4;

        /// <summary>
        /// Whether recording video format is fragmented MP4 (regular MP4 otherwise).
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool Fmp4Requested { get; set; }
        #endregion //Properties

        #region Operators
        /// <summary>
        /// Equality operator
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The <see cref="bool"/> equality result.</returns>
        public static bool operator ==(RecorderSettings left, RecorderSettings right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // The casts to object make these null tests compare references instead of calling this
            // operator again.
            if ((object)left == null || (object)right == null)
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Inequality operator
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The <see cref="bool"/> equality result.</returns>
        public static bool operator !=(RecorderSettings left, RecorderSettings right)
        {
            return !(left == right);
        }
        #endregion //Operators

        #region Equality members
        /// <summary>
        /// Determines whether the specified <see cref="RecorderSettings" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="RecorderSettings" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as RecorderSettings);
        }

        /// <summary>
        /// Determines whether the specified <see cref="RecorderSettings" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="RecorderSettings" /> to compare to this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="RecorderSettings" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(RecorderSettings other)
        {
            if ((object)other == null)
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

            // These fields are always compared. The fields checked below matter only under their
            // flags.
            var result = ((RecordingPath == other.RecordingPath) &&
                (FileNamePrefix == other.FileNamePrefix) &&
                (FileFormat == other.FileFormat) &&
                (Domain == other.Domain) &&
                (LimitFileDuration == other.LimitFileDuration) &&
                (UserAction == other.UserAction) &&
                (ActionButtonID == other.ActionButtonID) &&
                (IsRecordingScheduled == other.IsRecordingScheduled));

            // FileFormat is already known equal here, so both sides are MP4. Fmp4Requested is
            // ignored for every other format.
            if (result && (FileFormat == RecordingFileFormat.MP4))
            {
                result = (Fmp4Requested == other.Fmp4Requested);
            }

            // LimitFileDuration is already known equal, so MaxFileDuration counts only when both
            // sides limit duration.
            if (result && LimitFileDuration)
            {
                result = (MaxFileDuration == other.MaxFileDuration);
            }
            // When recording is not scheduled, start and stop times are ignored even if they
            // differ.
            if (result && IsRecordingScheduled)
            {
                result = (StartRecordingTime == other.StartRecordingTime) &&
                    (StopRecordingTime == other.StopRecordingTime);
            }

            return result;
        }
        #endregion //Equality members
        #region Object overrides

        /// <summary>
        /// Each conditional field is mixed in only when Equals would compare it, so equal settings
        /// hash alike. Keep both methods in step.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Null, empty and whitespace paths all hash to 0. Equals still tells them apart,
                // which only causes a collision.
                var result = string.IsNullOrWhiteSpace(RecordingPath) ? 0 : RecordingPath.GetHashCode();
                result = ((result << 2) | (result >> 30)) + (string.IsNullOrWhiteSpace(FileNamePrefix) ? 0 : FileNamePrefix.GetHashCode());
                result = ((result << 2) | (result >> 30)) + LimitFileDuration.GetHashCode();
                result = ((result << 2) | (result >> 30)) + UserAction.GetHashCode();
                result = ((result << 2) | (result >> 30)) + ActionButtonID.GetHashCode();
                result = ((result << 2) | (result >> 30)) + IsRecordingScheduled.GetHashCode();
                result = ((result << 2) | (result >> 30)) + FileFormat.GetHashCode();
                // When Domain is null, the lifted sum is null and result becomes 0, dropping every
                // field mixed in so far.
                result = (((result << 2) | (result >> 30)) + Domain?.GetHashCode()) ?? 0;
                if (FileFormat == RecordingFileFormat.MP4)
                {
                    result = ((result << 2) | (result >> 30)) + Fmp4Requested.GetHashCode();
                }
                else
                {
                    // The else branches still shift, so later fields are mixed at the same step
                    // count either way.
                    result = (result << 2) | (result >> 30);
                }
                if (LimitFileDuration)
                {
                    result = ((result << 2) | (result >> 30)) + MaxFileDuration.GetHashCode();
                }
                else
                {
                    result = (result << 2) | (result >> 30);
                }
                if (IsRecordingScheduled)
                {
                    result = ((result << 2) | (result >> 30)) + StartRecordingTime.GetHashCode();
                    result = ((result << 2) | (result >> 30)) + StopRecordingTime.GetHashCode();
                }
                else
                {
                    // Shifts by 4 in place of the two 2-bit steps taken when recording is
                    // scheduled.
                    result = (result << 4) | (result >> 28);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The placeholders are numbered out of order: {0} is the path and {8} is the domain.
            // Adding a field means updating both the text and the argument list. The "G" times use
            // the current culture despite the invariant provider.
            return string.Format(
                System.Globalization.CultureInfo.InvariantCulture
                , "User action = {3}, Action button ID = {5}, Path = {0}, Domain= {8}, " +
                "Filename prefix = {1} File format = {6} FMP4 option = {7}, File duration limit = {2}, " +
                "Scheduled Recording = {4}"
                , string.IsNullOrWhiteSpace(RecordingPath) ? "None" : RecordingPath
                , string.IsNullOrWhiteSpace(FileNamePrefix) ? "None" : FileNamePrefix
                , LimitFileDuration ? MaxFileDuration.ToString() : "None"
                , UserAction
                , IsRecordingScheduled ? "From " + 
                    StartRecordingTime.ToString("G") + 
                    " to " + StopRecordingTime.ToString("G") : "None"
                , ActionButtonID
                , FileFormat
                , Fmp4Requested
                , string.IsNullOrWhiteSpace(Domain) ? "None" : Domain
                );
        }
        #endregion //Object overrides

        #region ICloneable
        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public virtual object DeepClone()
        {
            return DeepClone(new RecorderSettings());
        }
        #endregion //ICloneable

        #region ISupportInitialize
        /// <summary>
        /// Serializers such as DataContractSerializer skip constructors and property initializers.
        /// This callback runs before members are read, so a payload with no FileFormat ends up MP4.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializing(StreamingContext context)
        {
            FileFormat = RecordingFileFormat.MP4; // default if no format is passed
        }
        #endregion //ISupportInitialize

        #region Implementation
        /// <summary>
        /// Performs a deep copy of the specified <see cref="RecorderSettings"/> to its relative.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>The specified <see cref="RecorderSettings"/> copied into its relative.</returns>
        protected RecorderSettings DeepClone(RecorderSettings obj)
        {
            // A null target returns null instead of throwing.
            if (obj == null)
            {
                return null;
            }

            // Strings are immutable, and DateTime and TimeSpan are values, so assigning copies the
            // state fully.
            obj.RecordingPath = RecordingPath;
            obj.Domain = Domain;
            obj.FileNamePrefix = FileNamePrefix;
            obj.FileFormat = FileFormat;
            obj.Fmp4Requested = this.Fmp4Requested;
            obj.LimitFileDuration = LimitFileDuration;
            obj.MaxFileDuration = MaxFileDuration;
            obj.UserAction = UserAction;
            obj.ActionButtonID = ActionButtonID;
            obj.IsRecordingScheduled = IsRecordingScheduled;
            obj.StartRecordingTime = StartRecordingTime;
            obj.StopRecordingTime = StopRecordingTime;
            return obj;
        }
        #endregion //Implementation
    }
}
