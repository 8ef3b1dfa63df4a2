namespace SV2.Types.Decoder
{
    using System;
    using System.Runtime.Serialization;

    using ServiceStack;

    /// <summary>
    /// The settings of a FileReader USB Pipeline module
    /// </summary>
    [Serializable]
    [DataContract]
    [Api(Description = "The USB settings of the FileReader Pipeline module.")]
    public class FileSettingsUSB : FileSettingsBase, IEquatable<FileSettingsUSB>, IDeepCloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileSettingsUSB"/> class.
        /// </summary>
        public FileSettingsUSB()
        {
        }

        #region operators based on Equals implementation

        /// <summary>
        /// Implements the == (equality) operator.
        /// </summary>
        /// <param name="left">The left argument of the operator.</param>
        /// <param name="right">The right argument of the operator.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(FileSettingsUSB left, FileSettingsUSB right)
        {
            // Two nulls compare equal through ReferenceEquals. The object casts keep the null test
            // from invoking this operator again.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if ((object) left == null || (object) right == null)
            {
                return false;
            }

            // Both operands are non-null at this point.
            return left.Equals(right);
        }

        /// <summary>
        /// Implements the != (inequality) operator.
        /// </summary>
        /// <param name="left">The left argument of the operator.</param>
        /// <param name="right">The right argument of the operator.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(FileSettingsUSB left, FileSettingsUSB right)
        {
            return !(left == right);
        }

        #endregion


        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // A non-USB object or null becomes null and compares unequal.
            return Equals(obj as FileSettingsUSB);
        }

        /// <summary>
        /// Determines whether the specified <see cref="FileSettingsUSB" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="FileSettingsUSB" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="FileSettingsUSB" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(FileSettingsUSB other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The runtime types must be identical. A local-storage settings object with the same
            // values is not equal.
            if (GetType() != other.GetType())
            {
                return false;
            }

            // The comparison covers the shared fields only, since this class adds no state.
            return base.Equals(other);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Stays consistent with Equals because this type adds nothing to hash.
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Deep clone this object.
        /// </summary>
        /// <returns>A new instance of the derived class with all the properties deeply cloned.</returns>
        public override object DeepClone()
        {
            // A fresh FileSettingsUSB keeps the clone's type, so Equals still holds between
            // original and clone.
            return DeepClone(new FileSettingsUSB());
        }

        /// <summary>
        /// Deeply clones the specified object.
        /// </summary>
        /// <param name="obj">An instance of the FileReader series to deeply clone.</param>
        /// <returns>
        /// A clone of this object.
        /// </returns>
        protected FileSettingsUSB DeepClone(FileSettingsUSB obj)
        {
            if (obj == null)
            {
                return null;
            }

            // The base fills in FriendlyName, FilePath and NoLoop on the supplied instance.
            base.DeepClone(obj);

            return obj;
        }
    }
}
