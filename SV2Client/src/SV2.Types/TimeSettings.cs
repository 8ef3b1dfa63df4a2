namespace SV2.Types
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    using SV2.Types.Utilities;

    /// <summary>
    /// Device time settings; equality and hashing use all three fields.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TimeSettings : IEquatable<TimeSettings>, IDeepCloneable
    {
        public TimeSettings()
        {
            // Defaults are the Toronto zone, NTP off, and an empty address rather than null.
            this.TimeZone = DeviceTimeZone.America_Toronto;
            this.NTPServerEnabled = false;
            this.NTPServerAddress = string.Empty;
        }

        /// <summary>
        /// Gets or sets the device time.
        /// </summary>
        [DataMember]
        public DeviceTimeZone TimeZone { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the NTP server should be used to set the device time or not.
        /// </summary>
        [DataMember]
        public bool NTPServerEnabled { get; set; }

        /// <summary>
        /// Gets or sets the ip address or host name of an NTP server to use to set the device time.
        /// </summary>
        [DataMember]
        public string NTPServerAddress { get; set; }

        /// <summary>
        /// Equalities operator.
        /// </summary>
        /// <param name="left">Left hand-side parameter.</param>
        /// <param name="right">Right hand-side parameter.</param>
        /// <returns>True or false, depending on the equality of the object passed.</returns>
        public static bool operator ==(TimeSettings left, TimeSettings right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if ((object)left == null || (object)right == null)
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
        public static bool operator !=(TimeSettings left, TimeSettings right)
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
            return this.Equals(obj as TimeSettings);
        }

        /// <summary>
        /// Equality methods.
        /// </summary>
        /// <param name="other">Object to be checked for equality. </param>
        /// <returns>True or false depending on the result of the function. </returns>
        public bool Equals(TimeSettings other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // The address is compared even when NTP is disabled, so two disabled settings with
            // different addresses are unequal.
            return this.TimeZone == other.TimeZone && this.NTPServerEnabled == other.NTPServerEnabled && this.NTPServerAddress == other.NTPServerAddress;
        }

        /// <summary>
        /// Function that gets the hash code.
        /// </summary>
        /// <returns>The generated hash code. </returns>
        public override int GetHashCode()
        {
            var hashcode = this.TimeZone.GetHashCode();
            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode += this.NTPServerEnabled.GetHashCode();
            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode = hashcode + this.NTPServerAddress?.GetHashCode() ?? 0;
            return hashcode;
        }

        /// <summary>
        /// Deep clone method
        /// </summary>
        /// <returns>A new time settings which is a clone of the current instance. </returns>
        public virtual object DeepClone()
        {
            // Builds the copy directly; sharing the address string is enough because strings are
            // immutable.
            return new TimeSettings
                       {
                           TimeZone = this.TimeZone,
                           NTPServerEnabled = this.NTPServerEnabled,
                           NTPServerAddress = this.NTPServerAddress
                       }; 
        }

        /// <summary>
        /// The override of the ToString method, returning a string containing information about the current instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> containing information about this instance.
        /// </returns>
        public override string ToString()
        {
            // Invariant culture keeps the text independent of machine settings. Every field,
            // including the last, ends with Environment.NewLine, e.g. "Timezone =
            // America_Toronto", then "NTP Enabled = False", each on its own line.
            return string.Format(
                CultureInfo.InvariantCulture,
                "Timezone = {0}{3} NTP Enabled = {1}{3} NTP Address = {2}{3}",
                this.TimeZone.ToString(),
                this.NTPServerEnabled,
                this.NTPServerAddress,
                Environment.NewLine);
        }
    }
}
