/*
 * Defines a pipeline module that carries device-wide settings and refuses every connection, with
 * its settings type nested inside it. The nested DecoderGlobalSettings holds the compositing
 * background colour, an optional failsafe stream and two on-screen display flags. Its equality
 * compares the failsafe stream only by its Uri, and its cloning sends the colour and the failsafe
 * through DeepCloneInferred.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Extensions;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder
{
	/// <summary>
	/// Settings for the Pipeline Settings device module.
	/// </summary>
	[Serializable][DataContract][Api(Description = "A PipelineSettings Pipeline module. This is a modude used to put global Pipeline settings.")]
	public class PipelineSettings : ModuleBase<PipelineSettings.DecoderGlobalSettings>
	{
        /// <summary>
        /// Returns false for every endpoint and module type, so this module cannot be wired to any
        /// other module.
        /// </summary>
        public override bool CanConnect(ModuleEndpoint endPoint, Type moduleType)
        {
            return false;
        }

        /// <summary>
        /// Hands a new PipelineSettings to the inherited DeepClone overload, so the copy keeps this
        /// exact type.
        /// </summary>
        public override object DeepClone() => DeepClone(new PipelineSettings());

        [DataContract][Api(Description = "The PipelineSettings global module settings. These settings are for all modules and will be applied globally on the device.")]
		public class DecoderGlobalSettings : IEquatable<DecoderGlobalSettings>, IDeepCloneable
		{
			#region Fields

			/// <summary>
			/// Defaults to opaque black: every colour channel is 0 and Alpha is 255.
			/// </summary>
			[DataMember]
			[ApiMember(Name = "BackgroundColor", Description = "The background color of the compositing surface. Default is black.")]
			public ArgbPixel BackgroundColor { get; set; } = new ArgbPixel { Red = 0, Green = 0, Blue = 0, Alpha = 255 };

			[DataMember][ApiMember(Name = "Failsafe", Description = "The failsafe stream if enabled by the user.")]
			public IStreamContent Failsafe { get; set; }

			[DataMember]
			[ApiMember(Name = "DisplayMediaNamesOnScreen", Description = "Boolean value indicating whether or not to show the media name on the screen. Default is false.")]
			public bool DisplayMediaNamesOnScreen { get; set; }

			[DataMember]
			[ApiMember(Name = "DisplayAudioIconOnScreen", Description = "Boolean value indicating whether or not to show the audio icon state on the screen. Default is false.")]
			public bool DisplayAudioIconOnScreen { get; set; }

			#endregion

			#region instance IEquatable implementation

			/// <summary>
			/// When left is null, the result is true only if right is also null; otherwise Equals
			/// decides.
			/// </summary>
			public static bool operator ==(DecoderGlobalSettings left, DecoderGlobalSettings right) => left?.Equals(right) ?? right is null;
			public static bool operator !=(DecoderGlobalSettings left, DecoderGlobalSettings right) => !(left == right);

			public override bool Equals(object obj) => Equals(obj as DecoderGlobalSettings);

			public bool Equals(DecoderGlobalSettings other)
			{
				if (other is null)
					return false;
				if (ReferenceEquals(this, other))
					return true;
				// The failsafe streams match when their Uris match. Two different failsafe objects
				// with the same Uri count as equal, two nulls are equal, and a null failsafe
				// equals a non-null one only if that one's Uri is null.
				return DisplayMediaNamesOnScreen == other.DisplayMediaNamesOnScreen
					&& DisplayAudioIconOnScreen == other.DisplayAudioIconOnScreen
					&& BackgroundColor == other.BackgroundColor
					&& Failsafe?.Uri == other.Failsafe?.Uri;
			}

			public override int GetHashCode()
			{
				var builder = new HashCodeBuilder(0);
				builder.Add(DisplayMediaNamesOnScreen);
				builder.Add(DisplayAudioIconOnScreen);
				builder.Add(BackgroundColor);
				builder.Add(Failsafe);
				return builder;
			}
			#endregion

			/// <summary>
			/// The two flags are assigned directly, while BackgroundColor and Failsafe go through
			/// DeepCloneInferred.
			/// </summary>
			public object DeepClone() => this == null ? (object)null : new DecoderGlobalSettings
			{
				DisplayMediaNamesOnScreen = DisplayMediaNamesOnScreen,
				DisplayAudioIconOnScreen = DisplayAudioIconOnScreen,
				BackgroundColor = BackgroundColor.DeepCloneInferred(),
				Failsafe = Failsafe.DeepCloneInferred()
			};
		}
	}
}
