/*
 * Describes one output video mode as a VideoMode plus a PixelFormat that defaults to Unknown.
 * Equality needs the same runtime type and both values, while the < and > operators order by
 * VideoMode alone. So two instances differing only in pixel format are neither less nor greater
 * than each other, yet still unequal.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;

using SV2.Types.Extensions;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder
{
    /// <summary>
    /// Output Video mode characteristics.
    /// </summary>
    [Serializable]
    [DataContract]
    [Api("Output Video mode characteristics.")]
    public class VideoOutMode : IEquatable<VideoOutMode>, IDeepCloneable
    {
        /// <summary>
        /// Video Mode pixel format.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "PixelFormat", Description = "Video Mode pixel format.")]
		[ApiAllowableValues("PixelFormat", typeof(PixelFormat))]
		public PixelFormat PixelFormat { get; set; } = PixelFormat.Unknown;


        /// <summary>
        /// Video mode.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "VideoMode", Description = "Video Mode.", IsRequired = true)]
        public VideoMode VideoMode { get; set; }


        public static bool operator ==(VideoOutMode left, VideoOutMode right)
        {
			return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
		}


        public static bool operator !=(VideoOutMode left, VideoOutMode right)
        {
			return !(left == right);
		}


        /// <summary>
        /// Both operands are dereferenced, so a null on either side throws NullReferenceException;
        /// PixelFormat plays no part in the ordering.
        /// </summary>
        public static bool operator <(VideoOutMode left, VideoOutMode right)
        {
            return (left.VideoMode < right.VideoMode);
        }


        public static bool operator >(VideoOutMode left, VideoOutMode right)
        {
            return (left.VideoMode > right.VideoMode);
        }


        public override bool Equals(object obj)
		{
			return (Equals(obj as VideoOutMode));
		}


		public bool Equals(VideoOutMode other)
		{
            if (ReferenceEquals(this, other))
			{
				return true;
			}

			if (ReferenceEquals(other, null))
			{
				return false;
			}

            // An instance of a derived type never equals a plain VideoOutMode, even when both
            // values match.
            if (GetType() != other.GetType())
            {
                return false;
            }

            return (VideoMode == other.VideoMode && PixelFormat == other.PixelFormat);
		}


        public override int GetHashCode()
        {
            var builder = new HashCodeBuilder(0);
            builder.Add(VideoMode);
            builder.Add(PixelFormat);
            // The builder converts to int and folds the same two values Equals compares, keeping
            // equal instances on equal hashes.
            return builder;
        }


        public override string ToString()
        {
            return String.Format("Video mode: {0}, PixelFormat = {1}", VideoMode, PixelFormat);
        }


		public virtual object DeepClone()
		{
            // VideoMode is cloned through DeepCloneInferred, and PixelFormat is copied over.
            return new VideoOutMode()
            {
				VideoMode = VideoMode.DeepCloneInferred(),
                PixelFormat = PixelFormat
            };
		}
	}
}
