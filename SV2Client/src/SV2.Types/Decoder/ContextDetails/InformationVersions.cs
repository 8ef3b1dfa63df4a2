/*
 * Carries a device's version identifiers as a serializable contract documented for ServiceStack: a
 * numeric audio/video processor revision plus firmware, image and PINS release-date strings.
 * Equality, hashing and cloning all cover the same four properties. As a result, instances that
 * compare equal also hash equal, and a clone compares equal to its source.
 */
using System;
using System.Runtime.Serialization;
using SV2.Types.Extensions;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    [Serializable]
    [DataContract]
    [ServiceStack.Api(Description = "Device version Information.")]
    public class InformationVersions : IEquatable<InformationVersions>, IDeepCloneable
    {
        [DataMember]
        [ServiceStack.ApiMember(Name = "AVProcRevision", Description = "Device AudioVideo processor revision.")]
        public Int32 AVProcRevision { get; set; }

        [DataMember]
        [ServiceStack.ApiMember(Name = "FirmwareRevision", Description = "Device Firmware revision.")]
        public String FirmwareRevision { get; set; }

        [DataMember]
        [ServiceStack.ApiMember(Name = "ImageVersion", Description = "Device Image version.")]
        public String ImageVersion { get; set; }

        [DataMember]
        [ServiceStack.ApiMember(Name = "PINSReleaseDate", Description = "Release date of the PINS structure.")]
        public String PINSReleaseDate { get; set; }

        #region Equals and Operators

        public static Boolean operator ==(InformationVersions left, InformationVersions right)
        {
            // Both null gives true and only left null gives false. Otherwise Equals decides, and
            // it also handles a null right side.
            return left.IsNull()
                ? right.IsNull()
                : left.Equals(right);
        }

        public static Boolean operator !=(InformationVersions left, InformationVersions right)
        {
            return !(left == right);
        }

        public Boolean Equals(InformationVersions other)
        {
            // A null argument is rejected first, so the member comparisons below never read from
            // it.
            if (other.IsNull())
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The string properties use String's == operator, which compares contents ordinally.
            // Two null strings match, but a null string and an empty string do not.
            return (this.AVProcRevision == other.AVProcRevision) &&
                   (this.FirmwareRevision == other.FirmwareRevision) &&
                   (this.ImageVersion == other.ImageVersion) &&
                   (this.PINSReleaseDate == other.PINSReleaseDate);
        }

        public override Boolean Equals(Object obj)
        {
            // Arguments that are null or of another type become null via 'as' and compare false.
            return (this.Equals(obj as InformationVersions));
        }

        /// <summary>
        /// Returns the hashcode for this <see cref="InformationVersions"/>.
        /// </summary>
        public override Int32 GetHashCode()
        {
            // Must list exactly the properties Equals compares. Adding a property to one list but
            // not the other breaks the rule that equal instances share a hash code.
            HashCodeBuilder hashCodeBuilder = new HashCodeBuilder();

            hashCodeBuilder.Add(this.AVProcRevision);
            hashCodeBuilder.Add(this.FirmwareRevision);
            hashCodeBuilder.Add(this.ImageVersion);
            hashCodeBuilder.Add(this.PINSReleaseDate);

            return hashCodeBuilder;
        }

        #endregion

        #region IDeepCloneable Members

        /// <summary>
        /// Deep clone this instance.
        /// </summary>
        /// <returns>The deep cloned instance.</returns>
        public Object DeepClone()
        {
            if (this.IsNull())
            {
                return null;
            }

            // The strings are shared rather than copied. .NET strings are immutable, so the clone
            // still cannot be changed through this instance.
            return new InformationVersions
            {
                AVProcRevision = this.AVProcRevision,
                FirmwareRevision = this.FirmwareRevision,
                ImageVersion = this.ImageVersion,
                PINSReleaseDate = this.PINSReleaseDate
            };
        }

        #endregion
    }
}
