using PELVELIN.SSDP.Semantics;
using System;
using System.Diagnostics.Contracts;
using System.Globalization;
using ServiceStack;

namespace SV2.Types
{
    /// <summary>
    /// Class PassthroughInfo.
    /// </summary>
    [Serializable]
    [Api(Description = "Pass-through Monitor Information")]
    public class PassthroughInfo : IEquatable<PassthroughInfo>, IDeepCloneable
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is passthrough capable.
        /// </summary>
        /// <value><c>true</c> if this instance is passthrough capable; otherwise, <c>false</c>.</value>
        [ApiMember(Name = "IsPassthroughCapable", Description = "Value indicating whether a pass-through connector exists.")]
        public bool IsPassthroughCapable { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [monitor is present].
        /// </summary>
        /// <value><c>true</c> if [monitor is present]; otherwise, <c>false</c>.</value>
        [ApiMember(Name = "MonitorIsPresent", Description = "Value indicating whether a monitor is attached to the pass-through connector.")]
        public bool MonitorIsPresent { get; set; }
        /// <summary>
        /// Gets or sets the manufacturer's name.
        /// </summary>
        /// <value>The manufacturer's name.</value>
        [ApiMember(Name = "Manufacturer", Description = "Attached monitor\'s manufacturer.")]
        public String Manufacturer { get; set; }
        /// <summary>
        /// Gets or sets the model name.
        /// </summary>
        /// <value>The model name.</value>
        [ApiMember(Name = "Model", Description = "Attached monitor\'s model.")]
        public String Model { get; set; }
        /// <summary>
        /// Gets or sets the preferred mode.
        /// </summary>
        /// <value>The preferred mode.</value>
        [ApiMember(Name = "PreferredMode", Description = "Attached monitor\'s preferred mode.")]
        public VideoMode PreferredMode { get; set; }

        #region IEquatable implementation

        /// <summary>
        /// Indicates whether two arguments are equal.
        /// </summary>
        /// <param name="left">Left-hand value.</param>
        /// <param name="right">Right-hand value.</param>
        /// <returns>true if left=right, false otherwise.</returns>
        public static bool operator ==(PassthroughInfo left, PassthroughInfo right)
        {
            // This also makes two null operands equal.
            if (ReferenceEquals(left, right)) { return true; }

            // If either is null then they are not equal
            if ((object)left == null || (object)right == null) { return false; }

            return left.Equals(right);
        }

        /// <summary>
        /// Indicates whether two arguments are not equal.
        /// </summary>
        /// <param name="left">Left-hand value.</param>
        /// <param name="right">Right-hand value.</param>
        /// <returns>true if left!=right, false otherwise.</returns>
        public static bool operator !=(PassthroughInfo left, PassthroughInfo right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            // An argument that is not a PassthroughInfo casts to null and compares unequal.
            return this.Equals(obj as PassthroughInfo);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same name.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An name object to compare to this object .</param>
        public bool Equals(PassthroughInfo other)
        {
            if (other == null) { return false; }

            if (ReferenceEquals(this, other)) { return true; }

            // The runtime types must match exactly.
            if (this.GetType() != other.GetType()) { return false; }

            // Fields are compared in stages: capability first, then the monitor flag, then the
            // monitor details.
            bool result = IsPassthroughCapable == other.IsPassthroughCapable;

            // When neither side is passthrough capable, MonitorIsPresent is not compared.
            if (result && IsPassthroughCapable)
            {
                result = MonitorIsPresent == other.MonitorIsPresent;
            }

            // The details are compared whenever the result still holds and this instance reports a
            // monitor, even when capability is false. Otherwise they are ignored.
            if (result && MonitorIsPresent)
            {
                // Strings compare by value. PreferredMode uses VideoMode's ==, which is reference
                // equality unless that type overloads it.
                result = Manufacturer == other.Manufacturer
                         && Model == other.Model
                         && PreferredMode == other.PreferredMode;
            }

            return result;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // The hash follows the same staging, so fields skipped by the stages add nothing.
                int result = IsPassthroughCapable.GetHashCode();

                // Shift left by two, OR in the top bits, add the monitor flag's hash. A capable
                // device with a monitor gives 1 shifted to 4, plus 1, so 5.
                result = (result << 2 | result >> 30) + (IsPassthroughCapable ? MonitorIsPresent.GetHashCode() : 0);

                if (IsPassthroughCapable && MonitorIsPresent)
                {
                    // The sum is a nullable int. A null Manufacturer makes the whole expression
                    // null, and ?? then resets the running hash to 0. The same holds for Model and
                    // PreferredMode.
                    result = ((result << 2 | result >> 30) + Manufacturer?.GetHashCode()) ?? 0;
                    result = ((result << 2 | result >> 30) + Model?.GetHashCode()) ?? 0;
                    result = ((result << 2 | result >> 30) + PreferredMode?.GetHashCode()) ?? 0;
                }

                return result;
            }
        }

        #endregion

        #region IObject implementation

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Null strings print as "missing", and a null PreferredMode as "missing!".
            return string.Format(
                CultureInfo.InvariantCulture,
                "Passthrough capable = {0}, Monitor present = {1} , Manufaturer = {2}, Model = {3}, PreferredMode = {4}",
                this.IsPassthroughCapable,
                this.MonitorIsPresent,
                this.Manufacturer ?? "missing",
                this.Model ?? "missing",
                this.PreferredMode?.ToString() ?? "missing!"
                );
        }

        #endregion

        #region Implementation of IDeepCloneable

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        [Pure]
        public virtual object DeepClone()
        {
            // Strings are shared because they are immutable, and only PreferredMode is
            // deep-cloned. The result is always a PassthroughInfo, whatever the runtime type.
            return new PassthroughInfo
            {
                IsPassthroughCapable = this.IsPassthroughCapable,
                MonitorIsPresent = this.MonitorIsPresent,
                Manufacturer = this.Manufacturer,
                Model = this.Model,
                PreferredMode = this.PreferredMode?.DeepClone() as VideoMode
            };
        }

        #endregion
    }
}
