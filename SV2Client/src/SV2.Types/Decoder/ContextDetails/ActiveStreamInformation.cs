/*
 * Holds the state of one active decoder stream as a serializable contract and turns it into
 * display strings. FriendlyStreamInformation combines frame, pixel and bit rate values with the
 * audio text built by FriendlyAudioInformation, and takes the rate from MBitRate. Equality is by
 * value over all twelve data properties, and the nested DiscoveredStreamInformation is compared
 * through its own == operator. GetHashCode adds the same twelve properties. DeepClone builds a new
 * instance, passes the nested discovery data through DeepCloneInferred and assigns every other
 * property directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Extensions;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    [System.Serializable]
    [DataContract]
    [Api(Description = "Active single stream information.")]
    public class ActiveStreamInformation : IDeepCloneable, IEquatable<ActiveStreamInformation>
    {
        /// <summary>
        /// This is the only member marked required, so every other property may be absent from a
        /// message.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ApiMember(Name = "StreamId", Description = "Stream Unique Identifier.", IsRequired = true)]
        public Guid StreamId { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "DiscoveredInformation", Description = "Stream basic information.", IsRequired = false)]
        public DiscoveredStreamInformation DiscoveredInformation { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "FrameSize", Description = "Stream video frame size.", IsRequired = false)]
        public Size FrameSize { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "FrameRate", Description = "Stream video frame rate.", IsRequired = false)]
        public FrameRate FrameRate { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "PixelFormat", Description = "The pixel format of the stream.", IsRequired = false)]
        [ApiAllowableValues("PixelFormat", typeof(PixelFormat))]
        public PixelFormat PixelFormat { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "AverageBitRate", Description = "Stream Average bit rate. Only valid for a network stream.", IsRequired = false)]
        public double? AverageBitRate { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "AACProfile", Description = "The AAC encoding profile.", IsRequired = false)]
        [ApiAllowableValues("AACProfile", typeof(AACProfile))]
        public AACProfile? AACProfile { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "AudioSamplingRate", Description = "The audio sampling rate.", IsRequired = false)]
        public int? AudioSamplingRate { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "NumberOfAudioChannels", Description = "The number of audio channels.", IsRequired = false)]
        public int? NumberOfAudioChannels { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "StreamState", Description = "The current stream state.", IsRequired = false)]
        [ApiAllowableValues("StreamState", typeof(StreamState))]
        public StreamState? StreamState { get; set; }

        [DataMember(IsRequired = false)]                
        [ApiMember(Name = "NetChannelEnabled", Description = "The stream is synchronized using a NetChannel (network channel between a Matrox Encoder and the Decoder).", IsRequired = false)]
        public bool NetChannelEnabled { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "OutputPortsUsed", Description = "A 32-bit vector indicating which outputs are using this stream.", IsRequired = false)]
        public int OutputPortsUsed { get; set; }
        
        /// <summary>
        /// Unless the state is Playing, only the state name is returned. A null state interpolates
        /// to an empty string.
        /// </summary>
        public string FriendlyStreamInformation
        {
            get
            {
                // For example, a Playing stream with AverageBitRate 4,500,000 shows "4.5 Mb/s".
                // The 0.## format keeps at most two decimals and drops trailing zeros.
                return StreamState == SV2.Types.Decoder.StreamState.Playing ? $"{StreamState}, {FrameSize}, {FrameRate} fps, " +
                    $"{PixelFormat}, " +
                    $"{MBitRate:0.##} Mb/s, " +
                    $"{FriendlyAudioInformation}" : $"{StreamState}";
            }
        }

        /// <summary>
        /// Divides bits per second by one million, and a null AverageBitRate counts as 0. For
        /// example, 2,345,678 gives 2.345678, which the 0.## format above prints as 2.35.
        /// </summary>
        public double MBitRate => AverageBitRate.GetValueOrDefault() / 1000000;

        public string FriendlyAudioInformation
        {
            get
            {
                // Any one of the three values is enough to print audio details. The disabled text
                // is returned only when all three are null.
                if (AudioSamplingRate != null || NumberOfAudioChannels != null || AACProfile != null)
                {
                    // Null entries are filtered out so that separators appear only between parts
                    // that are present: rate 48000 with 2 channels and no profile gives "48 kHz, 2
                    // Channels". Math.Round rounds halves to even, so 44100 gives 44 kHz and 22500
                    // gives 22 kHz.
                    return string.Join(", ", new[]
                                                          {
                                                          AudioSamplingRate != null ? $"{Math.Round(AudioSamplingRate.GetValueOrDefault()/1000.0)} kHz" : null,
                                                          NumberOfAudioChannels != null ? $"{NumberOfAudioChannels.GetValueOrDefault()} Channels" : null,
                                                          AACProfile != null ? AACProfile.Value.ToString() : null
                                                      }.Where(p => p != null));
                }

                return "(audio decoding disabled)";
            }
        }

        /// <summary>
        /// InvalidConfig is shown as "Unsupported stream", and a null state gives null rather than
        /// an empty string.
        /// </summary>
        public string StreamStateString => StreamState == SV2.Types.Decoder.StreamState.InvalidConfig ? "Unsupported stream" : StreamState?.ToString();

        /// <summary>
        /// When left is null, Equals is never called, and the result is true only if right is also
        /// null.
        /// </summary>
        public static bool operator ==(ActiveStreamInformation left, ActiveStreamInformation right)
        {
            return left?.Equals(right) ?? ReferenceEquals(right, null);
        }

        public static bool operator !=(ActiveStreamInformation left, ActiveStreamInformation right)
        {
            return !(left == right);
        }

        /// <summary>
        /// The leading other == null goes through the operator above, which ends in ReferenceEquals
        /// for a null argument. DiscoveredInformation is compared with its overloaded ==, so two
        /// distinct instances with equal values match. The nullable properties count two nulls as
        /// equal.
        /// </summary>
        public bool Equals(ActiveStreamInformation other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            return StreamId == other.StreamId
                   && DiscoveredInformation == other.DiscoveredInformation
                   && FrameSize == other.FrameSize
                   && PixelFormat == other.PixelFormat
                   && FrameRate == other.FrameRate 
                   && AverageBitRate == other.AverageBitRate
                   && AACProfile == other.AACProfile
                   && AudioSamplingRate == other.AudioSamplingRate
                   && NumberOfAudioChannels == other.NumberOfAudioChannels
                   && StreamState == other.StreamState 
                   && NetChannelEnabled == other.NetChannelEnabled
                   && OutputPortsUsed == other.OutputPortsUsed;
        }

        /// <summary>
        /// An object of any other type becomes null through as, so it compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ActiveStreamInformation);
        }

        /// <summary>
        /// Adds the same twelve properties that Equals compares, and the builder is returned
        /// through its implicit conversion to int.
        /// </summary>
        public override int GetHashCode()
        {
            var builder = new HashCodeBuilder();
            builder.Add(StreamId);
            builder.Add(DiscoveredInformation);
            builder.Add(FrameSize);
            builder.Add(FrameRate);
            builder.Add(PixelFormat);
            builder.Add(AverageBitRate);
            builder.Add(AACProfile);
            builder.Add(AudioSamplingRate);
            builder.Add(NumberOfAudioChannels);
            builder.Add(StreamState);
            builder.Add(NetChannelEnabled);
            builder.Add(OutputPortsUsed);
            return builder;
        }

        /// <summary>
        /// DiscoveredInformation is passed through DeepCloneInferred rather than assigned. Every
        /// other property is copied by plain assignment from this instance.
        /// </summary>
        public object DeepClone()
        {
            if (this == null)
            {
                return null;
            }
            
            return new ActiveStreamInformation
            {
                StreamId = this.StreamId,
                DiscoveredInformation = DiscoveredInformation.DeepCloneInferred(),
                FrameSize = this.FrameSize,
                FrameRate = this.FrameRate,
                PixelFormat = this.PixelFormat,
                AverageBitRate = this.AverageBitRate,
                AACProfile = this.AACProfile,
                AudioSamplingRate = this.AudioSamplingRate,
                NumberOfAudioChannels = this.NumberOfAudioChannels,
                StreamState = this.StreamState,
                NetChannelEnabled = this.NetChannelEnabled,
                OutputPortsUsed = this.OutputPortsUsed
            };
        }
    }
}
