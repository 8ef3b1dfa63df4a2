namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Equality and hashing look at the stream details only while IsProcessing is true, and at
    /// AACProfile only when audio is also present.
    /// </summary>
    [Serializable]
    [DataContract]
    public class StreamInformation
    {
        /// <summary>
        /// Gets or sets the ID of the Streamer Module
        /// </summary>
        [DataMember]
        public Guid StreamerModuleID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the Streamer is currently in a state where it is processing.
        /// Returns false if the Streamer is in any state other than READY/RUNNING.
        /// This is currently used as an indicator that the UI should connect to the stream URL via the SDP, if present.
        /// </summary>
        [DataMember]
        public bool IsProcessing { get; set; }

        /// <summary>
        /// Gets or sets the Address of the Streamer will stream to.
        /// </summary>
        [DataMember]
        public string StreamAddress { get; set; }

        /// <summary>
        /// Gets or sets the StreamingProtocol of the Streamer Module
        /// </summary>
        [DataMember]
        public StreamingProtocol Protocol { get; set; }

        /// <summary>
        /// Gets or sets the SDP of the StreamerModule
        /// </summary>
        [DataMember]
        public string SessionDescriptionProtocol { get; set; }

        /// <summary>
        /// Gets or sets the friendly name given to the Streamer Module
        /// </summary>
        [DataMember]
        public string FriendlyName { get; set; }

        /// <summary>
        /// Gets or sets the current Frame Size that the Streamer Module is outputting
        /// </summary>
        [DataMember]
        public Size FrameSize { get; set; }

        /// <summary>
        /// Gets or sets the current FrameRate that the Streamer Module is outputting
        /// </summary>
        [DataMember]
        public FrameRate FrameRate { get; set; }

        /// <summary>
        /// Gets or sets the current PixelFormat that the Streamer Module is outputting.
        /// </summary>
        [DataMember]
        public PixelFormat PixelFormat { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not an Audio Stream is present in this StreamerModule
        /// </summary>
        [DataMember]
        public bool IsAudioPresent { get; set; }

        /// <summary>
        /// Gets or sets the AAC Profile of the AAC Stream
        /// </summary>
        [DataMember]
        public AACProfile AACProfile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not there are user credentials set on the stream
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool AreCredentialsSet { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the stream source address is unavailable
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsStreamSourceAddressUnavailable { get; set; }

        #region Overrides and Operators

        /// <summary>
        /// Equalities operator.
        /// </summary>
        /// <param name="left">Left hand-side parameter.</param>
        /// <param name="right">Right hand-side parameter.</param>
        /// <returns>True or false, depending on the equality of the object passed.</returns>
        public static bool operator ==(StreamInformation left, StreamInformation right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // The casts to object keep this null test from calling this operator again.
            if (((object)left == null) || ((object)right == null))
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Computes the result of the != operator.
        /// </summary>
        /// <param name="left">Left hand-side parameter.</param>
        /// <param name="right">Right hand-side parameter.</param>
        /// <returns>True or false, depending on the equality of the object passed.</returns>
        public static bool operator !=(StreamInformation left, StreamInformation right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Check two object for equality.
        /// </summary>
        /// <param name="obj">Object to check for equality with the current instance. </param>
        /// <returns>True or false depending on the equality of the object passed. </returns>
        public override bool Equals(object obj)
        {
            // Any argument that is not a StreamInformation becomes null here and so compares
            // unequal.
            return this.Equals(obj as StreamInformation);
        }

        /// <summary>
        /// Equality methods.
        /// </summary>
        /// <param name="other">Object to be checked for equality. </param>
        /// <returns>True or false depending on the result of the function. </returns>
        public bool Equals(StreamInformation other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // An instance of a derived type never equals a base instance.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // These fields are compared in every state.
            bool comparison = this.StreamerModuleID == other.StreamerModuleID &&
                              this.IsProcessing == other.IsProcessing &&
                              this.FriendlyName == other.FriendlyName &&
                              this.Protocol == other.Protocol &&
                              this.IsStreamSourceAddressUnavailable == other.IsStreamSourceAddressUnavailable;

            // Gated on this instance's IsProcessing; when this line is reached, other's
            // IsProcessing matches because it was compared above.
            if (comparison && this.IsProcessing)
            {
                comparison = this.StreamAddress == other.StreamAddress &&
                             this.SessionDescriptionProtocol == other.SessionDescriptionProtocol &&
                             this.FrameSize == other.FrameSize &&
                             this.FrameRate == other.FrameRate &&
                             this.PixelFormat == other.PixelFormat &&
                             this.IsAudioPresent == other.IsAudioPresent &&
                             this.AreCredentialsSet == other.AreCredentialsSet;

                // Both sides have audio at this point, because IsAudioPresent was already
                // compared.
                if (comparison && this.IsAudioPresent)
                {
                    comparison = this.AACProfile == other.AACProfile;
                }
            }

            return comparison;
        }

        /// <summary>
        /// Function that gets the hash code.
        /// </summary>
        /// <returns>The generated hash code. </returns>
        public override int GetHashCode()
        {
            // Mirrors Equals: the same fields are hashed under the same IsProcessing and
            // IsAudioPresent conditions. A field added to a branch of Equals must be added to the
            // matching branch here, or equal objects could hash differently.
            var hashCode = this.StreamerModuleID.GetHashCode();

            // Shift left two bits and OR in the top two, so each field lands in a different
            // position.
            hashCode = (hashCode << 2) | (hashCode >> 30);
            hashCode += this.IsProcessing.GetHashCode();

            hashCode = (hashCode << 2) | (hashCode >> 30);
            // A null name adds zero.
            hashCode += this.FriendlyName?.GetHashCode() ?? 0;

            hashCode = (hashCode << 2) | (hashCode >> 30);
            hashCode += this.Protocol.GetHashCode();

            hashCode = (hashCode << 2) | (hashCode >> 30);
            hashCode += this.IsStreamSourceAddressUnavailable.GetHashCode();

            // Stream details are left out while not processing, because Equals ignores them then.
            if (this.IsProcessing)
            {
                hashCode = (hashCode << 2) | (hashCode >> 30);
                hashCode += this.StreamAddress?.GetHashCode() ?? 0;

                hashCode = (hashCode << 2) | (hashCode >> 30);
                hashCode += this.SessionDescriptionProtocol?.GetHashCode() ?? 0;

                hashCode = (hashCode << 2) | (hashCode >> 30);
                hashCode += this.FrameSize?.GetHashCode() ?? 0;

                hashCode = (hashCode << 2) | (hashCode >> 30);
                hashCode += this.FrameRate?.GetHashCode() ?? 0;

                hashCode = (hashCode << 2) | (hashCode >> 30);
                hashCode += this.PixelFormat.GetHashCode();

                hashCode = (hashCode << 2) | (hashCode >> 30);
                hashCode += this.IsAudioPresent.GetHashCode();

                hashCode = (hashCode << 2) | (hashCode >> 30);
                hashCode += this.AreCredentialsSet.GetHashCode();

                if (this.IsAudioPresent)
                {
                    hashCode = (hashCode << 2) | (hashCode >> 30);
                    hashCode += this.AACProfile.GetHashCode();
                }
            }

            return hashCode;
        }

        #endregion

        /// <summary>
        /// Deep clone method.
        /// </summary>
        /// <returns>A new stream information which is a clone of the current instance. </returns>
        public virtual object DeepClone()
        {
            return this.DeepClone(new StreamInformation());
        }

        /// <summary>
        /// Deep clone method.
        /// </summary>
        /// <param name="obj">The object to clone in. </param>
        /// <returns> A new streaminformation  that contains the deep cloned object.</returns>
        public StreamInformation DeepClone(StreamInformation obj)
        {
            // Fills the caller's instance and returns it; obj must not be null. Strings are copied
            // by reference, which is enough because strings are immutable; FrameSize and FrameRate
            // get their own clones.
            obj.StreamerModuleID = this.StreamerModuleID;
            obj.IsProcessing = this.IsProcessing;
            obj.StreamAddress = this.StreamAddress;
            obj.Protocol = this.Protocol;
            obj.SessionDescriptionProtocol = this.SessionDescriptionProtocol;
            obj.FriendlyName = this.FriendlyName;
            // A null FrameSize stays null, and the as cast also yields null if the clone is not a
            // Size.
            obj.FrameSize = this.FrameSize?.DeepClone() as Size;
            obj.FrameRate = this.FrameRate?.DeepClone() as FrameRate;
            obj.PixelFormat = this.PixelFormat;
            obj.IsAudioPresent = this.IsAudioPresent;
            obj.AACProfile = this.AACProfile;
            obj.AreCredentialsSet = this.AreCredentialsSet;
            obj.IsStreamSourceAddressUnavailable = this.IsStreamSourceAddressUnavailable;

            return obj;
        }
    }
}
