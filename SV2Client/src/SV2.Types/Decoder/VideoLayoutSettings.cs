/*
 * Holds the VideoLayout module's options: whether to follow the source resolution (default true)
 * and the fixed latency settings (default FixedLatencySettings.DefaultSettings). Equality, the
 * hash code and DeepClone all cover exactly these two properties, so settings that compare equal
 * also hash alike. A clone gets its own latency settings object made by
 * FixedLatencySettings.DeepClone instead of the original's reference.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;

using SV2.Types.Utilities;

namespace SV2.Types.Decoder
{
    /// <summary>
    /// The VideoLayout module Settings.
    /// </summary>
    [Serializable]
    [DataContract]
    [Api("The VideoLayout module Settings.")]
    public class VideoLayoutSettings : IEquatable<VideoLayoutSettings>, IDeepCloneable
	{
        /// <summary>
        /// MatchSourceResolutionWhenPossible indicates whether or not to automatically match the video stream resolution when possible. Default value is TRUE.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ApiMember(Name = "MatchSourceResolutionWhenPossible", Description = "Boolean value indicating whether or not to automatically match the video stream resolution when possible. Default value is true.")]
        public bool MatchSourceResolutionWhenPossible { get; set; } = true;


        /// <summary>
        /// FixedLatencySettings specifies the layout's forced latency settings.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ApiMember(Name = "FixedLatencySettings", Description = "The layout's forced latency settings.")]
        public FixedLatencySettings FixedLatencySettings { get; set; } = FixedLatencySettings.DefaultSettings;


		/// <summary>
		/// Compare two structures.
		/// </summary>
		public static bool operator ==(VideoLayoutSettings left, VideoLayoutSettings right)
		{
			// Both null gives true; a null left with a non-null right gives false without calling
			// Equals.
			return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
		}


		/// <summary>
		/// Compare two structures.
		/// </summary>
		public static bool operator !=(VideoLayoutSettings left, VideoLayoutSettings right)
		{
			return !(left == right);
		}


		public override bool Equals(object obj)
		{
			return (Equals(obj as VideoLayoutSettings));
		}


		public bool Equals(VideoLayoutSettings other)
		{
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			if (ReferenceEquals(other, null))
			{
				return false;
			}

			// A null FixedLatencySettings on this side matches only a null on the other side;
			// non-null values are compared with their own Equals.
			return (MatchSourceResolutionWhenPossible == other.MatchSourceResolutionWhenPossible &&
				(FixedLatencySettings?.Equals(other.FixedLatencySettings) ?? other.FixedLatencySettings == null));
		}


		public override int GetHashCode()
		{
            var builder = new HashCodeBuilder(0);
            builder.Add(MatchSourceResolutionWhenPossible);
            builder.Add(FixedLatencySettings);
            // The returned builder converts to int; it folds the same two values that Equals
            // compares, so equal instances get equal hashes.
            return builder;
		}


        public override String ToString()
        {
            return String.Format("MatchSourceResolutionWhenPossible = {0}, FixedLatencySettings = {1}", 
                    MatchSourceResolutionWhenPossible, FixedLatencySettings);
        }


		public virtual object DeepClone()
		{
			return DeepClone(new VideoLayoutSettings());
		}
		

		/// <summary>
		/// Fills an instance supplied by the caller, which lets a derived type pass an instance of
		/// its own type; a null target yields null.
		/// </summary>
		protected VideoLayoutSettings DeepClone(VideoLayoutSettings obj)
		{
			// ReSharper disable once RedundantCast
			if (obj == (VideoLayoutSettings)null)
			{
				return null;
			}

			//	copy basic settings
			obj.MatchSourceResolutionWhenPossible = MatchSourceResolutionWhenPossible;
			// The cast keeps a null FixedLatencySettings as null in the copy.
			obj.FixedLatencySettings = (FixedLatencySettings)FixedLatencySettings?.DeepClone();
			return obj;
		}
	}
}
