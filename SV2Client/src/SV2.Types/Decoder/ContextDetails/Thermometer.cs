/*
 * Describes one thermometer by identifier, associated sub-device name and sub-device type.
 * Equality is strict about runtime type. Cloning goes through a copy-into-destination overload,
 * which the virtual parameterless DeepClone feeds with a fresh instance.
 */
using System;
using System.Runtime.Serialization;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    [Serializable]
    [DataContract]
    [ServiceStack.Api(Description = "Thermometer information.")]
    public class Thermometer : IEquatable<Thermometer>, IDeepCloneable
    {
        #region Properties

        [DataMember]
        [ServiceStack.ApiMember(Name = "Id", Description = "Thermometer identifier.")]
        public Int32 Id { get; set; }

        [DataMember]
        [ServiceStack.ApiMember(Name = "Name", Description = "Sub-Device name associated with this thermometer.")]
        public String Name { get; set; }

        [DataMember]
        [ServiceStack.ApiMember(Name = "Type", Description = "Sub-Device Type.")]
        [ServiceStack.ApiAllowableValues("Type", typeof(SubDeviceType))]
        public SubDeviceType Type { get; set; }

        #endregion

        #region Equals and Operators

        public static Boolean operator ==(Thermometer left, Thermometer right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // The casts to Object force a reference comparison. Using == on Thermometer here would
            // call this operator again and recurse without end.
            if (((Object)left == null) || ((Object)right == null))
            {
                return false;
            }

            // Reached only when both sides are non-null and distinct, for example two separately
            // created thermometers with Id 3.
            return left.Equals(right);
        }

        public static Boolean operator !=(Thermometer left, Thermometer right)
        {
            return !(left == right);
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as Thermometer);
        }

        public Boolean Equals(Thermometer other)
        {
            // This calls the overloaded == above, which returns true for a null argument without
            // calling Equals, so there is no recursion.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A derived-type instance never equals a plain Thermometer, even when Id, Name and
            // Type are identical.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            return (this.Id == other.Id) &&
                   (this.Name == other.Name) &&
                   (this.Type == other.Type);
        }

        /// <summary>
        /// Returns the hashcode for this <see cref="Thermometer"/>.
        /// </summary>
        public override Int32 GetHashCode()
        {
            HashCodeBuilder hashCodeBuilder = new HashCodeBuilder();

            hashCodeBuilder.Add(this.Id);
            hashCodeBuilder.Add(this.Name);
            hashCodeBuilder.Add(this.Type);

            return hashCodeBuilder;
        }

        #endregion

        #region IDeepCloneable Members

        /// <summary>
        /// Deep clone this object into the specified destination.
        /// </summary>
        public Thermometer DeepClone(Thermometer obj)
        {
            // obj must be non-null. Its three properties are overwritten and the same object is
            // returned.
            obj.Id = this.Id;
            obj.Name = this.Name;
            obj.Type = this.Type;

            return obj;
        }

        /// <summary>
        /// Deep clone this object.
        /// </summary>
        public virtual Object DeepClone()
        {
            // Virtual so that a derived type can pass its own new instance to the overload above
            // and have the base properties filled in.
            return DeepClone(new Thermometer());
        }

        #endregion
    }
}
