namespace SV2.Types.Decoder
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;
    using Utilities;

    /// <summary>
    /// Module DecoderSettings.
    /// </summary>
    [Serializable]
    [DataContract]
    [Api(Description = "The Settings of a decoder module.")]
    public class DecoderSettings : IEquatable<DecoderSettings>, IDeepCloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DecoderSettings" /> class.
        /// </summary>
        public DecoderSettings()
        {
        }
        
        /// <summary>
        /// Implements the == (equality) operator.
        /// </summary>
        /// <param name="left">The left argument of the operator.</param>
        /// <param name="right">The right argument of the operator.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(DecoderSettings left, DecoderSettings right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if ((object) left == null || (object) right == null)
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Implements the != (inequality) operator.
        /// </summary>
        /// <param name="left">The left argument of the operator.</param>
        /// <param name="right">The right argument of the operator.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(DecoderSettings left, DecoderSettings right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as DecoderSettings);
        }

        /// <summary>
        /// Determines whether the specified <see cref="DecoderSettings" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="DecoderSettings" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="DecoderSettings" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(DecoderSettings other)
        {
            // Uses the overloaded ==, which resolves null before calling Equals, so this does not
            // recurse.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A base instance never equals a derived one, and derived instances of different types
            // never match.
            if (this.GetType() != other.GetType())
            {
                return false;
            }
            
            // No fields exist at this level, so any two instances of the same runtime type are
            // equal.
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Derived from the runtime type alone. This agrees with Equals, because equal
            // instances always share a type.
            return this.GetType().GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return string.Empty;
        }

        /// <summary>
        /// Deep clone this object.
        /// </summary>
        /// <returns>A new instance of the derived class with all the properties deeply cloned.</returns>
        public virtual object DeepClone()
        {
            // Creates a plain DecoderSettings, so a derived type must override this to be cloned
            // as itself.
            return DeepClone(new DecoderSettings());
        }

        /// <summary>
        /// Deeply clones the specified object.
        /// </summary>
        /// <param name="obj">An instance of the <see cref="DecoderSettings" /> class to deeply clone.</param>
        /// <returns>
        /// A clone of this object.
        /// </returns>
        protected DecoderSettings DeepClone(DecoderSettings obj)
        {
            // There is nothing to copy at this level. The result is obj itself, or null when obj
            // is null.
            if (obj == null)
            {
                return null;
            }

            return obj;
        }
    }
}
