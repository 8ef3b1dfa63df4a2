using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace SV2.Types
{
    /// <summary>
    /// Recording module. Its settings type is RecorderSettings, and its single input is limited to
    /// Encoder modules by CanConnect.
    /// </summary>
    [DataContract]
    [Serializable]
    public class Recorder : ModuleBase<RecorderSettings>,
        IInModule, IEquatable<Recorder>
    {
        #region Construction
        /// <summary>
        /// DeepClone creates its copy through this parameterless constructor.
        /// </summary>
        public Recorder()
        {
        }
        #endregion //Construction

        #region Properties
        /// <summary>
        /// The input to this module is always an Encoder module
        /// </summary>
        [DataMember]
        public IModule In { get; set; }
        #endregion //Properties

        #region Operators
        /// <summary>
        /// Equality operator
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The <see cref="bool"/> equality result.</returns>
        public static bool operator ==(Recorder left, Recorder right)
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
        public static bool operator !=(Recorder left, Recorder right)
        {
            return !(left == right);
        }
        #endregion //Operators

        #region Equality members
        /// <summary>
        /// Determines whether the specified <see cref="Module" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="Module" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as Recorder);
        }

        /// <summary>
        /// Determines whether the specified <see cref="Module" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="IModule" /> to compare to this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="Module" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(IModule other)
        {
            // IModule is an interface, so this test compares references and does not call the
            // Recorder operator.
            if(other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Requires the exact runtime type, so a subclass instance is rejected before the typed
            // comparison.
            if (GetType() != other.GetType())
            {
                return false;
            }

            // The type check above guarantees this cast succeeds.
            return this.Equals(other as Recorder);
        }

        /// <summary>
        /// Determines whether the specified <see cref="Recorder" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="Recorder" /> to compare to this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="Recorder" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(Recorder other)
        {
            if ((object)other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (GetType() != other.GetType())
            {
                return false;
            }

            // Once the type matches, equality is decided by the base class.
            return base.Equals(other);
        }
        #endregion //Equality members
        #region Object overrides

        public override int GetHashCode()
        {
            // Delegates to the base class, as Equals does, so equal recorders hash alike.
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Shows the connected input module's ID, or None when In is null.
            return base.ToString() +
                string.Format(CultureInfo.InvariantCulture
                    , ", Input = {0}"
                    , In?.ModuleID.ToString() ?? "None");
        }
        #endregion //Object overrides

        #region ICloneable
        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public override object DeepClone()
        {
            // Passes a new Recorder so the base class fills it and the copy keeps the Recorder
            // type.
            return base.DeepClone(new Recorder());
        }
        #endregion //ICloneable

        #region IModule
        /// <summary>
        /// True if End Point can be connected. False otherwise.
        /// </summary>
        /// <param name="endPoint">The end point.</param>
        /// <param name="moduleType">Type of the module.</param>
        public override bool CanConnect(ModuleEndpoint endPoint, Type moduleType)
        {
            // Only the In endpoint accepts a connection. Every other endpoint returns false.
            switch (endPoint)
            {
                case ModuleEndpoint.In:
                    // Uses exact type equality, so a type derived from Encoder is refused.
                    return moduleType == typeof(Encoder);
                default:
                    return false;
            }
        }
        #endregion //IModule
    }
}
