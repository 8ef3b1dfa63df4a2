using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using ServiceStack;

using SV2.Types.Extensions;

namespace SV2.Types.Decoder
{
	using SV2.Types.Decoder.Extensions;

	/// <summary>
	/// A Pipeline to be used with a Garvevik 6100 Series Decoder device.
	/// This configuration will be continuously rendered by the device 
	/// until a new configuration is sent.
	/// <para>see Garvevik 6100 Series.html, section "Audio/video processing pipeline"</para>
	/// </summary>
	[Serializable]
	[DataContract]
	[Api("Device Audio/Video processing pipeline configuration. See the Garvevik 6100 Series documentation (Garvevik 6100 Series.html), sections \"Audio/video processing pipeline\" and \"Garvevik 6100 Series decoder devices pipeline\" for more information.")]
	public class Pipeline : PipelineBase, IDeepCloneable
	{
		public object DeepClone()
		{
            // Copying is delegated to the base static DeepClone into a fresh Pipeline.
            var clone = new Pipeline();
            DeepClone(this, clone);

            return clone;
		}
	}

	/// <summary>
	/// Equality comparer for pipelines.
	/// </summary>
	public class PipelineEqualityComparer : IEqualityComparer<Pipeline>
	{
		/// <summary>
		/// Gets or sets the pre comparison action.
		/// </summary>
		/// <value>
		/// The pre comparison action.
		/// </value>
		public Action<Pipeline> PreComparisonAction { get; set; }

		/// <summary>
		/// Clone and prepare provided pipeline for comparison.
		/// </summary>
		/// <param name="src">The source.</param>
		public Pipeline PrepareForComparison(Pipeline src)
		{
			// Without a PreComparisonAction the original instance is returned unchanged, with no
			// clone and no prune.
			var clone = src;

			if ((PreComparisonAction != null) &&
				(src != null))
			{
				// The action and Prune work on a clone so the caller's pipeline is never mutated
				// by comparison.
				clone = src?.DeepCloneInferred();
				PreComparisonAction(clone);

				// Pruning after the action removes modules the action disabled before the
				// pipelines are compared.
				clone?.Prune();
			}

			return clone;
		}

		/// <summary>
		/// The equals.
		/// </summary>
		/// <param name="x">The first object to compare. </param>
		/// <param name="y">The second object to compare. </param>
		/// <returns>
		/// The <see cref="bool"/>.
		/// </returns>
		public bool Equals(Pipeline x, Pipeline y)
		{
			return ReferenceEquals(x, null) ? ReferenceEquals(y, null) : PrepareForComparison(x).Equals(PrepareForComparison(y));
		}

		/// <summary>
		/// The get hash code.
		/// </summary>
		/// <param name="obj">The object to make a hash code from. </param>
		/// <returns>
		/// The hash code. The <see cref="int"/>.
		/// </returns>
		public int GetHashCode(Pipeline obj)
		{
			// Hashing uses the same preparation as Equals so that equal pipelines hash alike. A
			// null pipeline gives 0.
			return PrepareForComparison(obj)?.GetHashCode() ?? 0;
		}
	}
}
