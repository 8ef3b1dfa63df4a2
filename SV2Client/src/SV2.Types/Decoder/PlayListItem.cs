/*
 * Represents one playlist entry: a stream content paired with how long to play it, with Duration
 * starting at zero. Equality compares the content through static object.Equals and the durations
 * directly. Cloning copies the duration and clones the content through DeepCloneInferred.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Extensions;

namespace SV2.Types.Decoder
{
	/// <summary>
	/// Settings for a single item in the PlayList
	/// </summary>
    [Serializable][DataContract][Api(Description = "A PlayList single item.")]
    public class PlayListItem  : IEquatable<PlayListItem>, IDeepCloneable
	{
		public PlayListItem() { Duration = TimeSpan.FromSeconds(0); }

		#region properties implementation

		[DataMember]
		[ApiMember(Name = "StreamContent", Description = "The Stream content in this PlayList item. The PlayListItem.StreamContent can either be a FileReader or a NetReceiver module.")]
        public IStreamContent StreamContent { get; set; }

		[DataMember]
        [ApiMember(Name = "Duration", Description = "The PlayList item playback timespan duration.")]
        public TimeSpan Duration { get; set; }
		#endregion

		#region instance IEquatable implementation

		public static bool operator ==(PlayListItem left, PlayListItem right) => ReferenceEquals(left, right) || left is object && left.Equals(right);
		public static bool operator !=(PlayListItem left, PlayListItem right) => !(left == right);

		public override bool Equals(object obj) => Equals(obj as PlayListItem);
		public bool Equals(PlayListItem other)
		{
			if (other is null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (GetType() != other.GetType())
				return false;
			// object.Equals treats two null contents as equal and one null as unequal; otherwise
			// it calls the content's own Equals override.
			return Equals(StreamContent, other.StreamContent)
				&& Duration == other.Duration;
		}
		public override int GetHashCode()
		{
			// A null content contributes 0. The value is shifted left by 2, ORed with itself
			// shifted right by 30, then the Duration hash is added. For example, a content hash of
			// 1 becomes 4 plus the Duration hash.
			var hash = StreamContent?.GetHashCode() ?? 0;
			hash = ((hash << 2) | (hash >> 30)) + Duration.GetHashCode();
			return hash;
		}
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, " StreamContent = {0}, Duration = {1}",
			StreamContent?.ToString() ?? "None",
			Duration.ToString());
		#endregion

		public virtual object DeepClone() => DeepClone(new PlayListItem());

		protected PlayListItem DeepClone(PlayListItem obj)
		{
			if (obj == null)
				return null;
			// A null StreamContent stays null in the copy because of the ?. operator.
			obj.StreamContent = StreamContent?.DeepCloneInferred();
			obj.Duration = Duration;
			return obj;
		}
	}
}
