namespace SV2.Types.Decoder
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    using ServiceStack;

    /// <summary>
    /// The File Reader Module.
    /// </summary>
    /// <typeparam name="TMediaSettings">Generic type that represents the type of the stream settings of the file uri.</typeparam>
    [Serializable]
    [DataContract]
    [Api(Description = "The FileReader Pipeline module.")]
    public class FileReader<TMediaSettings> : ModuleBase<TMediaSettings>, IOutModule, IEquatable<FileReader<TMediaSettings>>, IStreamContent where TMediaSettings : FileSettingsBase, new()
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileReader{TMediaSettings}"/> class.
        /// </summary>
        public FileReader()
        {
        }

        /// <summary>
        /// Gets or sets the out modules.
        /// </summary>
        /// <value>The out modules.</value>
        [DataMember]
        [ApiMember(Name = "Out", Description = "The module connected at the output of this module. The FileReader.Out can only be a Decoder module, or remains unconnected if it is used in a PlayListItem or a ScheduleItem.")]
        public IModule Out { get; set; }

        #region IStreamIdentity

        /// <summary>
        /// Gets the friendly name of the stream.
        /// </summary>
        public string FriendlyName => this.Settings?.FriendlyName;

        /// <summary>
        /// Gets the URI of the stream. This is what the Stream Provider offers.
        /// </summary>
        public Uri Uri => this.Settings?.Uri;

        /// <summary>
        /// Gets the pretty URI of the stream. This is the URI of the source stream that the Stream Provider needs to recuperate to create its own
        /// stream, just knowing its URI.
        /// </summary>
        public Uri PrettyUri => this.Settings?.PrettyUri;

        /// <summary>
        /// Gets the URI of the Xcode of the stream. This is the URI of the Encoder and the parameters used to configure it.
        /// This information is provided to let an external entity configure the Encoder to receiver the stream.
        /// </summary>
        public Uri EncoderUri => null;

        #endregion

        #region Implementation from ModuleBase

        /// <summary>
        /// Implements the == (equality) operator.
        /// </summary>
        /// <param name="left">The left argument of the operator.</param>
        /// <param name="right">The right argument of the operator.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(FileReader<TMediaSettings> left, FileReader<TMediaSettings> right)
        {
            // ReferenceEquals covers the case where both sides are null. The object casts below
            // keep this operator from recursing into itself.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if ((object) left == null || (object) right == null)
            {
                return false;
            }

            // Both sides are non-null here, so the call cannot throw on a null receiver.
            return left.Equals(right);
        }

        /// <summary>
        /// Implements the != (inequality) operator.
        /// </summary>
        /// <param name="left">The left argument of the operator.</param>
        /// <param name="right">The right argument of the operator.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(FileReader<TMediaSettings> left, FileReader<TMediaSettings> right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a FileReader of the same TMediaSettings becomes null and
            // compares unequal.
            return this.Equals(obj as FileReader<TMediaSettings>);
        }

        /// <summary>
        /// Determines whether the specified <see cref="IModule"/>, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="IModule"/> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="IModule"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(IModule other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // An exact type match is required, so a subclass never equals its base. Readers built
            // on different settings types differ too.
            if (this.GetType() != other.GetType()) return false;

            return Equals(other as FileReader<TMediaSettings>);
        }

        /// <summary>
        /// Determines whether the specified <see cref="FileReader{TMediaSettings}" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="FileReader{TMediaSettings}" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="FileReader{TMediaSettings}" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(FileReader<TMediaSettings> other)
        {
            // This goes through the FileReader operator, which tests for null by reference without
            // calling back into Equals.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Repeats the exact-type rule so that callers reaching this overload directly get the
            // same answer as through Equals(IModule).
            if (GetType() != other.GetType())
            {
                return false;
            }

            // Only the ModuleBase state is compared. Out takes no part in equality here.
            return base.Equals(other);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // The result is appended to the base text, e.g. ", FileReader Name : None, Output :
            // None" for an unconnected reader with no name.
            var format = ", FileReader Name : {0}, Output : {1}";

            return base.ToString() + string.Format(CultureInfo.InvariantCulture, format,
                string.IsNullOrWhiteSpace(this.FriendlyName) ? "None" : this.FriendlyName,
                this.Out?.ModuleID.ToString() ?? "None");
        }

        /// <summary>
        /// Deep clone this object.
        /// </summary>
        /// <returns>A new instance of the derived class with all the properties deeply cloned.</returns>
        public override object DeepClone()
        {
            // The type argument is carried over, so the clone has the same settings type as this
            // reader.
            return this.DeepClone(new FileReader<TMediaSettings>());
        }

        /// <summary>
        /// Determines whether a specified module type can be connected at a specified endpoint.
        /// </summary>
        /// <param name="endPoint">The end point of this module.</param>
        /// <param name="moduleType">The type of the module to be connected.</param>
        /// <returns><c>true</c> if the module can be connected; otherwise, <c>false</c>.</returns>
        public override bool CanConnect(ModuleEndpoint endPoint, Type moduleType)
        {
            // True only for the Out endpoint with exactly Decoder. The In endpoint is always
            // refused.
            return endPoint != ModuleEndpoint.In && endPoint == ModuleEndpoint.Out && moduleType == typeof(Decoder);
        }

        /// <summary>
        /// Deeply clones the specified object.
        /// </summary>
        /// <param name="obj">An instance of the FileReader series to deeply clone.</param>
        /// <returns>A clone of this object.</returns>
        protected FileReader<TMediaSettings> DeepClone(FileReader<TMediaSettings> obj)
        {
            if (obj == null)
            {
                return null;
            }

            // The base copies its own state into obj. The instance that was passed in is the one
            // returned, not a new one.
            base.DeepClone(obj);

            return obj;
        }
        #endregion
    }
}
