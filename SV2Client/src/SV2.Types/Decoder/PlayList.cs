/*
 * Defines a pipeline module that holds an ordered list of PlayListItem entries, a friendly name
 * and one output, which CanConnect limits to a Decoder. Its Uri is derived from ModuleID under the
 * playlist scheme, and its PrettyUri is the same value. Equality combines the base module equality
 * with the name and an element-by-element comparison of the entries; Out is not compared.
 * DeepClone rebuilds the entry list by cloning each item, so the copy has its own list.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder
{
	/// <summary>
	/// Settings for the PlayList device module
	/// </summary>
    [Serializable][DataContract][Api(Description = "The PlayList Pipeline module.")]
    public class PlayList : ModuleBase<PlayListSettings>, IOutModule, IStreamItem
    {
		/// <summary>
		/// Starts with an empty list rather than null, because Equals, ToString and DeepClone all
		/// read PlaylistEntries.
		/// </summary>
		public PlayList() 
		{ 
			PlaylistEntries = new System.Collections.Generic.List<PlayListItem>();
		}
	
		#region properties implementation

		[DataMember]
		[ApiMember(Name = "Out", Description = "The module connected at the output of this module. The PlayList.Out can only be a Decoder module, or remains unconnected if it is used in a ScheduleItem.", IsRequired = true)]
        public IModule Out { get; set; }

        [DataMember]
        [ApiMember(Name = "FriendlyName", Description = "The PlayList friendly name.")]
        public string FriendlyName { get; set; }

        public Uri Uri => new Uri(string.Format("playlist://{0}", ModuleID));
		public Uri PrettyUri => Uri;
		public Uri EncoderUri => null;

        [DataMember]
        [ApiMember(Name = "PlaylistEntries", Description = "A collection of PlayListItem that this playlist should play.", AllowMultiple = true, IsRequired = true)]
        public System.Collections.Generic.List<PlayListItem> PlaylistEntries { get; set; }
        #endregion


        #region instance IEquatable implementation

        public static bool operator ==(PlayList left, PlayList right) => ReferenceEquals(left, right) || !ReferenceEquals(left, null) && left.Equals(right);
        public static bool operator !=(PlayList left, PlayList right) => !(left == right);

		public override bool Equals(object obj) => Equals(obj as PlayList);
		/// <summary>
		/// Performs the null, reference and exact-type checks, then hands off to the typed
		/// overload, which repeats them before comparing fields.
		/// </summary>
		public override bool Equals(IModule other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (GetType() != other.GetType())
				return false;
			return Equals(other as PlayList);
		}
		public bool Equals(PlayList other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (GetType() != other.GetType())
				return false;
            // SequenceEqual compares the entries pairwise with PlayListItem.Equals, so order
            // matters: the list [A, B] does not equal [B, A]. Out is not part of equality.
            return base.Equals(other)
                && FriendlyName == other.FriendlyName
                && PlaylistEntries.SequenceEqual(other.PlaylistEntries);
        }
		public override int GetHashCode()
		{
			var builder = new HashCodeBuilder(base.GetHashCode());
			// A null or whitespace name is left out of the hash; Equals still compares names
			// exactly, so such names only share a hash.
			if (!string.IsNullOrWhiteSpace(FriendlyName))
				builder.Add(FriendlyName);
			builder.Add(PlaylistEntries);
			return builder;
		}
		public override string ToString()
		{
            var playList = PlaylistEntries.ToString();
            return base.ToString() + string.Format(CultureInfo.InvariantCulture, ", PlayList Name : {0}, Output : {1}, PlayList Items = {2}",
				string.IsNullOrWhiteSpace(FriendlyName) ? "None" : FriendlyName,
				Out?.ModuleID.ToString() ?? "None",
				playList);
		}
		#endregion

		public override object DeepClone() => DeepClone(new PlayList());
		/// <summary>
		/// Only the Out endpoint is accepted, and only for the exact Decoder type, because the
		/// comparison is with == typeof rather than an assignability check.
		/// </summary>
		public override bool CanConnect(ModuleEndpoint endPoint, Type moduleType) => endPoint != ModuleEndpoint.None && endPoint == ModuleEndpoint.Out && moduleType == typeof(Decoder);

		protected PlayList DeepClone(PlayList obj)
		{
			if (obj == null)
				return null;

			// The base module fields are copied before the name and the entries.
			base.DeepClone(obj);

			obj.FriendlyName = this.FriendlyName;
            // A new list is created so the clone never shares its list with this playlist. Each
            // entry is cloned on its own, and as PlayListItem adds null if an entry's clone is of
            // another type.
            obj.PlaylistEntries = new System.Collections.Generic.List<PlayListItem>();
		    foreach (var item in PlaylistEntries)
		    {
                obj.PlaylistEntries.Add(item.DeepClone() as PlayListItem);
            }

			return obj;
		}
	}
}
