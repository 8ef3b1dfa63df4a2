namespace SV2.Types.Decoder
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    using SV2.Types.Utilities;

    /// <summary>
    /// FileSettingsBase
    /// </summary>
    [Serializable]
    [DataContract]
    [ServiceStack.Api(Description = "The base settings of a FileReader Pipeline module.")]
    public abstract class FileSettingsBase : IEquatable<FileSettingsBase>, IDeepCloneable, IStreamIdentity
    {
        #region IStreamIdentity properties

        /// <summary>
        /// Gets or sets the friendly name of the stream.
        /// </summary>
        [DataMember]
        [ServiceStack.ApiMember(Name = "FriendlyName", Description = "The friendly name of the stream.")]
        public string FriendlyName { get; set; }

        /// <summary>
        /// Gets the URI of the stream which is begin provided by this module.
        /// </summary>
        public Uri Uri
        {
            get
            {
                return new UriBuilder()
                {
                    Scheme = "file",
                    Host = "localhost",
                    Path = FilePath
                }.Uri;
            }
        }

        /// <summary>
        /// Gets the pretty URI of the stream which is begin provided by this module.
        /// This is the same as the URI unless this module provides the stream from a live input (e.g. Capture Card).
        /// In the latter case, the URI should be something like capture://0 (capture from capture device 0) and
        /// the pretty URI should be the live stream of that URI when it's connected to the live input, e.g. udp://225.1.1.1.
        /// </summary>
        public Uri PrettyUri => this.Uri;

        #endregion

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>
        /// The file path.
        /// </value>
        [DataMember]
        [ServiceStack.ApiMember(Name = "FilePath", Description = "The file path location.")]
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the flag indicating whether or not the FileReader should play the file in loop
        /// </summary>
        /// <value>
        ///	Boolean value indicating whether or not the FileReader should play the file in loop
        /// </value>
        [DataMember]
        [ServiceStack.ApiMember(Name = "NoLoop", Description = "Boolean value indicating whether or not the FileReader should play the file in loop. Default is false (always loop).")]
        public bool NoLoop { get; set; }

        #region operators based on Equals implementation

        /// <summary>
        /// Implements the == (equality) operator.
        /// </summary>
        /// <param name="left">The left argument of the operator.</param>
        /// <param name="right">The right argument of the operator.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(FileSettingsBase left, FileSettingsBase right)
        {
            // ReferenceEquals also returns true when both sides are null. The casts below stop
            // this operator from calling itself.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if ((object) left == null || (object) right == null)
            {
                return false;
            }

            // Both sides are non-null here. The virtual Equals then applies the exact-type rule.
            return left.Equals(right);
        }

        /// <summary>
        /// Implements the != (inequality) operator.
        /// </summary>
        /// <param name="left">The left argument of the operator.</param>
        /// <param name="right">The right argument of the operator.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(FileSettingsBase left, FileSettingsBase right)
        {
            return !(left == right);
        }

        #endregion

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as FileSettingsBase);
        }

        /// <summary>
        /// Determines whether the specified <see cref="FileSettingsBase"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="FileSettingsBase"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="FileSettingsBase"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(FileSettingsBase other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A FileSettingsLocalStorage and a FileSettingsUSB holding identical values are still
            // unequal, because the runtime type must match.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // String == is ordinal and case-sensitive. A null FriendlyName or FilePath equals null
            // but not an empty string.
            return this.FriendlyName == other.FriendlyName && this.FilePath == other.FilePath && this.NoLoop == other.NoLoop;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Hashes the same three fields that Equals compares, so equal settings hash alike.
            // Because these fields are mutable, changing one while the object sits in a hashed
            // collection loses it there.
            var hashCode = new HashCodeBuilder(0);
            hashCode.Add(this.FriendlyName);
            hashCode.Add(this.FilePath);
            hashCode.Add(this.NoLoop);

            // Returned through the builder's conversion to int.
            return hashCode;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {

            // Null or whitespace-only values print as "None", e.g. "FriendlyName = None, FilePath
            // = /a.ts, NoLoop file = false".
            return string.Format(
                CultureInfo.InvariantCulture,
                "FriendlyName = {0}, FilePath = {1}, NoLoop file = {2}",
                string.IsNullOrWhiteSpace(this.FriendlyName) ? "None" : this.FriendlyName,
                string.IsNullOrWhiteSpace(this.FilePath) ? "None" : this.FilePath,
                this.NoLoop ? "true" : "false");
        }

        /// <summary>
        /// Deep clone this object.
        /// </summary>
        /// <returns>A new instance of the derived class with all the properties deeply cloned.</returns>
        public abstract object DeepClone();

        /// <summary>
        /// Deeply clones the specified object.
        /// </summary>
        /// <param name="obj">An instance of the FileReader series to deeply clone.</param>
        /// <returns>
        /// A clone of this object.
        /// </returns>
        protected FileSettingsBase DeepClone(FileSettingsBase obj)
        {
            if (obj == null)
            {
                return null;
            }

            // Each derived class must pass in a new instance of its own type so that the clone
            // keeps the type Equals checks. Strings are immutable, so sharing them is enough for a
            // deep copy.
            obj.FriendlyName = this.FriendlyName;
            obj.FilePath = this.FilePath;
            obj.NoLoop = this.NoLoop;

            // The instance that was passed in is the one returned, now filled in.
            return obj;
        }
    }
}
