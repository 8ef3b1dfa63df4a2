/*
 * Groups the capture settings: a nested CaptureAudioData, the HDMI input frame-rate divider, a
 * no-signal delay and a stop-on-signal-loss flag. The nested audio object is compared by value
 * through its own == operator and hashed only when present. It is copied with its own DeepClone,
 * so the clone's AudioIn is a separate instance.
 */
using System;
using ProtoBuf;
using System.Text;
using System.Linq;

namespace Garvevik.Types
{
    [ProtoContract]
    public class CaptureData : IEquatable<CaptureData>, IDeepCloneable
    {
        /// <summary>
        /// AudioIn starts non-null, so a default instance prints and hashes the nested audio fields
        /// rather than taking the null branches.
        /// </summary>
        public CaptureData()
        {
            AudioIn = new CaptureAudioData();
        }

        [ProtoMember(1)]
        public CaptureAudioData AudioIn { get; set; }

        [ProtoMember(2)]
        public CaptureFpsDivider HdmiVideoInFpsDivider { get; set; }

        [ProtoMember(3)]
        public int NoSignalDelay { get; set; }

        [ProtoMember(4)]
        public bool StopCaptureOnInputSignalLoss { get; set; }

        public static bool operator == (CaptureData left, CaptureData right)
        {
            if (ReferenceEquals (left, null))
            {
                return ReferenceEquals (right, null);
            }

            return left.Equals (right);
        }

        public static bool operator != (CaptureData left, CaptureData right)
        {
            return !(left == right);
        }

        public override bool Equals (object obj)
        {
            return Equals (obj as CaptureData);
        }

        public bool Equals (CaptureData other)
        {
            if (ReferenceEquals (other, null))
            {
                return false;
            }

            if (ReferenceEquals (this, other))
            {
                return true;
            }

            if (GetType () != other.GetType ())
            {
                return false;
            }

            // AudioIn uses CaptureAudioData's == operator, so two separate but field-equal audio
            // objects match, and two null ones match as well.
            return HdmiVideoInFpsDivider == other.HdmiVideoInFpsDivider &&
            AudioIn == other.AudioIn &&
            StopCaptureOnInputSignalLoss == other.StopCaptureOnInputSignalLoss &&
            NoSignalDelay == other.NoSignalDelay;
        }

        public override int GetHashCode ()
        {
            unchecked
            {
                int hash = 17;

                hash = hash * 23 + HdmiVideoInFpsDivider.GetHashCode ();
                hash = hash * 23 + StopCaptureOnInputSignalLoss.GetHashCode ();

                // A null AudioIn adds nothing to the hash rather than throwing; the other three
                // fields are always mixed in.
                if (AudioIn != null)
                {
                    hash = hash * 23 + AudioIn.GetHashCode ();
                }

                hash = hash * 23 + NoSignalDelay.GetHashCode();

                return hash;
            }
        }



        public override string ToString ()
        {
            var retVal = new StringBuilder ();

            retVal.AppendLine ("AudioIn:");
            // A null AudioIn is written as the literal text null.
            retVal.Append (AudioIn != null ? AudioIn.ToString () : "null");
            retVal.Append ("HdmiVideoInFpsDivider: ").AppendLine (HdmiVideoInFpsDivider.ToString());
            retVal.Append ("StopCaptureOnInputSignalLoss: ").AppendLine (StopCaptureOnInputSignalLoss.ToString());
            retVal.Append ("NoSignalDelay: ").AppendLine (NoSignalDelay.ToString());
            return retVal.ToString ();
        }

        public virtual object DeepClone ()
        {   
            return DeepClone (new CaptureData ());
        }

        protected CaptureData DeepClone (CaptureData obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.HdmiVideoInFpsDivider = HdmiVideoInFpsDivider;
            // The as cast gives the clone back typed as CaptureAudioData; a null source stays null
            // instead of receiving a fresh default object.
            obj.AudioIn = AudioIn != null ? AudioIn.DeepClone () as CaptureAudioData : null;
            obj.StopCaptureOnInputSignalLoss = StopCaptureOnInputSignalLoss;
            obj.NoSignalDelay = NoSignalDelay;

            return obj;
        }
    }
}
