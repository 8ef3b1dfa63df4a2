/*
 * Holds how one video panel draws its source onto the layout: which normalized part of the source
 * to take, opacity, pivot, flip, scaling, processing amplification, stacking order and the
 * normalized destination rectangle. Defaults give the full source, fully opaque at 1000, scaled to
 * fit, over the whole layout. Equals, GetHashCode and ToString each cover all eight properties, so
 * any added property has to go into all of them and into DeepClone to keep equal instances hashing
 * alike and clones complete.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;

using SV2.Types.Utilities;

namespace SV2.Types.Decoder
{
    /// <summary>
    /// The Video Panel Settings.
    /// </summary>
    [Serializable]
	[DataContract]
	[Api("The Video Panel Settings.")]
	public class VideoPanelSettings : IEquatable<VideoPanelSettings>, IDeepCloneable
    {
        /// <summary>
        /// The portion of the source stream to use (in a normalized coordinate space: from 0.0 to 1.0).
        /// </summary>
        [DataMember]
        [ApiMember(Name = "SourceRegion", Description = "The portion of the source stream to use (in a normalized coordinate space: from 0.0 to 1.0).")]
        public RectangleDouble SourceRegion { get; set; } = RectangleDouble.Default;


        /// <summary>
        /// Video Panel opacity.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "Opacity", Description = "Used to set the opacity of the source when drawn on the processing surface. Integer between 0 and 1000. A value of 0 is completely transparent while a value of 1000 (default) is completely opaque.")]
        public int Opacity { get; set; } = 1000;


        /// <summary>
        /// Video panel pivot.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "Pivot", Description = "Defines how the source is to be pivoted when drawn on the processing surface. Default is None (0).")]
		[ApiAllowableValues("Pivot", typeof(Pivot))]
		public Pivot Pivot { get; set; }


        /// <summary>
        /// Video panel flip.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "Flip", Description = "Defines how the source is to be flipped when drawn on the processing surface. Default is Do not Flip.")]
		[ApiAllowableValues("Flip", typeof(Flip))]
		public Flip Flip { get; set; }


        /// <summary>
        /// Video panel scaling type.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "ScalingType", Description = "Defines the scaling to use on the source when drawn on the processing surface. Default is Scale to Fit.")]
		[ApiAllowableValues("ScalingType", typeof(ScalingType))]
		public ScalingType ScalingType { get; set; } = ScalingType.ScaleToFit;


        /// <summary>
        /// Video panel proc amp.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "ProcAmps", Description = "Defines the processor amplification on the source when drawn on the processing surface. Defaults are (Brightness = 500, Contrast = 500, Saturation = 500, and Hue = 0).")]
        public ProcAmps ProcAmps { get; set; } = new ProcAmps();


        /// <summary>
        /// Video panel ZOrder.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "ZOrder", Description = "Defines the source Z Order in the processing surface composition. Source content with a higher Z order is drawn over source content with a lower Z order. Default is zero (0).")]
		public int ZOrder { get; set; }


        /// <summary>
        /// Video panel layout rectangle.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "LayoutRect", Description = "Defines the destination rectangle of the source in the VideoLayout coordinate space (in a normalized coordinate space: from 0.0 to 1.0). Default (0,0,1,1).")]
        public RectangleDouble LayoutRect { get; set; } = RectangleDouble.Default;
       

        /// <summary>
        /// Compare two structures.
        /// </summary>
        public static bool operator ==(VideoPanelSettings left, VideoPanelSettings right)
		{
			// Two nulls are equal; a null left with a non-null right is unequal, and a non-null
			// left defers to Equals.
			return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
		}


		/// <summary>
		/// Compare two structures.
		/// </summary>
		public static bool operator !=(VideoPanelSettings left, VideoPanelSettings right)
		{
			return !(left == right);
		}


		public override bool Equals(object obj)
		{
			return (Equals(obj as VideoPanelSettings));
		}


		public bool Equals(VideoPanelSettings other)
		{
			// A reference match returns true before the null check, so comparing an instance with
			// itself never inspects its properties.
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			if (ReferenceEquals(other, null))
			{
				return false;
			}

			// All eight properties must match, and the chain stops at the first mismatch;
			// SourceRegion, ProcAmps and LayoutRect are compared with their own types' ==
			// operators.
			return ((SourceRegion == other.SourceRegion) &&
			(Opacity == other.Opacity) &&
			(Pivot == other.Pivot) &&
			(Flip == other.Flip) &&
			(ScalingType == other.ScalingType) &&
			(ProcAmps == other.ProcAmps) &&
			(ZOrder == other.ZOrder) &&
			(LayoutRect == other.LayoutRect));
		}


        public object DeepClone()
        {
            // ProcAmps and LayoutRect are copied through their own DeepClone; the remaining
            // properties are assigned as they are. No value is range-checked here, so an Opacity
            // outside 0 to 1000 is copied unchanged.
            return new VideoPanelSettings()
            {
                SourceRegion = SourceRegion,
                Opacity = Opacity,
                Pivot = Pivot,
                Flip = Flip,
                ScalingType = ScalingType,
                ProcAmps = ProcAmps.DeepClone() as ProcAmps,
                ZOrder = ZOrder,
                LayoutRect = LayoutRect.DeepClone() as RectangleDouble,
            };
        }


		public override int GetHashCode()
		{
			var builder = new HashCodeBuilder(0);
			builder.Add(SourceRegion);
			builder.Add(Opacity);
			builder.Add(Pivot);
			builder.Add(Flip);
			builder.Add(ScalingType);
			builder.Add(ProcAmps);
			builder.Add(ZOrder);
			builder.Add(LayoutRect);
			// The builder converts to int; it folds the same eight values Equals compares, in
			// declaration order.
			return builder;
		}


		public override String ToString()
		{
			// Only SourceRegion, Opacity, ZOrder and LayoutRect carry labels; Pivot, Flip,
			// ScalingType and ProcAmps follow unlabelled in that order, which differs from the
			// declaration order.
			return string.Format("SourceRegion:{0}, Opacity:{1}, ZOrder:{2}, LayoutRect:{3}, {4}, {5}, {6}, {7}",
								SourceRegion,
								Opacity,
								ZOrder,
								LayoutRect,
								Pivot,
								Flip,
								ScalingType,
								ProcAmps);
		}
	}
}
