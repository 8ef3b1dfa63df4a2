namespace SV2.Types
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    /// <summary>
    /// Group of pictures settings, used by encoder modules.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GroupOfPictures : IEquatable<GroupOfPictures>, IDeepCloneable
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupOfPictures" /> class.
        /// </summary>
        public GroupOfPictures()
        {
            IFrameInterval = 90;
            PFrameInterval = 1;
            TemporalIFrameInterval = 0;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Interval, in number of frames, between two I frames.
        /// </summary>
        [DataMember]
        public int IFrameInterval { get; set; }

        /// <summary>
        /// Number of P frame between two I frames.
        /// </summary>
        [DataMember]
        public int PFrameInterval { get; set; }


        /// <summary>
        /// Interval between temporal I frames, if 0 then No temporal I frames are used.
        /// Only applies to Main and above profiles
        /// </summary>
        [DataMember]
        public int TemporalIFrameInterval { get; set; }

        #endregion


        #region Operators

        /// <summary>
        /// Tests for equality between two objects.
        /// </summary>
        /// <param name="left">Left-hand side operand.</param>
        /// <param name="right">Right-hand side operand.</param>
        /// <returns>True if left is equal to right; false otherwise.</returns>
        public static bool operator ==(GroupOfPictures left, GroupOfPictures right)
        {
            // This runs before the null test, so two null operands compare equal. Both tests use
            // ReferenceEquals because == here would call this operator again.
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


        /// <summary>
        /// Tests for disequality between two objects.
        /// </summary>
        /// <param name="left">Left-hand side operand.</param>
        /// <param name="right">Right-hand side operand.</param>
        /// <returns>True if left is unequal to right; false otherwise.</returns>
        public static bool operator !=(GroupOfPictures left, GroupOfPictures right)
        {
            // Defined through == so the two operators always give opposite answers, null operands
            // included.
            return !(left == right);
        }
        #endregion


        #region Object overloads

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as GroupOfPictures);
        }


        /// <inheritdoc />
        public bool Equals(GroupOfPictures other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The exact runtime type must match, so a derived instance never equals a base
            // instance even with the same values.
            if (GetType() != other.GetType())
            {
                return false;
            }

            // When TemporalIFrameInterval is non-zero, it is the only value compared and the other
            // two are ignored. GetHashCode follows the same rule, so change both together.
            var same = TemporalIFrameInterval == other.TemporalIFrameInterval;

            if (same && TemporalIFrameInterval == 0)
            {
                same = IFrameInterval == other.IFrameInterval
                    && PFrameInterval == other.PFrameInterval;
            }

            return same;
        }


        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 0;
                // Each step shifts the running hash left by 2, ORs in its top bits and adds the
                // next field. With the defaults (0, 1, 90): 0, then 1, then 4 + 90 = 94.
                hash = ((hash << 2) | (hash >> 30)) + TemporalIFrameInterval.GetHashCode();

                if (TemporalIFrameInterval == 0)
                {
                    hash = ((hash << 2) | (hash >> 30)) + PFrameInterval.GetHashCode();
                    hash = ((hash << 2) | (hash >> 30)) + IFrameInterval.GetHashCode();
                }

                return hash;
            }
        }


        /// <inheritdoc />
        public override string ToString()
        {
            if (TemporalIFrameInterval > 0)
            {
                return string.Format(CultureInfo.InvariantCulture, "Temporal I frame interval = {0}", TemporalIFrameInterval);
            }
            else
            {
                return string.Format(CultureInfo.InvariantCulture, "I frame interval = {0}, P frame interval = {1}", IFrameInterval, PFrameInterval);
            }
        }

        #endregion

        #region IDeepCloneable Interface

        /// <summary>
        /// Gets a deep copy of the object.
        /// </summary>
        /// <returns>A deep copy of the object.</returns>
        public virtual object DeepClone()
        {
            return new GroupOfPictures()
            {
                IFrameInterval = this.IFrameInterval,
                PFrameInterval = this.PFrameInterval,
                TemporalIFrameInterval = this.TemporalIFrameInterval
            };
        }

        #endregion

    }
}
