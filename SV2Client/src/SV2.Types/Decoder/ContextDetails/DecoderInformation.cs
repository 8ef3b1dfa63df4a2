/*
 * Holds a device's general hardware description (CPU configuration, maximum aperture size, first
 * Ethernet interface and maximum temperature) as a serializable data contract with ServiceStack
 * API metadata. Equality compares all four properties. GetHashCode mixes the same four, so equal
 * instances hash alike. DeepClone builds a new instance that copies the scalar values and clones
 * the Ethernet interface instead of sharing it.
 */
using System;
using System.Runtime.Serialization;
using SV2.Types.Extensions;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    /// <summary>
    /// Decoder Generic Info
    /// </summary>
    [Serializable]
    [DataContract]
    [ServiceStack.Api(Description = "Device Generic Information.")]
    public class GenericInformation : IDeepCloneable, IEquatable<GenericInformation>
    {
        /// <summary>
        /// Gets or sets the decoder CPU configuration
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "CPUConfiguration", Description = "The CPU configuration on the board.")]
        [ServiceStack.ApiAllowableValues("CPUConfiguration", typeof(CPUConfiguration))]
        public CPUConfiguration CPUConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the Maximum aperture Size.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "MaximumApertureSize", Description = "Device Max Aperture size (in megabytes).")]
        public Int32 MaximumApertureSize { get; set; }

        /// <summary>
        /// Gets or sets the Ethernet interface information (network specific info).
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "EthernetInterface1", Description = "Device Network Specific Ethernet interface information.")]
        public EthernetInterfaceInformation EthernetInterface1 { get; set; }

        /// <summary>
        /// Gets or sets the Maximum Temperature 
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "MaximumTemperature", Description = "Device Maximum Temperature.")]
        public Double MaximumTemperature { get; set; }

        #region Equals and Operators

        /// <summary>
        /// Null-aware equality with three cases. (null, null) gives true and (null, x) gives false.
        /// (x, anything) defers to Equals, which itself returns false when the right side is null.
        /// </summary>
        public static Boolean operator ==(GenericInformation left, GenericInformation right)
        {
            return left.IsNull()
                ? right.IsNull()
                : left.Equals(right);
        }

        public static Boolean operator !=(GenericInformation left, GenericInformation right)
        {
            return !(left == right);
        }

        public Boolean Equals(GenericInformation other)
        {
            // Checked first so that a null argument returns false before the member comparisons
            // below dereference it.
            if (other.IsNull())
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // EthernetInterface1 uses its own type's == operator, so whether two separately built
            // interfaces match depends on that type. MaximumTemperature uses double ==, under
            // which NaN never equals NaN. A copy holding NaN therefore compares unequal, although
            // the same reference compares equal through the check above.
            return (this.CPUConfiguration == other.CPUConfiguration) &&
                   (this.MaximumApertureSize == other.MaximumApertureSize) &&
                   (this.EthernetInterface1 == other.EthernetInterface1) &&
                   (this.MaximumTemperature == other.MaximumTemperature);
        }

        public override Boolean Equals(Object obj)
        {
            // A null argument, or one that is not a GenericInformation, becomes null through 'as'
            // and therefore yields false.
            return (this.Equals(obj as GenericInformation));
        }

        /// <summary>
        /// Returns the hashcode for this <see cref="GenericInformation"/>.
        /// </summary>
        public override Int32 GetHashCode()
        {
            // Feeds the same properties that Equals compares, keeping equal instances on equal
            // hash codes. The builder is returned through its conversion to Int32.
            HashCodeBuilder hashCodeBuilder = new HashCodeBuilder();

            hashCodeBuilder.Add(this.CPUConfiguration);
            hashCodeBuilder.Add(this.MaximumApertureSize);
            hashCodeBuilder.Add(this.EthernetInterface1);
            hashCodeBuilder.Add(this.MaximumTemperature);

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

            // Value properties are assigned directly. The Ethernet interface is cloned when
            // present and left null otherwise, so editing the clone's interface does not touch
            // this instance's.
            return new GenericInformation
            {
                CPUConfiguration = this.CPUConfiguration,
                MaximumApertureSize = this.MaximumApertureSize,
                EthernetInterface1 = this.EthernetInterface1?.DeepCloneInferred(),
                MaximumTemperature = this.MaximumTemperature
            };
        }

        #endregion        
    }
}
