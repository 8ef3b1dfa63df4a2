/*
 * Carries a stream's decoder state and its Result as a protobuf-net message. State is compared,
 * hashed and printed without a null check. Result is compared with its own == operator, hashed
 * only when present and deep-cloned. The class has no constructor, so Result starts out null.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Garvevik.Types
{
    [ProtoBuf.ProtoContract]
    public class DecodeStreamState : IEquatable<DecodeStreamState>, IEqualityComparer<DecodeStreamState>, IDeepCloneable
    {
        [ProtoBuf.ProtoMember(1)]
        public DecoderState State { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public Result Result { get; set; }

        public static bool operator ==(DecodeStreamState left, DecodeStreamState right)
        {
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }

            return left.Equals(right);
        }

        public static bool operator !=(DecodeStreamState left, DecodeStreamState right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DecodeStreamState);
        }

        public bool Equals(DecodeStreamState other)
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

            // Result is compared through the Result == operator.
            return State == other.State &&
                Result == other.Result;
        }

        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + State.GetHashCode();

            // Result is skipped when null, so an instance with only a State hashes to 17*23 plus
            // the State hash.
            if (Result != null)
                hash = hash * 23 + Result.GetHashCode();

            return hash;
        }

        public bool Equals(DecodeStreamState decodeStreamState1, DecodeStreamState decodeStreamState2)
        {
            return decodeStreamState1.Equals(decodeStreamState2);
        }

        public int GetHashCode(DecodeStreamState decodeStreamState)
        {
            return decodeStreamState.GetHashCode();
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.Append("State: ").AppendLine(State.ToString());
            // A missing Result prints as "null" instead of throwing.
            sb.Append("Result: ").AppendLine(Result != null ? Result.ToString() : "null");

            return sb.ToString();
        }

        public virtual object DeepClone()
        {
            return DeepClone(new DecodeStreamState());
        }

        /// <summary>
        /// Tests the target the opposite way from the sibling types with the same outcome: a null
        /// target is returned as null, and nothing is copied.
        /// </summary>
        protected DecodeStreamState DeepClone(DecodeStreamState obj)
        {
            if (obj != null)
            {
                obj.State = State;
                obj.Result = Result != null ? Result.DeepClone() as Result : null;
            }

            return obj;
        }
    }
}
