using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    /// <summary>
    /// Encapsulates limited basic module properties.
    /// </summary>
    [DataContract]
    [Serializable]
    public class StartableModuleInfo : IEquatable<StartableModuleInfo>, IDeepCloneable
    {
        /// <summary>
        /// GUID of this module
        /// </summary>
        [DataMember]
        public Guid ModuleID { get; set; }

        /// <summary>
        /// Type of this module
        /// </summary>
        [DataMember]
        public string ModuleType { get; set; }

        /// <summary>
        /// Name of this module
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// User action that's performed as result of a trip or field event.
        /// </summary>
        [DataMember]
        public UserAction UserAction { get; set; }

        #region Operators
        /// <summary>
        /// Equality operator
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The <see cref="bool"/> equality result.</returns>
        public static bool operator ==(StartableModuleInfo left, StartableModuleInfo right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // The casts to object make these null tests compare references instead of calling this
            // operator again.
            if ((object)left == null || (object)right == null)
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Inequality operator
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The <see cref="bool"/> equality result.</returns>
        public static bool operator !=(StartableModuleInfo left, StartableModuleInfo right)
        {
            return !(left == right);
        }
        #endregion //Operators
        #region Equality
        /// <summary>
        /// Determines whether the specified <see cref="StartableModuleInfo" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="StartableModuleInfo" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as StartableModuleInfo);
        }

        /// <summary>
        /// All four fields must match. String == is ordinal and case-sensitive, so "Encoder" and
        /// "encoder" differ.
        /// </summary>
        public bool Equals(StartableModuleInfo other)
        {
            if ((object)other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Requires the exact runtime type, so a subclass instance never equals a base
            // instance.
            if (GetType() != other.GetType())
            {
                return false;
            }

            return (ModuleID == other.ModuleID) &&
                (ModuleType == other.ModuleType) &&
                (Name == other.Name) &&
                (UserAction == other.UserAction);

        }
        #endregion //Equality
        #region Object overrides

        public override int GetHashCode()
        {
            unchecked
            {
                var result = ModuleID.GetHashCode();
                // When ModuleType or Name is null, the lifted sum is null and result becomes 0,
                // dropping the fields mixed in before it.
                result = (((result << 2) | (result >> 30)) + ModuleType?.GetHashCode()) ?? 0;
                result = (((result << 2) | (result >> 30)) + Name?.GetHashCode()) ?? 0;
                result = ((result << 2) | (result >> 30)) + UserAction.GetHashCode();
                return result;
            }
        }
        #endregion //Object overrides
        #region ICloneable
        /// <summary>
        /// Performs a deep copy of the specified <see cref="StartableModuleInfo"/> to its relative.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>The specified <see cref="StartableModuleInfo"/> copied into its relative.</returns>
        public StartableModuleInfo DeepClone(StartableModuleInfo obj)
        {
            // obj must not be null. It is written to without a check.
            obj.ModuleID = ModuleID;
            obj.ModuleType = ModuleType;
            obj.Name = Name;
            obj.UserAction = this.UserAction;
            return obj;
        }

        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public virtual object DeepClone()
        {
            // Passes a new instance so the overload above fills it.
            return DeepClone(new StartableModuleInfo());
        }
        #endregion //ICloneable
    }
}
