using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using ServiceStack;

namespace SV2.Types.Decoder
{
	/// <summary>
	/// The VideoLayout Pipeline module.
	/// </summary>
    [Serializable]
    [DataContract]
    [Api("The VideoLayout Pipeline module.")]
    public class VideoLayout : ModuleBase<VideoLayoutSettings>, IInModules, IOutModules, IEquatable<VideoLayout>
    {
		/// <summary>
		/// The collection of modules connected at the input of the video layout module. 
		/// The Ins collection of a video layout can contain VideoPanel modules.
		/// </summary>
        [DataMember]
        [ApiMember(Name = "Ins", Description = "A collection of modules connected at the input of this module. The VideoLayout.Ins can be one or many VideoPanel modules.", AllowMultiple = true)]
        public List<IModule> Ins { get; set; } = new List<IModule>();
		

		/// <summary>
		/// The collection of modules connected at the output of the video layout module.
		/// The Outs collection of a video layout can contain LocalVideoOut modules only.
		/// </summary>
        [DataMember]
        [ApiMember(Name = "Outs", Description = "A collection of modules connected at the output of this module. The VideoLayout.Outs can be one or many LocalVideoOut modules.", AllowMultiple = true)]
        public List<IModule> Outs { get; set; } = new List<IModule>();


        /// <summary>
        /// Compare two structures.
        /// </summary>
        public static bool operator ==(VideoLayout left, VideoLayout right)
        {
			// If both sides are null the result is true. If only the left side is null the result
			// is false. Otherwise the check defers to Equals(VideoLayout).
			return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
		}


		/// <summary>
		/// Compare two structures.
		/// </summary>
		public static bool operator !=(VideoLayout left, VideoLayout right)
		{
			return !(left == right);
		}


		public override bool Equals(object obj)
		{
			// The as-cast yields null for any other type, so the result is false.
			return (Equals(obj as VideoLayout));
		}


		public override bool Equals(IModule obj)
		{
			return (Equals(obj as VideoLayout));
		}


		public bool Equals(VideoLayout other)
		{
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			if (ReferenceEquals(other, null))
			{
				return false;
			}

			// Equality rests only on the base state. Ins and Outs are not compared.
			return (base.Equals(other));
		}



		/// <summary>
		/// Both endpoints need the exact type, so a subclass of VideoPanel or LocalVideoOut is
		/// refused.
		/// </summary>
		public override bool CanConnect(ModuleEndpoint endPoint, Type moduleType)
		{
			return ((endPoint == ModuleEndpoint.In && moduleType == typeof(VideoPanel)) ||
					(endPoint == ModuleEndpoint.Out && moduleType == typeof(LocalVideoOut)));
		}


		public override object DeepClone()
		{
			return DeepClone(new VideoLayout());
		}
		

		/// <summary>
		/// This defers to the base, like Equals, so layouts that are equal share a hash code.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}


		public override string ToString()
		{
			// A null Ins or Outs is reported with a count of 0.
			return (base.ToString() + ", " +
				String.Format("Inputs ({0}) = {1}", Ins?.Count ?? 0, ModuleBase<VideoLayoutSettings>.FormatIDsFromModuleCollection(Ins)) + 
				String.Format("Outputs ({0}) = {1}", Outs?.Count ?? 0, ModuleBase<VideoLayoutSettings>.FormatIDsFromModuleCollection(Outs)));
		}
	}
}
