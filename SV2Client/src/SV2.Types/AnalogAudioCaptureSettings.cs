/*
 * A settings type with no members of its own: all non-null instances of the exact same runtime
 * type are equal, share one hash and clone to a new empty instance.
 */
namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;
    using SV2.Types.Utilities;

    //-------------------------------------------------------------------
    /// <summary>
    /// Settings of an analog audio capture module.
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class AnalogAudioCaptureSettings : IEquatable<AnalogAudioCaptureSettings>, IDeepCloneable
    {
        //==================================================================
        public static bool operator ==(AnalogAudioCaptureSettings left, AnalogAudioCaptureSettings right)
        {
            // Identical references, including two nulls, are equal; a single null is unequal.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            return left.Equals(right);
        }

        //------------------------------------------------------------------
        public static bool operator !=(AnalogAudioCaptureSettings left, AnalogAudioCaptureSettings right)
        {
            return !(left == right);
        }

        //-------------------------------------------------------------------
        public override bool Equals(object obj)
        {
            return this.Equals(obj as AnalogAudioCaptureSettings);
        }

        //-------------------------------------------------------------------
        public bool Equals(AnalogAudioCaptureSettings other)
        {
            // With no fields to compare, a non-null argument of the identical runtime type is
            // enough; a subclass instance is not equal.
            return !ReferenceEquals(other, null)
                && this.GetType() == other.GetType();
        }

        //-------------------------------------------------------------------
        public override int GetHashCode()
        {
            // A fresh builder with nothing added converts to the same int for every instance,
            // which keeps equal objects at equal hashes.
            return new HashCodeBuilder();
        }

        //-------------------------------------------------------------------
        public virtual object DeepClone()
        {
            // No state means a new instance is a full copy.
            return new AnalogAudioCaptureSettings();
        }
    }
}
