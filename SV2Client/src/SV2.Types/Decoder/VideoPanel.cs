using System;
using System.Runtime.Serialization;
using System.Reflection;

using ServiceStack;

namespace SV2.Types.Decoder
{
	/// <summary>
	/// A VideoPanel Pipeline module.
	/// </summary>
	[Serializable]
    [DataContract]
    [Api("A VideoPanel Pipeline module.")]
	public class VideoPanel : ModuleBase<VideoPanelSettings>, IInModule, IOutModule, IEquatable<VideoPanel>
	{
		/// <summary>
		/// The module connected at the input of the video panel module. 
		/// The In module of a video panel can be a Decoder or TextLine module.
		/// </summary>
		[DataMember]
		[ApiMember(Name = "In", Description = "The module connected at the input of this module. The VideoPanel.In can be either a Decoder or TextLine module.")]
		public IModule In { get; set; }


		/// <summary>
		/// The module connected at the output of the video panel module. 
		/// The Out module of a video panel can be a VideoLayout module.
		/// </summary>
		[DataMember]
		[ApiMember(Name = "Out", Description = "The module connected at the output of this module. The VideoPanel.Out can be a VideoLayout module.")]
		public IModule Out { get; set; }


        public static bool operator ==(VideoPanel left, VideoPanel right)
		{
			// If both sides are null the result is true. If only the left side is null the result
			// is false. Otherwise the check defers to Equals(VideoPanel).
			return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
		}


		public static bool operator !=(VideoPanel left, VideoPanel right)
		{
			return !(left == right);
		}


		/// <summary>
		/// Determine whether or not the specified object is a match with the current VideoPanel instance.
		/// </summary>
		/// <param name="obj">The object to compare</param>
		/// <returns>True if the objects match, otherwise false</returns>
		public override bool Equals(object obj)
		{
			// The as-cast yields null for a non-VideoPanel, so the result is false.
			return (Equals(obj as VideoPanel));
		}


		/// <summary>
		/// Determine whether or not the specified object is a match with the current VideoPanel instance.
		/// </summary>
		/// <param name="obj">The object to compare</param>
		/// <returns>True if the objects match, otherwise false</returns>
		public override bool Equals(IModule obj)
		{
			return (Equals(obj as VideoPanel));
		}


		/// <summary>
		/// Determine whether or not the specified VideoPanel is a match with the current VideoPanel instance.
		/// </summary>
		/// <param name="other">The VideoPanel instance to compare</param>
		/// <returns>True if the two objects are a match, otherwise false</returns>
		public bool Equals(VideoPanel other)
		{
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			if (ReferenceEquals(other, null))
			{
				return false;
			}

			// Only the base state is compared. The connected In and Out modules do not affect
			// equality.
			return (base.Equals(other));
		}


		public override bool CanConnect(ModuleEndpoint endPoint, Type moduleType)
		{
			// The input accepts any type assignable to IVideoSource, including derived types. The
			// output accepts VideoLayout only by exact type. The GetTypeInfo call on moduleType
			// runs only for the In endpoint.
			return ((endPoint == ModuleEndpoint.In && typeof(IVideoSource).GetTypeInfo().IsAssignableFrom(moduleType.GetTypeInfo())) ||
					(endPoint == ModuleEndpoint.Out && moduleType == typeof(VideoLayout)));
		}


		public override object DeepClone()
		{
			return DeepClone(new VideoPanel());
		}


		/// <summary>
		/// This matches Equals, which also defers to the base, so equal panels hash equally.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}


		public override string ToString()
		{
			// In and Out are formatted through their own ToString, and a null module renders as an
			// empty string.
			return (base.ToString() + ", " +
				String.Format("Input = {0}, ", In) +
				String.Format("Output = {0}", Out));
		}
	}
}
