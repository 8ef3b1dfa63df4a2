using System;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Extensions;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder
{
	#region LocalVideoOutSettings

	/// <summary>
	/// The settings of the <see cref="LocalVideoOut"/> Pipeline module.
	/// </summary>
	[Serializable]
	[DataContract]
	[ApiAttribute(Description = "The settings of the LocalVideoOut Pipeline module.")]
	public class LocalVideoOutSettings : IEquatable<LocalVideoOutSettings>, IDeepCloneable
	{
		/// <summary>
		/// The video output label.
		/// </summary>
		[DataMember( IsRequired = false, EmitDefaultValue = false, Name = "DeviceLabel" )]
		private string deviceLabel;
		[ApiMember(Name = "DeviceLabel", Description = "The video output label.")]
		public string DeviceLabel
		{
			get { return deviceLabel ?? $"{OutputIndex + 1}"; }
			set { deviceLabel = value; }
		}

		/// <summary>
		/// The video output index.
		/// </summary>
		[DataMember]
		[ApiMember( Name = "OutputIndex", Description = "The video output index.", IsRequired = true )]
		public int OutputIndex { get; set; }

		/// <summary>
		/// The video output rectangle in the <see cref="VideoLayout"/>
		/// space (in a normalized coordinate space: from 0.0 to 1.0). Default (0,0,1,1).
		/// </summary>
		[DataMember]
		[ApiMember( Name = "OrigLayoutRect", Description = "The video output rectangle in the VideoLayout space (in a normalized coordinate space: from 0.0 to 1.0). Default (0,0,1,1)." )]
		public RectangleDouble OrigLayoutRect { get; set; }

		/// <summary>
		/// Boolean value indicating whether or not the video output is enabled.
		/// </summary>
		[DataMember]
		[ApiMember(Name = "Enable", Description = "Boolean value indicating whether or not the video output is enabled.", IsRequired = true )]
		public bool Enable { get; set; }

		/// <summary>
		/// The video mode operation for the video output. Default is to use the attached monitor's preferred mode.
		/// </summary>
		[DataMember]
		[ApiMember(Name = "ModeOperation", Description = "The video mode operation for the video output. Default is to use the attached monitor's preferred mode.")]
		[ApiAllowableValues( "ModeOperation", typeof( VideoOutModeOperation ) )]
		public VideoOutModeOperation ModeOperation { get; set; }
		
		/// <summary>
		/// The video mode pixel format operation for the video output. Default is to use automatic mode (pixel format is detected
		/// and set based on the composited stream's pixel format).
		/// </summary>
		[DataMember]
		[ApiMember(Name = "PixelFormatModeOperation", Description = "The video mode pixel format operation for the video output. Default is to use automatic mode (pixel format is detected and set based on the composited stream's pixel format).")]
		[ApiAllowableValues("PixelFormatModeOperation", typeof(PixelFormatModeOperation))]
		public PixelFormatModeOperation PixelFormatModeOperation { get; set; }

		/// <summary>
		/// The forced video mode for this video output.
		/// Relevant only if the <see cref="ModeOperation"/> is <see cref="VideoOutModeOperation.UseExplicitVideoParameters"/>.
		/// </summary>
		[DataMember]
		[ApiMember( Name = "ForcedVideoOutMode", Description = "The forced video mode for this video output. Relevant only if the ModeOperation is UseExplicitVideoParameters.")]
		public VideoOutMode ForcedVideoOutMode { get; set; }

		#region object overrides

		/// <summary>
		/// Test for equality.
		/// </summary>
		/// <param name="left">The left operand.</param>
		/// <param name="right">The right operand.</param>
		/// <returns>Returns true if both operands are equal; false otherwise.</returns>
		public static bool operator ==( LocalVideoOutSettings left, LocalVideoOutSettings right )
		{
			// ReferenceEquals covers both operands being null. The casts to object keep the null
			// tests from calling this operator again and recursing.
			if( ReferenceEquals( left, right ) )
				return true;
			if( ( (object)left == null ) || ( (object)right == null ) )
				return false;
			return left.Equals( right );
		}

		/// <summary>
		/// Test for inequality.
		/// </summary>
		/// <param name="left">The left operand.</param>
		/// <param name="right">The right operand.</param>
		/// <returns>Returns false if both operands are equal; true otherwise.</returns>
		public static bool operator !=( LocalVideoOutSettings left, LocalVideoOutSettings right )
		{
			return !( left == right );
		}
		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/>, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals( object obj )
		{
			return this.Equals( obj as LocalVideoOutSettings );
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="Object" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public bool Equals( LocalVideoOutSettings other )
		{
			if( ReferenceEquals(this, other) )
				return true;
			if( ( (object)other == null ) || this.GetType() != other.GetType() )
				return false;

			// DeviceLabel is read through its getter, so an unset label on output index 0 compares
			// equal to an explicit label "1".
			bool equals=( this.DeviceLabel == other.DeviceLabel ) &&
						( this.OutputIndex == other.OutputIndex ) &&
						( this.OrigLayoutRect == other.OrigLayoutRect ) &&
						( this.Enable == other.Enable ) &&
						( this.ModeOperation == other.ModeOperation ) &&
						( PixelFormatModeOperation == other.PixelFormatModeOperation );

			// ModeOperation already matched above, so testing this side alone is enough. The
			// forced video mode only counts under explicit parameters, and null ForcedVideoOutMode
			// on both sides compares equal.
			if( equals && ( this.ModeOperation == VideoOutModeOperation.UseExplicitVideoParameters ) )
				equals = ( this.ForcedVideoOutMode?.VideoMode == other.ForcedVideoOutMode?.VideoMode );
			// The forced pixel format counts only under an explicit pixel format, independently of
			// the video mode check, so both parts of ForcedVideoOutMode may be compared.
			if( equals && ( PixelFormatModeOperation == PixelFormatModeOperation.UseExplicitPixelFormat ) )
				equals = ( this.ForcedVideoOutMode?.PixelFormat == other.ForcedVideoOutMode?.PixelFormat );
			return equals;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures such as a hash table.</returns>
		public override int GetHashCode()
		{
			// Properties are sorted by decreasing "order of uniqueness"
			var builder = new HashCodeBuilder();
			// The fields and conditions mirror Equals, so equal instances always hash alike.
			// Forced values are hashed only in the modes where Equals compares them.
			builder.Add( this.DeviceLabel );
			builder.Add( this.OutputIndex );
			builder.Add( this.OrigLayoutRect );
			builder.Add( this.Enable );
			builder.Add( this.ModeOperation );
			if( this.ModeOperation == VideoOutModeOperation.UseExplicitVideoParameters )
				builder.Add( this.ForcedVideoOutMode?.VideoMode );
			builder.Add( PixelFormatModeOperation );
			if( PixelFormatModeOperation == PixelFormatModeOperation.UseExplicitPixelFormat)
				builder.Add( ForcedVideoOutMode?.PixelFormat );
			// HashCodeBuilder is returned where an int is expected, so it converts implicitly to
			// the final hash.
			return builder;
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			// DeviceLabel goes through its getter, so an unset label prints as OutputIndex + 1,
			// e.g. index 2 prints "3".
			string result = $"DeviceLabel = {DeviceLabel} OutputIndex = {OutputIndex}, OrigLayoutRect = {OrigLayoutRect}, Enable = {Enable}";
			result += $", VideoOutMode Operation = {ModeOperation}";
			if( ModeOperation == VideoOutModeOperation.UseExplicitVideoParameters )
				result += $", Forced video mode = {ForcedVideoOutMode?.VideoMode}";
			result += $", PixelFormat Mode Operation = {PixelFormatModeOperation}";
			if( PixelFormatModeOperation == PixelFormatModeOperation.UseExplicitPixelFormat )
				result += $", Forced pixel format = {ForcedVideoOutMode?.PixelFormat}";
			return result;
		}

		#endregion

		#region IDeepCloneable Members

		/// <summary>
		/// Gets a copy of this instance.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		public virtual object DeepClone()
		{
			// Fills a fresh instance through the protected overload, so the copy rules live in one
			// place.
			return DeepClone( new LocalVideoOutSettings() );
		}

		/// <summary>
		/// Gets a copy of this instance.
		/// </summary>
		/// <param name="obj">The object instanceto receive the copy of the fields.</param>
		/// <returns>A copy of this instance.</returns>
		protected LocalVideoOutSettings DeepClone( LocalVideoOutSettings obj )
		{
			// A null target yields null rather than throwing.
			if( obj == null )
				return null;
			obj.DeviceLabel = this.DeviceLabel;
			obj.OutputIndex = this.OutputIndex;
			obj.OrigLayoutRect = this.OrigLayoutRect.DeepCloneInferred< RectangleDouble >();
			obj.Enable = this.Enable;
			obj.ModeOperation = this.ModeOperation;
			// ForcedVideoOutMode is copied only in the modes where it matters. Otherwise the
			// target keeps its own value, which is the constructor default for a new instance.
			if( ( ModeOperation == VideoOutModeOperation.UseExplicitVideoParameters ) &&
				( this.ForcedVideoOutMode != null ) )
			{
				obj.ForcedVideoOutMode = new VideoOutMode
				{
					VideoMode = this.ForcedVideoOutMode.VideoMode?.DeepClone() as VideoMode
				};
			}
			obj.PixelFormatModeOperation = PixelFormatModeOperation;
			// This tests the value just copied at the previous step, so that copy must come first.
			if( ( obj.PixelFormatModeOperation == PixelFormatModeOperation.UseExplicitPixelFormat ) &&
				( this.ForcedVideoOutMode != null ) )
			{
				// This reuses the VideoOutMode already built for the video mode, so setting the
				// pixel format does not drop the copied VideoMode.
				if( obj.ForcedVideoOutMode == null )
					obj.ForcedVideoOutMode = new VideoOutMode();
				obj.ForcedVideoOutMode.PixelFormat = this.ForcedVideoOutMode.PixelFormat;
			}
			return obj;
		}

		#endregion
	}

	#endregion
}
