/*
 * Configures a local preview of encoder inputs: whether it is on, which source or layout it shows,
 * cycle timing, optional audio, and where the title and input legend appear. Equality and hashing
 * are conditional. A value that has no effect under the current flags, such as the cycle duration
 * outside Cycle mode or the title while it is hidden, is left out of both, so Equals and
 * GetHashCode agree. ToString gives a culture-independent summary, and DeepClone copies every
 * field onto a new instance.
 */
using SV2.Helpers;
using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    [Serializable]
    [DataContract]
    public class EncoderLocalPreview : IEquatable<EncoderLocalPreview>, IDeepCloneable
    {
        /// <summary>
        /// Only Cycle makes CycleDuration take part in equality and hashing.
        /// </summary>
        public enum Mode
        {
            HDMI1,
            HDMI2,
            HDMI3,
            HDMI4,
            Tile,
            Cycle
        }

        /// <summary>
        /// Hidden removes Title from equality and hashing; any other position includes it.
        /// </summary>
        public enum TextPosition
        {
            Hidden,
            TopLeft,
            TopCenter,
            TopRight,
            MiddleLeft,
            MiddleCenter,
            MiddleRight,
            BottomLeft,
            BottomCenter,
            BottomRight
        }

        public EncoderLocalPreview()
        {
        }

        /// <summary>
        /// Sets only the title. Every other property keeps its initializer default: Tile mode, a
        /// three-second cycle, title at TopCenter and legend at BottomRight.
        /// </summary>
        public EncoderLocalPreview(string title)
        {
            Title = title;
        }

        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember(IsRequired = false)]
        public UserAction UserAction { get; set; }

        [DataMember(IsRequired = false)]
        public ActionButtonID ActionButtonID { get; set; } = ActionButtonID.None;

        [DataMember]
        public Mode PreviewMode { get; set; } = Mode.Tile;

        [DataMember]
        public TimeSpan CycleDuration { get; set; } = TimeSpan.FromSeconds(3);

        [DataMember]
        public bool IncludeAudio { get; set; }

        [DataMember]
        public int AudioInputPortIndex { get; set; }

        [DataMember]
        public string Title { get; set; } = string.Empty;

        [DataMember]
        public TextPosition TitlePosition { get; set; } = TextPosition.TopCenter;

        [DataMember]
        public TextPosition VideoInputLegendPosition { get; set; } = TextPosition.BottomRight;

        #region Equality

        public static bool operator ==(EncoderLocalPreview left, EncoderLocalPreview right)
        {
            if (ReferenceEquals(left, right)) return true;
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null)) return false;

            return left.Equals(right);
        }

        public static bool operator !=(EncoderLocalPreview left, EncoderLocalPreview right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EncoderLocalPreview);
        }

        public bool Equals(EncoderLocalPreview other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            if (GetType() != other.GetType()) return false;

            // These six are always compared. The remaining fields are checked below only when a
            // flag that both sides share makes them matter. For example, two disabled previews,
            // one in HDMI1 mode and one in Tile mode, are equal, because PreviewMode is compared
            // only while IsEnabled is true.
            var equals = IsEnabled == other.IsEnabled &&
                         UserAction == other.UserAction &&
                         ActionButtonID == other.ActionButtonID &&
                         IncludeAudio == other.IncludeAudio &&
                         TitlePosition == other.TitlePosition &&
                         VideoInputLegendPosition == other.VideoInputLegendPosition;

            if (equals && IncludeAudio)
                equals = AudioInputPortIndex == other.AudioInputPortIndex;

            if (equals && TitlePosition != TextPosition.Hidden)
                equals = Title == other.Title;

            // Enabled previews must share a mode, and in Cycle mode they must also share a
            // duration. A 3 s cycle and a 5 s cycle make two previews unequal only when both are
            // enabled and cycling.
            if (equals)
                if (IsEnabled)
                {
                    equals = PreviewMode == other.PreviewMode;
                    if (equals)
                        if (PreviewMode == Mode.Cycle)
                            equals = CycleDuration == other.CycleDuration;
                }

            return equals;
        }

        /// <summary>
        /// Adds each conditional field under the same condition Equals uses, so instances that
        /// Equals treats as equal produce the same value. Each step shifts left by two, ORs in the
        /// shift right by 30, then adds the next part.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = IsEnabled.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + UserAction.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + ActionButtonID.GetHashCode();

            if (IsEnabled)
            {
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + PreviewMode.GetHashCode();
                if (PreviewMode == Mode.Cycle)
                    hashCode = ((hashCode << 2) | (hashCode >> 30)) + CycleDuration.GetHashCode();
            }

            hashCode = ((hashCode << 2) | (hashCode >> 30)) + IncludeAudio.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + TitlePosition.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + VideoInputLegendPosition.GetHashCode();

            if (IncludeAudio)
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + AudioInputPortIndex.GetHashCode();

            if (TitlePosition != TextPosition.Hidden)
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + Title.GetHashCode();

            return hashCode;
        }

        #endregion

        #region ToString

        /// <summary>
        /// Invariant culture keeps number formatting fixed across locales. CycleDuration is printed
        /// as total seconds, 3 for the default, and every field is printed whether or not it is in
        /// effect.
        /// </summary>
        public override string ToString() => string.Format(
            System.Globalization.CultureInfo.InvariantCulture,
            "{0}, User action = {1}, Action button ID = {2}, Mode {3}, Delay {4} s, {5}, from port {6}. " +
            "Title \"{7}\" with position {8}. Legend position is {9}",
            IsEnabled ? "Enabled" : "Disabled", UserAction, ActionButtonID, PreviewMode, CycleDuration.TotalSeconds,
            IncludeAudio ? "with audio" : "without audio", AudioInputPortIndex,
            Title, TitlePosition, VideoInputLegendPosition);

        #endregion

        #region Implementation of ICloneable

        public virtual object DeepClone()
        {
            return DeepClone(new EncoderLocalPreview());
        }

        /// <summary>
        /// A null target returns null instead of throwing. Otherwise every field, including those
        /// Equals ignores, is copied and the target is returned.
        /// </summary>
        protected EncoderLocalPreview DeepClone(EncoderLocalPreview obj)
        {
            if (obj == (EncoderLocalPreview)null)
                return null;

            obj.IsEnabled = IsEnabled;
            obj.UserAction = UserAction;
            obj.ActionButtonID = ActionButtonID;
            obj.PreviewMode = PreviewMode;
            obj.CycleDuration = CycleDuration;
            obj.IncludeAudio = IncludeAudio;
            obj.AudioInputPortIndex = AudioInputPortIndex;
            obj.Title = Title;
            obj.TitlePosition = TitlePosition;
            obj.VideoInputLegendPosition = VideoInputLegendPosition;
            return obj;
        }

        #endregion
    }


}
