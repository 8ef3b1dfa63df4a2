/*
 * Describes a video mode by frame size, frame rate and interlacing. It supports value equality, a
 * hash that fits that equality, and an ordering on size and then rate. A fresh instance starts
 * with non-null FrameSize and FrameRate, but callers may set either to null. Equals, GetHashCode,
 * ToString and DeepClone all allow for that, while the ordering operators do not.
 */
using ServiceStack;
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace SV2.Types
{
	[Serializable]
	[DataContract]
	[Api("Video mode basic characteristics.")]
	public class VideoMode : IEquatable<VideoMode>, IDeepCloneable
	{
		/// <summary>
		/// The non-null defaults let a new instance be compared, hashed and printed without first
		/// having its parts assigned.
		/// </summary>
		public VideoMode()
		{
			FrameSize = new Size();
			FrameRate = new FrameRate();
		}

		#region Properties

		/// <summary>
		/// Gets or sets the video frame size.
		/// </summary>
		/// <value>The frame size, in pixels.</value>
		[DataMember]
		[ApiMember(Name = "FrameSize", Description = "Video frame size, in pixels.")]
		public Size FrameSize { get; set; }

		/// <summary>
		/// Gets or sets the video frame rate.
		/// </summary>
		/// <value>The frame rate, in frames per second.</value>
		[DataMember]
		[ApiMember(Name = "FrameRate", Description = "Video frame rate, in frames per second.")]
		public FrameRate FrameRate { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="VideoMode"/> is interlaced.
		/// </summary>
		/// <value><c>true</c> if interlaced; otherwise, <c>false</c>.</value>
		[DataMember]
		[ApiMember(Name = "IsInterlaced", Description = "Boolean value indicating whether or not the video mode is interlaced.")]
		public bool IsInterlaced { get; set; }
		#endregion

		#region Equals/Operators/Hash

		public static bool operator ==(VideoMode left, VideoMode right)
		{
			if (ReferenceEquals(left, right))
			{
				return true;
			}

			if ((object)left == null || (object)right == null)
			{
				return false;
			}
			
			return left.Equals(right);
		}

		public static bool operator !=(VideoMode left, VideoMode right)
		{
			return !(left == right);
		}

		/// <summary>
		/// Orders by width, then height, then frame rate, and ignores IsInterlaced. For example,
		/// 1280x720 at 60 compared with 1920x1080 at 30 is decided by width alone, 1280 &lt; 1920,
		/// so the result is true. Both operands and their FrameSize must be non-null, since they
		/// are dereferenced without checks.
		/// </summary>
		public static bool operator <(VideoMode left, VideoMode right)
		{
			if (left.FrameSize.Width == right.FrameSize.Width)
			{
				if (left.FrameSize.Height == right.FrameSize.Height)
				{
					return left.FrameRate < right.FrameRate;
				}
				else
				{
					return left.FrameSize.Height < right.FrameSize.Height;
				}

			}

			return left.FrameSize.Width < right.FrameSize.Width;
		}


		/// <summary>
		/// Mirrors the &lt; operator with the same width, height, then rate precedence, and with
		/// the same non-null requirement on both operands.
		/// </summary>
		public static bool operator >(VideoMode left, VideoMode right)
		{
			if (left.FrameSize.Width == right.FrameSize.Width)
			{
				if (left.FrameSize.Height == right.FrameSize.Height)
				{
					return left.FrameRate > right.FrameRate;
				}
				else
				{
					return left.FrameSize.Height > right.FrameSize.Height;
				}

			}

			return left.FrameSize.Width > right.FrameSize.Width;
		}
			   		
		public override bool Equals(object obj)
		{
			return Equals(obj as VideoMode);
		}

		public bool Equals(VideoMode other)
		{
			if ((object)other == null)
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			if (this.GetType() != other.GetType())
			{
				return false;
			}

			// Size and FrameRate are compared with their own == operators. Unlike the ordering
			// operators, IsInterlaced takes part here.
			return FrameSize == other.FrameSize && this.FrameRate == other.FrameRate && IsInterlaced == other.IsInterlaced;
		}

		public override int GetHashCode()
		{
			// The rotate-and-add steps may overflow int. Unchecked lets them wrap instead of
			// throwing.
			unchecked // Overflow is fine, just wrap
			{
				// A null part adds 0 to the hash, which matches Equals treating two null parts as
				// equal.
				int hash = FrameSize == null ? 0 : FrameSize.GetHashCode();

				hash = (hash << 2 | hash >> 30) + (this.FrameRate == null ? 0 : this.FrameRate.GetHashCode());
				hash = (hash << 2 | hash >> 30) + this.IsInterlaced.GetHashCode();
				return hash;
			}
		}
		#endregion


		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Frame size = {0}, Frame rate = {1} interlaced = {2}",
				FrameSize == null ? "missing!" : FrameSize.ToString(), this.FrameRate == null ? "missing!" : this.FrameRate.ToString(), IsInterlaced);
		}

		#region Public methods

		/// <summary>
		/// Makes a copy of this instance.
		/// </summary>
		/// <returns>VideoMode copy.</returns>
		public virtual object DeepClone()
		{
			// The initializer replaces the instances made by the constructor, so a null part stays
			// null in the copy. The parts are cloned through their own DeepClone methods, and the
			// "as" casts give null if those return another type.
			var vm = new VideoMode
			{
				FrameSize = (this.FrameSize == null) ? null : FrameSize.DeepClone() as Size,
				FrameRate = (this.FrameRate == null) ? null : this.FrameRate.DeepClone() as FrameRate,
				IsInterlaced = this.IsInterlaced,
			};
			return vm;
		}
		#endregion
	}
}
