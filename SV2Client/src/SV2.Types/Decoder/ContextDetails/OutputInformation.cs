using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Extensions;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    /// <summary>
    /// Detailed information about a device's output.
    /// </summary>
    [Serializable]
    [DataContract]
    [Api( Description = "Information about a device's audio/video output." )]
    public class OutputInformation : IEquatable<OutputInformation>,
                                     IDeepCloneable
    {
#region Properties

#region Public Properties
        /// <summary>
        /// Gets or sets the device label.
        /// </summary>
        /// <value>
        /// The device label.
        /// </value>
        [DataMember]
        [ApiMember( 
            Name = nameof( DeviceLabel ), 
            Description = "Device output label." )]
        public string DeviceLabel { get; set; }

        /// <summary>
        /// Gets or sets the Index of the port.
        /// </summary>
        /// <value>
        /// The index of the port.
        /// </value>
        [DataMember]
        [ApiMember(
            Name = nameof( PortIndex ), 
            Description = "Index of the output port.")]
        public int PortIndex { get; set; }

        /// <summary>
        /// Gets or sets the AV support combination.
        /// </summary>
        /// <value>
        /// The AV support combination.
        /// </value>
        [DataMember]
        [ApiMember( 
            Name = nameof( AVSupport ), 
            Description = "Supported signals of this output." )]
        [ApiAllowableValues( nameof( AVSupport ), typeof(AVCombination ) )]
        public AVCombination AVSupport { get; set; }

        /// <summary>
        /// Gets or sets the AV presence combination.
        /// </summary>
        /// <value>
        /// The AV presence combination.
        /// </value>
        [DataMember]
        [ApiMember(
            Name = nameof( AVPresence ), 
            Description = "Present and available signals on this output." )]
        [ApiAllowableValues( nameof( AVPresence ), typeof(AVCombination ) )]
        public AVCombination AVPresence { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer.
        /// </summary>
        /// <value>
        /// The manufacturer.
        /// </value>
        [DataMember( IsRequired = false )]
        [ApiMember(
            Name = nameof( Manufacturer ), 
            Description = "Manufacturer of the attached monitor." )]
        public string Manufacturer { get; set; }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        [DataMember( IsRequired = false )]
        [ApiMember(
            Name = nameof( Model ), 
            Description = "Model of the attached monitor." )]
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is HDCP capable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is HDCP capable; otherwise, <c>false</c>.
        /// </value>
        [DataMember( IsRequired = false )]
        [ApiMember(
            Name = nameof( IsHDCPCapable ),
            Description = "Value indicating whether or not the monitor supports HDCP." )]
        public bool IsHDCPCapable { get; set; }

        /// <summary>
        /// Gets or sets the HDMI revision.
        /// </summary>
        /// <value>
        /// The HDMI revision.
        /// </value>
        [DataMember(IsRequired = false)]
        [ApiMember(
            Name = nameof(HdmiRevision),
            Description = "HDMI revision of the attached monitor.")]
        public string HdmiRevision { get; set; }

        /// <summary>
        /// Gets or sets the video mode.
        /// </summary>
        /// <value>
        /// The video mode.
        /// </value>
        [DataMember(IsRequired = false)]
        [ApiMember(
            Name = nameof(VideoMode),
            Description = "Current Video mode.")]
        public VideoMode VideoMode { get; set; }

        /// <summary>
        /// Gets or sets the supported video parameters.
        /// </summary>
        /// <value>
        /// The supported video parameters.
        /// </value>
        [DataMember(IsRequired = false)]
        [ApiMember(
            Name = nameof(SupportedVideoParameters), 
            Description = "List of supported video parameters.", 
            AllowMultiple = true )]
        public IEnumerable<VideoParameters> SupportedVideoParameters { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Audio is muted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if muted; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false)]
        [ApiMember(
            Name = nameof(AudioMuted), 
            Description = "Boolean value indicating whether or not the audio of this output is muted. Relevant only if the AVSupport value includes audio." )]
        public bool AudioMuted { get; set; }

        /// <summary>
        /// Gets or sets the audio volume level.
        /// </summary>
        /// <value>
        /// The audio volume level.
        /// </value>
        [DataMember(IsRequired = false)]
        [ApiMember(
            Name = nameof(AudioVolumeLevel),
            Description = "Uint value, between 0 and 100, indicating the current audio volume level of this output. Relevant only if the AVSupport value includes audio.")]
        public uint AudioVolumeLevel { get; set; }

        /// <summary>
        /// Gets or sets the latency mode.
        /// </summary>
        /// <value>
        /// The latency mode.
        /// </value>
        [DataMember(IsRequired = false)]
        [ApiMember(
            Name = nameof(LatencyMode),
            Description = "Enum value representing the latency mode." )]
        public LatencyMode LatencyMode { get; set; }

        /// <summary>
        /// Gets or sets the type of the audio output signal.
        /// </summary>
        /// <value>
        /// The type of the audio output signal.
        /// </value>
        [DataMember]
        [ApiMember(
            Name = nameof(AudioOutputType), 
            Description = "Audio output signal type. Relevant only if the AVSupport value includes audio." )]
        [ApiAllowableValues(
            nameof(AudioOutputType), 
            typeof(AudioSignalType ) )]
        public AudioSignalType AudioOutputType { get; set; } = AudioSignalType.Digital;
    #endregion
    #endregion

#region Operator comparison

        /// <summary>
        /// Implements the == operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns></returns>
        public static bool operator ==( OutputInformation left, OutputInformation right )
        {
            // True when both sides are the same reference, including both being null. Otherwise a
            // null left side gives false.
            return ReferenceEquals( left, right ) || !( left is null ) && left.Equals( right );
        }

        /// <summary>
        /// Implements the != operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns></returns>
        public static bool operator !=( OutputInformation left, OutputInformation right )
        { return !(left == right); }

#endregion

#region Object overrides

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals( object obj )
        {
            // An argument that is not an OutputInformation becomes null here and compares unequal.
            return Equals( obj as OutputInformation );
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals( OutputInformation other )
        {
            if ( ReferenceEquals( this, other ) ) { return true; }

            // If parameter is null return false.
            if ( other is null ) { return false; }

            // An instance of a derived type never equals an OutputInformation of a different
            // runtime type, even when every value matches.
            if ( GetType() != other.GetType() ) { return false; }

            // Optimistically assume that both are the same
            bool result = DeviceLabel == other.DeviceLabel
                          && Manufacturer == other.Manufacturer
                          && Model == other.Model
                          && IsHDCPCapable == other.IsHDCPCapable
                          && PortIndex == other.PortIndex
                          && AVSupport == other.AVSupport
                          && AVPresence == other.AVPresence
                          && LatencyMode == other.LatencyMode;

            // if they match thus far, determine further checks
            if (result && AVSupport.HasFlag(AVCombination.Audio))
            {
                // Audio settings count only when this output supports audio. Otherwise, two
                // outputs that differ only in volume, mute state or audio type are equal. Only
                // this instance's AVSupport is tested, which is enough because it already matched
                // the other's above.
                result = AudioOutputType == other.AudioOutputType
                          && AudioMuted == other.AudioMuted
                          && AudioVolumeLevel == other.AudioVolumeLevel;
            }

            // Likewise, the HDMI revision, video mode and supported parameter list count only for
            // outputs that support video.
            if (result && AVSupport.HasFlag(AVCombination.Video))
            {
                // The supported parameters must hold equal items in the same order. Both being
                // null also counts as a match.
                result = HdmiRevision == other.HdmiRevision
                         && VideoMode == other.VideoMode
                         && ( SupportedVideoParameters?.SequenceEqual( other.SupportedVideoParameters ) ?? other.SupportedVideoParameters == null );
            }
            return result;
        }

        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>
        /// A hash code for the current object.
        /// </returns>
        public override int GetHashCode()
        {
            // Follows the same conditions as Equals. A field left out of the comparison for a
            // given AVSupport must also stay out of the hash, or equal outputs could hash
            // differently.
            var hash = new HashCodeBuilder();
            hash.Add( DeviceLabel );
            hash.Add( Manufacturer );
            hash.Add( Model );
            hash.Add( IsHDCPCapable );
            hash.Add( PortIndex );
            hash.Add( AVSupport );
            hash.Add( AVPresence );
            hash.Add( LatencyMode );
            if (AVSupport.HasFlag( AVCombination.Audio ) )
            {
                hash.Add( AudioOutputType );
                hash.Add( AudioMuted );
                hash.Add( AudioVolumeLevel );
            }
            if ( AVSupport.HasFlag( AVCombination.Video ) )
            {
                hash.Add( HdmiRevision );
                hash.Add( VideoMode ); 
                hash.Add( SupportedVideoParameters );
            }
            return hash;
        }
#endregion
#region IDeepCloneable

        /// <summary>
        /// Creates a deep clone of this instance.
        /// </summary>
        /// <returns></returns>
        public virtual object DeepClone()
        {
            // The overload that takes a target lets a derived class create its own instance and
            // have the base fields filled in.
            return DeepClone( new OutputInformation() );
        }

        /// <summary>
        /// Deeps the clone the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public OutputInformation DeepClone( OutputInformation obj )
        {
            // Copies every field regardless of AVSupport, so the clone keeps audio and video
            // values even where equality ignores them.
            obj.DeviceLabel = DeviceLabel;
            obj.Manufacturer = Manufacturer;
            obj.Model = Model;
            obj.IsHDCPCapable = IsHDCPCapable;
            obj.PortIndex = PortIndex;
            obj.AVSupport = AVSupport;
            obj.AVPresence = AVPresence;
            obj.AudioOutputType = AudioOutputType;
            obj.HdmiRevision = HdmiRevision;
            // The video mode and each supported parameter are cloned so the copy does not share
            // them with the original. Null values stay null.
            obj.VideoMode = VideoMode?.DeepCloneInferred();
            // The parameters are materialized into a new list here, so the clone does not depend
            // on the original sequence.
            obj.SupportedVideoParameters = SupportedVideoParameters?.Select( p => p.DeepCloneInferred() ).ToList();
            obj.AudioMuted = AudioMuted;
            obj.AudioVolumeLevel = AudioVolumeLevel;
            obj.LatencyMode = LatencyMode;
            return obj;
        }

#endregion
    }
}
