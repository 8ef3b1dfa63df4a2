/*
 * Bundles a stream's DecodeStreamInfo with its DecodeStreamState so the two travel as one protobuf
 * message; DecoderInfoData stores it as the value of its per-stream dictionary. Equality, hashing,
 * text and cloning each hand off to the two members' own implementations. A null member is skipped
 * in the hash, printed as "null" and cloned as null.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Garvevik.Types
{
    [ProtoBuf.ProtoContract]
    public class DecodeStreamInfoPair : IEquatable<DecodeStreamInfoPair>, IEqualityComparer<DecodeStreamInfoPair>, IDeepCloneable
    {
        /// <summary>
        /// Both halves start non-null, so callers can set fields on Information and State without
        /// allocating them first.
        /// </summary>
        public DecodeStreamInfoPair()
        {
            Information = new DecodeStreamInfo();
            State = new DecodeStreamState();
        }

        [ProtoBuf.ProtoMember(1)]
        public DecodeStreamInfo Information { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public DecodeStreamState State { get; set; }

        public static bool operator ==(DecodeStreamInfoPair left, DecodeStreamInfoPair right)
        {
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }

            return left.Equals(right);
        }

        public static bool operator !=(DecodeStreamInfoPair left, DecodeStreamInfoPair right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DecodeStreamInfoPair);
        }

        public bool Equals(DecodeStreamInfoPair other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (GetType() != other.GetType())
            {
                return false;
            }

            // Uses each member type's == operator, which treats two nulls as equal and otherwise
            // calls that type's value Equals.
            return Information == other.Information &&
                State == other.State;
        }

        /// <summary>
        /// A null member adds nothing, so a pair whose members are both null hashes to 17.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;

            if (Information != null)
            {
                hash = hash * 23 + Information.GetHashCode();
            }
            if (State != null)
            {
                hash = hash * 23 + State.GetHashCode();
            }

            return hash;
        }

        /// <summary>
        /// The first argument must not be null, because Equals is called on it.
        /// </summary>
        public bool Equals(DecodeStreamInfoPair decodeStreamInfoPair1, DecodeStreamInfoPair decodeStreamInfoPair2)
        {
            return decodeStreamInfoPair1.Equals(decodeStreamInfoPair2);
        }

        public int GetHashCode(DecodeStreamInfoPair decodeStreamInfoPair)
        {
            return decodeStreamInfoPair.GetHashCode();
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            string nullString = "null";

            sb.Append("Information: ").Append(Information != null ? Information.ToString() : nullString);
            // Each member's text is appended right after its label, with no line break added
            // between the two parts.
            sb.Append("State: ").Append(State != null ? State.ToString() : nullString);

            return sb.ToString();
        }

        public virtual object DeepClone()
        {
            return DeepClone(new DecodeStreamInfoPair());
        }

        /// <summary>
        /// Clones both halves through their own DeepClone, so the copy shares neither object with
        /// the source.
        /// </summary>
        protected DecodeStreamInfoPair DeepClone(DecodeStreamInfoPair obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.Information = Information != null ? Information.DeepClone() as DecodeStreamInfo : null;
            obj.State = State != null ? State.DeepClone() as DecodeStreamState : null;

            return obj;
        }
    }
}
