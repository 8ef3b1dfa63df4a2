/*
 * A settings type with no data members: every non-null instance of exactly this runtime type
 * equals every other, hashes to the same constant and clones to a fresh empty object.
 */
using System;
using ProtoBuf;

namespace Garvevik.Types
{
    /// <summary>
    /// The settings of the RS-232 port (none of its members is read by this client).
    /// </summary>
    [ProtoContract]
    public class RS232Data : IEquatable<RS232Data>, IDeepCloneable
    {
        public static bool operator ==(RS232Data left, RS232Data right)
        {
            // Two nulls are equal and null never equals an instance; otherwise the comparison goes
            // to Equals.
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);

            return left.Equals(right);
        }

        public static bool operator !=(RS232Data left, RS232Data right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RS232Data);
        }

        public bool Equals(RS232Data other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // Comparing GetType keeps a subclass instance from equaling a base instance, so
            // equality stays symmetric.
            return GetType() == other.GetType();
        }

        public override int GetHashCode()
        {
            return 17;
        }

        public override string ToString()
        {
            return "RS232Data";
        }

        public virtual object DeepClone()
        {
            return new RS232Data();
        }
    }
}
