/*
 * Holds a device's time configuration: time zone, NTP server address and a reference UTC time.
 * Equality and hashing use the same three properties. DeepClone copies them into a new
 * TimeSettings, and ToString renders them on one culture-invariant line.
 */
using System;
using System.Runtime.Serialization;
using SV2.Types.Utilities;
using SV2.Types.Extensions;

namespace SV2.Types.Decoder.ContextDetails
{
    /// <summary>
    /// Time settings
    /// </summary>
    [Serializable]
    [DataContract]
    [ServiceStack.Api(Description = "Device time settings.")]
    public class TimeSettings : IEquatable<TimeSettings>, IDeepCloneable
    {
        /// <summary>
        /// A newly constructed instance defaults to America_Toronto until another zone is assigned.
        /// </summary>
        [DataMember]
        [ServiceStack.ApiMember(Name = "TimeZone", Description = "Device time zone.")]
        [ServiceStack.ApiAllowableValues("TimeZone", typeof(DeviceTimeZone))]
        public DeviceTimeZone TimeZone { get; set; } = DeviceTimeZone.America_Toronto;

        /// <summary>
        /// Starts as an empty string rather than null, so a default instance does not equal one
        /// whose address was set to null.
        /// </summary>
        [DataMember]
        [ServiceStack.ApiMember(Name = "NTPServerAddress", Description = "NTP (Network Time Protocol) server address.")]
        public string NTPServerAddress { get; set; } = String.Empty;

        /// <summary>
        /// Gets or sets the reference time (UTC).
        /// </summary>
        [DataMember]
        [ServiceStack.ApiMember(Name = "ReferenceTimeUtc", Description = "Reference UTC time.")]
        public SystemTime ReferenceTimeUtc { get; set; }

        public static Boolean operator ==(TimeSettings left, TimeSettings right) 
        {
            return left.IsNull()
                       ? right.IsNull()
                       : left.Equals(right);
        }

        public static Boolean operator !=(TimeSettings left, TimeSettings right)
        {
            return !(left == right);
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as TimeSettings);
        }

        public Boolean Equals(TimeSettings other)
        {
            // The reference check runs before the null check here. For a null argument
            // ReferenceEquals is false, and the IsNull check below then decides the result.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if(other.IsNull())
            {
                return false;
            }

            return TimeZone == other.TimeZone &&
                   this.NTPServerAddress == other.NTPServerAddress &&
                   this.ReferenceTimeUtc == other.ReferenceTimeUtc;
        }

        /// <summary>
        /// Gets the hash code of the current object.
        /// </summary>
        /// <returns>An integer hash code.</returns>
        public override Int32 GetHashCode()
        {
            HashCodeBuilder hashCodeBuilder = new HashCodeBuilder();

            hashCodeBuilder.Add(TimeZone);
            hashCodeBuilder.Add(NTPServerAddress);
            hashCodeBuilder.Add(ReferenceTimeUtc);

            return hashCodeBuilder;
        }

        /// <summary>
        /// Deep clone this instance.
        /// </summary>
        /// <returns>The deep cloned instance.</returns>
        public virtual Object DeepClone()
        {
            // Has no null guard and always builds a base TimeSettings. A derived type must
            // override this method to get a clone of its own type.
            return new TimeSettings
            {
                TimeZone = this.TimeZone,
                NTPServerAddress = this.NTPServerAddress,
                ReferenceTimeUtc = this.ReferenceTimeUtc
            };
        }

        public override String ToString()
        {
            // InvariantCulture is passed so that arguments which honor a format provider render
            // the same under any thread culture.
            return String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                 "Timezone = {0} NTP Address = {1} Reference Time (UTC) = {2}",
                                 TimeZone.ToString(),
                                 NTPServerAddress,
                                 ReferenceTimeUtc);
        }
    }
}
