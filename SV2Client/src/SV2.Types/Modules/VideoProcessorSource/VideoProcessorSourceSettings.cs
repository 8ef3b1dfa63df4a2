/*
 * Describes how one source is placed and processed in the output: source, destination and clipping
 * rectangles, scaling, frame-rate division, opacity, pivot, flip, stacking order, an optional
 * synchronization group and processing amplifier values. Every property takes part in Equals,
 * GetHashCode and ToString. Null rectangles and a null ProcAmps are handled as absent values.
 * DeepClone clones the rectangles and ProcAmps through their own DeepClone and copies the rest
 * directly.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace SV2.Types
{

    [DataContract, Serializable]
    public class VideoProcessorSourceSettings : IEquatable<VideoProcessorSourceSettings>, IDeepCloneable
    {
        #region constructors
        public VideoProcessorSourceSettings()
        {
            // The three rectangles are left null. ToString reads a null source region as all of
            // the source, a null destination as all of the destination, and a null clipping region
            // as none.
            ScalingType = ScalingType.ScaleToFitAllContent;
            FrameRateDividerMode = FrameRateDividerMode.Automatic;
            FrameRateDivider = 1;
            SourceOpacity = 1000;
            Pivot = Pivot.None;
            Flip = Flip.None;
            ZOrder = 0;
            SynchronizationGroupID = null;
            // Target-typed new gives every fresh instance an empty ProcAmps, so ToString does not
            // print Missing! for it.
            ProcAmps = new();
        }
        #endregion

        #region Properties
        [DataMember]
        public Rectangle SourceRegion { get; set; }
        [DataMember]
        public Rectangle DestinationRegion { get; set; }
        [DataMember]
        public Rectangle DestinationClippingRegion { get; set; }
        [DataMember]
        public ScalingType ScalingType { get; set; }
        /// <summary>
        /// ToString prints 1 as all frames and any other value N as 1 every N; for example, 2 shows
        /// as 1 every 2.
        /// </summary>
        [DataMember]
        public int FrameRateDivider { get; set; }
        [DataMember]
        public FrameRateDividerMode FrameRateDividerMode { get; set; }
        /// <summary>
        /// ToString prints 0 as transparent and 1000 (the constructor default) as opaque; any other
        /// value, such as 500, prints as the number.
        /// </summary>
        [DataMember]
        public int SourceOpacity { get; set; }
        [DataMember]
        public Pivot Pivot { get; set; }
        [DataMember]
        public Flip Flip { get; set; }
        [DataMember]
        public int ZOrder { get; set; }
        /// <summary>
        /// Null means no synchronization group; it adds 0 to the hash and prints as None.
        /// </summary>
        [DataMember]
        public int? SynchronizationGroupID { get; set; }
        [DataMember]
        public ProcAmps ProcAmps { get; set; }
        #endregion

        #region Operators
        public static bool operator ==(VideoProcessorSourceSettings left, VideoProcessorSourceSettings right)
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

        public static bool operator !=(VideoProcessorSourceSettings left, VideoProcessorSourceSettings right)
        {
            return !(left == right);
        }
        #endregion

        #region Overridden object's members
        public override bool Equals(object obj)
        {
            return Equals(obj as VideoProcessorSourceSettings);
        }

        /// <summary>
        /// Every member takes part, including ZOrder and the synchronization group, so a change to
        /// any one of them makes the settings unequal.
        /// </summary>
        public bool Equals(VideoProcessorSourceSettings other)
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
            return  SourceRegion == other.SourceRegion && // SourceRegion may be null, if null, value is DestinationRegion
                    DestinationRegion == other.DestinationRegion &&
                    DestinationClippingRegion == other.DestinationClippingRegion && // DestinationClippingRegion may be null, if null, no cropping
                    ScalingType == other.ScalingType &&
                    FrameRateDivider == other.FrameRateDivider &&
                    FrameRateDividerMode == other.FrameRateDividerMode &&
                    SourceOpacity == other.SourceOpacity &&
                    Pivot == other.Pivot &&
                    Flip == other.Flip &&
                    ZOrder == other.ZOrder &&
                    SynchronizationGroupID == other.SynchronizationGroupID &&
                    ProcAmps == other.ProcAmps;
        }

        public override int GetHashCode()
        {
            // Do not use HashCode.Combine https://learn.microsoft.com/en-us/dotnet/api/system.hashcode.combine#remarks
            var hashCode = SourceRegion?.GetHashCode() ?? 0;
            // Null rectangles and a null ProcAmps each add 0, so settings whose reference members
            // are all null hash only on their value fields.
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + (DestinationRegion?.GetHashCode() ?? 0);
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + (DestinationClippingRegion?.GetHashCode() ?? 0);
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + ScalingType.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + FrameRateDivider.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + FrameRateDividerMode.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + SourceOpacity.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + Pivot.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + Flip.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + ZOrder.GetHashCode();
            // A null group adds 0; a set group adds its int hash.
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + (SynchronizationGroupID == null ? 0 : SynchronizationGroupID.GetHashCode());
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + (ProcAmps?.GetHashCode() ?? 0);

            return hashCode;
        }

        public override string ToString()
        {
            // Divider mode values other than Manual and Automatic print as Unknown, and a null
            // ProcAmps prints as Missing!.
            return string.Format(
                CultureInfo.InvariantCulture,
                "Source region = {0}, Destination region = {1}, Destination clipping = {2}, Scaling = {3}, Frame rate divider = {4}, Divider Mode = {5}, Transparency = {6}, Pivot = {7}, Flip = {8}, Z Order = {9}, Sync ID = {10}, ProcAmps = {11}",
                SourceRegion?.ToString() ?? "all source", DestinationRegion?.ToString() ?? "all destination", DestinationClippingRegion?.ToString() ?? "none",
                ScalingType, FrameRateDivider != 1 ? "1 every " + FrameRateDivider.ToString() : "all frames", FrameRateDividerMode == FrameRateDividerMode.Manual ? "Manual" : (FrameRateDividerMode == FrameRateDividerMode.Automatic ? "Automatic" : "Unknown"),
                SourceOpacity == 0 ? "transparent" : (SourceOpacity == 1000 ? "opaque" : SourceOpacity.ToString()), Pivot, Flip, ZOrder, SynchronizationGroupID?.ToString() ?? "None",
                ProcAmps?.ToString() ?? "Missing!");
        }

        #endregion

        public virtual object DeepClone()
        {
            return DeepClone(new VideoProcessorSourceSettings());
        }

        protected VideoProcessorSourceSettings DeepClone(VideoProcessorSourceSettings obj)
        {
            if(obj is null)
            {
                return null;
            }

            // Each rectangle is replaced by the result of its own DeepClone, cast back with as. A
            // null region stays null, and a result of any other type would also become null.
            obj.SourceRegion = SourceRegion?.DeepClone() as Rectangle;
            obj.DestinationRegion = DestinationRegion?.DeepClone() as Rectangle;
            obj.DestinationClippingRegion = DestinationClippingRegion?.DeepClone() as Rectangle;
            obj.ScalingType = ScalingType;
            obj.FrameRateDivider = FrameRateDivider;
            obj.FrameRateDividerMode = FrameRateDividerMode;
            obj.SourceOpacity = SourceOpacity;
            obj.Pivot = Pivot;
            obj.Flip = Flip;
            obj.ZOrder = ZOrder;
            // int? is a value type, so this assignment copies the group ID directly.
            obj.SynchronizationGroupID = SynchronizationGroupID;
            // ProcAmps follows the same clone-and-cast pattern as the rectangles.
            obj.ProcAmps = ProcAmps?.DeepClone() as ProcAmps;

            return obj;
        }
    }
}
