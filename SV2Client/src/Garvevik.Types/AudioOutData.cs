/*
 * Holds one audio output's enable flag, volume and mute flag as a protobuf contract, with value
 * equality, a matching hash, a multi-line text form and a copy method. Equality and hashing both
 * read exactly the same three fields, so two instances that compare equal always hash alike.
 * DeepClone builds a fresh instance and hands it to the protected overload, which does the
 * copying.
 */
using System;
using System.Linq;
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
    /// <summary>
    /// Audio out data.
    /// </summary>
    [ProtoContract]
    public class AudioOutData : IEquatable<AudioOutData>, IDeepCloneable
    {
        public AudioOutData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Garvevik.Types.AudioOutData"/> class.
        /// </summary>
        /// <param name="enable">enable or disable</param>
        public AudioOutData(bool enable, int volume, bool mute)
        {
            Enable = enable;
            Volume = volume;
            Mute = mute;
        }

        /// <summary>
        /// Enable or disable features
        /// </summary>
        [ProtoMember(1)]
        public bool Enable { get; set; }

        /// <summary>
        /// Mute On or Off
        /// </summary>
        [ProtoMember(2)]
        public bool Mute { get; set; }

        /// <summary>
        /// Gets or sets the volume.
        /// </summary>
        /// <value>The volume.</value>
        [ProtoMember(3)]
        public int Volume { get; set; }

        public static bool operator == (AudioOutData left, AudioOutData right)
        {
            if (ReferenceEquals (left, null))
            {
                return ReferenceEquals (right, null);
            }

            return left.Equals (right);
        }

        public static bool operator != (AudioOutData left, AudioOutData right)
        {
            return !(left == right);
        }

        public override bool Equals (object obj)
        {
            return Equals (obj as AudioOutData);
        }

        public bool Equals (AudioOutData other)
        {
            if (ReferenceEquals (other, null))
            {
                return false;
            }

            if (ReferenceEquals (this, other))
            {
                return true;
            }

            // An exact type match is required, so an instance of a derived type never equals a
            // base instance even when all three fields agree.
            if (GetType () != other.GetType ())
            {
                return false;
            }

            return Enable == other.Enable &&
                   Volume == other.Volume &&
                   Mute == other.Mute;
        }

        public override int GetHashCode ()
        {
            unchecked
            {
                // Worked example: Enable true, Volume 50, Mute false gives ((391 + 1) * 23 + 50) *
                // 23 + 0 = 208518, because a bool hashes to 1 or 0 and an int hashes to itself;
                // unchecked lets large volumes wrap instead of throwing.
                return ((17 * 23 + Enable.GetHashCode ()) * 23 + Volume.GetHashCode()) * 23 + Mute.GetHashCode();
            }
        }

        public override string ToString ()
        {
            var retVal = new StringBuilder ();
            retVal.Append ("Enable: ").AppendLine (Enable.ToString ());
            retVal.Append ("Volume: ").AppendLine (Volume.ToString());
            retVal.Append("Mute: ").AppendLine(Mute.ToString());
            return retVal.ToString ();
        }
            
        public virtual object DeepClone ()
        {   
            return DeepClone (new AudioOutData ());
        }

        /// <summary>
        /// Copies the fields into a caller-supplied instance, so a derived class can pass its own
        /// subtype; a null target yields null.
        /// </summary>
        protected AudioOutData DeepClone (AudioOutData obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.Enable = Enable;
            obj.Volume = Volume;
            obj.Mute = Mute;

            return obj;
        }
    }
}
