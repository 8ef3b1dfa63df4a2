/*
 * Describes audio capture settings (input port, bitrate and sampling rate) as a protobuf contract
 * with value equality, hashing, text output and copying. Equals, GetHashCode and ToString all
 * visit the fields in the order Port, Bitrate, SamplingRate. DeepClone allocates a new instance
 * that the protected overload fills.
 */
using System;
using ProtoBuf;
using System.Linq;
using System.Text;

namespace Garvevik.Types
{
    [ProtoContract]
    public class CaptureAudioData : IEquatable<CaptureAudioData>, IDeepCloneable
    {
        public CaptureAudioData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Garvevik.Types.CaptureAudioData"/> class.
        /// </summary>
        /// <param name="bitRate">The bit rate.</param>
        /// <param name="samplingRate">The audio sampling rate.</param>
        public CaptureAudioData(
            AudioInPort port,
            AudioBitrate bitRate, 
            AudioSamplingRate samplingRate)
        {
            Port = port;
            Bitrate = bitRate;
            SamplingRate = samplingRate;
        }
            
        [ProtoMember(1)]
        public AudioBitrate Bitrate { get; set; }

        [ProtoMember(2)]
        public AudioSamplingRate SamplingRate { get; set; }

        [ProtoMember(3)]
        public AudioInPort Port { get; set; }

        public static bool operator == (CaptureAudioData left, CaptureAudioData right)
        {
            if (ReferenceEquals (left, null))
            {
                return ReferenceEquals (right, null);
            }

            return left.Equals (right);
        }

        public static bool operator != (CaptureAudioData left, CaptureAudioData right)
        {
            return !(left == right);
        }

        public override bool Equals (object obj)
        {
            return Equals (obj as CaptureAudioData);
        }

        public bool Equals (CaptureAudioData other)
        {
            if (ReferenceEquals (other, null))
            {
                return false;
            }

            if (ReferenceEquals (this, other))
            {
                return true;
            }

            // An instance of a derived type is never equal to a base instance, even with identical
            // fields.
            if (GetType () != other.GetType ())
            {
                return false;
            }

            return Port == other.Port &&
            Bitrate == other.Bitrate &&
            SamplingRate == other.SamplingRate;
        }

        public override int GetHashCode ()
        {
            unchecked
            {
                // Starts from 17 * 23 = 391, then multiplies by 23 and adds each field's hash in
                // turn; unchecked makes overflow wrap instead of throwing.
                return ((17 * 23 + Port.GetHashCode()) * 23 + Bitrate.GetHashCode()) *23 + SamplingRate.GetHashCode();
            }
        }

        public override string ToString ()
        {
            var retVal = new StringBuilder ();

            // Every field line ends with a line break, so CaptureData can append this text
            // directly and its next label still starts on a new line.
            retVal.Append ("Port: ").AppendLine (Port.ToString());
            retVal.Append ("Bitrate: ").AppendLine (Bitrate.ToString ());
            retVal.Append ("SamplingRate: ").AppendLine(SamplingRate.ToString());
            return retVal.ToString ();
        }

        public virtual object DeepClone ()
        {   
            return DeepClone (new CaptureAudioData ());
        }

        /// <summary>
        /// Copies each field into the supplied instance; returns null when given null.
        /// </summary>
        protected CaptureAudioData DeepClone (CaptureAudioData obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.Bitrate = Bitrate;
            obj.Port = Port;
            obj.SamplingRate = SamplingRate;

            return obj;
        }
    }
}
