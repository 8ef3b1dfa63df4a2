using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace SV2.Types.Decoder.ContextDetails
{
    /// <summary>
    /// Decoder device local storage data use.
    /// </summary>
    /// <seealso cref="MediaInformationLocalStorage" />
    [Serializable]
    [DataContract]
    [Api(Description = "Device Context Information.")]
    public class MediaInformationLocalStorageStatus : MediaInformationLocalStorage, IEquatable<MediaInformationLocalStorageStatus>
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the associated partial file/chunk presence.
        /// </summary>
        /// <value>
        /// The partial file/chunk presence base64 encoded array.
        /// </value>
        [DataMember(IsRequired = true)]
        [ApiMember(
            Name = nameof( PartsPresence ),
            Description = "Array of bits of the parts present in the incomplete file converted to base 64" )]
        public string PartsPresence { get; set; }

        #endregion
        #region Equality Methods

        /// <summary>
        /// Implements the == operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns></returns>
        public static bool operator ==( MediaInformationLocalStorageStatus left, MediaInformationLocalStorageStatus right )
        {
            // A null left operand yields true only when right is also null, so two nulls compare
            // equal and null never equals an instance.
            return left?.Equals( right ) ?? right is null;
        }

        /// <summary>
        /// Implements the != operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns></returns>
        public static bool operator !=( MediaInformationLocalStorageStatus left, MediaInformationLocalStorageStatus right )
        { return !(left == right); }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals( object obj )
        {
            // The as-cast turns any other type into null, which the typed Equals rejects, so
            // comparing with a different type is false rather than an exception.
            return Equals( obj as MediaInformationLocalStorageStatus );
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals( MediaInformationLocalStorageStatus other )
        {
            if ( other is null ) { return false; }

            if ( ReferenceEquals( this, other ) ) { return true; }

            // The exact-type check keeps equality symmetric: an instance of a derived class never
            // equals a plain MediaInformationLocalStorageStatus, even with matching fields.
            if ( GetType() != other.GetType() ) { return false; }

            // String equality here is ordinal and null-safe; two null PartsPresence values match.
            return base.Equals( other ) &&
                   PartsPresence == other.PartsPresence;
        }

        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>
        /// A hash code for the current object.
        /// </returns>
        public override int GetHashCode()
        {
            // A null PartsPresence contributes 0. Any member added to Equals must also feed this
            // hash.
            return base.GetHashCode() ^
                   ( PartsPresence != null ? PartsPresence.GetHashCode() : 0);
        }

        #endregion

        /// <summary>
        /// Deeps the clone the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public new object DeepClone( MediaInformationLocalStorageStatus obj )
        {
            // The cast to object gives a plain reference test; the overloaded == would route
            // through Equals instead.
            if ( (object) obj == null ) { return null; }

            // The inherited members are copied into the same target first; the return value of the
            // base call is not used.
            base.DeepClone( obj );
            // Strings are immutable, so sharing the reference is as good as a copy.
            obj.PartsPresence = PartsPresence;

            // The caller's object is filled and returned; no new instance is created here, and a
            // null target gives null.
            return obj;
        }
    }
}
