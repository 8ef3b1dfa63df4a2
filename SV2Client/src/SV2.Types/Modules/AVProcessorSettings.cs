using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace SV2.Types
{
    /// <summary>
    /// A terminology definintion: In the V2 'core', a pipeline represents an end-to-end isolated module processing chain. 
    /// Within a pipeline, multiple modules are chained to form a 'module graph'. 
    /// Module topology, internal to a pipeline, is formed as a product of the aggregation of each module's internal connection state.
    /// Once a 'module graph' is formed, its viable inputs (the first modules) and outputs (the last modules) are made known to external clients.
    /// Externally, the terminology of 'input' and 'output' is preferred for their dataflow truth; in the domain of their inward facing connections, an 'input' module is considered an 'output' module and vice versa. 
    /// </summary>
    /// <summary>
    /// AVProcessor object definition.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AVProcessorSettings : IEquatable<AVProcessorSettings>, IDeepCloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AVProcessorSettings"/> class.
        /// </summary>
        public AVProcessorSettings()
        {
            // Create sub objects
            this.FrameSize = new Size { Width = 1920, Height = 1080 };
            // Together with FrameSize above, the defaults give a 1920x1080 frame in 8-bit YUV
            // 4:2:0.
            this.PixelFormat = PixelFormat.YUV420_8bits;
            // Alpha 255 makes the default background fully opaque black.
            this.BackgroundColor = new ArgbPixel { Red = 0, Green = 0, Blue = 0, Alpha = 255 };
            // 60 over 1 means 60 frames per second. A rate of 30000 over 1001 would give about
            // 29.97.
            this.FrameRate = new FrameRate { Numerator = 60, Denominator = 1 };
            // DataContractSerializer does not run this constructor. Members absent from a payload
            // keep their type defaults (null, false, zero) rather than these values.
            this.FailSafeImageName = string.Empty;
            // InputFailSafe is obsolete but still feeds equality, hashing and cloning. Two
            // settings differing only in this flag compare unequal.
            this.InputFailSafe = false;
            this.InputFailSafeMode = FailSafeType.Unknown;
        }

        /// <summary>
        /// Gets or sets the size of the output video frame.
        /// </summary>
        [DataMember]
        public Size FrameSize { get; set; }

        /// <summary>
        /// Gets or sets the buffer's pixel format.
        /// </summary>
        [DataMember]
        public PixelFormat PixelFormat { get; set; }

        /// <summary>
        /// Gets or sets the output frame frame rate.
        /// </summary>
        /// <value>
        /// The frame rate.
        /// </value>
        [DataMember]
        public FrameRate FrameRate { get; set; }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>
        /// The color of the background.
        /// </value>
        [DataMember]
        public ArgbPixel BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [input fail safe].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [input fail safe]; otherwise, <c>false</c>.
        /// </value>
        [Obsolete("This property is deprecated. Use InputFailSafeMode property", false)]
        [DataMember(IsRequired = false)]
        public bool InputFailSafe { get; set; }

        /// <summary>
        /// Gets or sets the name of the fail safe image.
        /// </summary>
        /// <value>
        /// The name of the fail safe image.
        /// </value>
        [DataMember(IsRequired = false)]
        public string FailSafeImageName { get; set; }

        /// <summary>
        /// Gets or sets the input fail safe mode.
        /// </summary>
        /// <value>
        /// The input fail safe mode.
        /// </value>
        [DataMember(IsRequired = false)]
        public FailSafeType InputFailSafeMode { get; set; }

        #region IEquatable implementation

        /// <summary>
        /// Indicates whether two arguments are equal.
        /// </summary>
        /// <param name="left">
        /// Left-hand value.
        /// </param>
        /// <param name="right">
        /// Right-hand value.
        /// </param>
        /// <returns>
        /// true if left=right, false otherwise.
        /// </returns>
        public static bool operator ==(AVProcessorSettings left, AVProcessorSettings right)
        {
            // The reference check also makes two null operands equal.
            if (ReferenceEquals(left, right)) { return true; }

            // If either is null then they are not equal
            if ((object)left == null || (object)right == null) { return false; }

            // Defer to instance 'equals' method
            return left.Equals(right);
        }

        /// <summary>
        /// Indicates whether two arguments are not equal.
        /// </summary>
        /// <param name="left">
        /// Left-hand value.
        /// </param>
        /// <param name="right">
        /// Right-hand value.
        /// </param>
        /// <returns>
        /// true if left!=right, false otherwise.
        /// </returns>
        public static bool operator !=(AVProcessorSettings left, AVProcessorSettings right)
        {
            return (!(left == right));
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">
        /// The object to compare with the current object.
        /// </param>
        public override bool Equals(object obj)
        {
            // An argument that is not an AVProcessorSettings casts to null and compares unequal.
            return this.Equals(obj as AVProcessorSettings);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object. </param>
        public bool Equals(AVProcessorSettings other)
        {
            if (other == null) { return false; }

            if (ReferenceEquals(this, other)) { return true; }

            // Check run-time types
            if (this.GetType() != other.GetType())
            {
                // The runtime types must match exactly, so a derived settings instance never
                // equals a base one.
                return false;
            }

            // Size, ArgbPixel and FrameRate are compared with ==, which is reference equality
            // unless those types overload it. Strings compare by value.
            return this.FrameSize == other.FrameSize
                   && this.PixelFormat == other.PixelFormat
                   && this.BackgroundColor == other.BackgroundColor
                   && this.FrameRate == other.FrameRate
                   && this.InputFailSafe == other.InputFailSafe
                   && this.InputFailSafeMode == other.InputFailSafeMode
                   && this.FailSafeImageName == other.FailSafeImageName;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // unchecked lets the running sum wrap on overflow instead of throwing.
            unchecked
            {
                // A null FrameSize contributes 0. Each later step shifts the value left by two,
                // ORs in its top bits and adds the next hash. For example, 5 becomes 20, and a
                // field hash of 3 then gives 23.
                int result = this.FrameSize?.GetHashCode() ?? 0;

                result = (result << 2 | result >> 30) + this.PixelFormat.GetHashCode();
                result = (result << 2 | result >> 30) + (this.BackgroundColor?.GetHashCode() ?? 0);
                result = (result << 2 | result >> 30) + (this.FrameRate?.GetHashCode() ?? 0);
                // Every field compared in Equals feeds this hash, so equal settings always hash
                // alike. Keep the two lists in step when adding a member.
                result = (result << 2 | result >> 30) + (this.FailSafeImageName?.GetHashCode() ?? 0);
                result = (result << 2 | result >> 30) + this.InputFailSafe.GetHashCode();
                result = (result << 2 | result >> 30) + this.InputFailSafeMode.GetHashCode();

                return result;
            }
        }

        #endregion

        #region Module's fluent domain specific methods

        /// <summary>
        /// Determines whether this instance is fail safe mode enabled.
        /// </summary>
        /// <returns>true if a fail safe mode is set; otherwise false.</returns>
        public bool IsFailSafeModeEnabled()
        {
            // This returns false for Disabled and for the enum's zero value. Every other mode
            // counts as enabled, including Unknown unless Unknown is the zero value.
            return this.InputFailSafeMode == FailSafeType.Disabled
                   || this.InputFailSafeMode == default(FailSafeType) ? false : true;
        }

        #endregion

        #region IObject implementation
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Null members print as placeholder text. The "Input always active" slot shows
            // IsFailSafeModeEnabled, not the obsolete flag.
            return string.Format(
                CultureInfo.InvariantCulture,
                "Frame size = {0}, Pixel format = {1}, Background color = {2}, " +
                "Frame rate = {3}, Input always active {4}, Failsafe mode {5} Failsafe image {6}",
                this.FrameSize?.ToString() ?? "None!",
                this.PixelFormat,
                this.BackgroundColor?.ToString() ?? "None",
                this.FrameRate?.ToString() ?? "Not specified",
                this.IsFailSafeModeEnabled(),
                this.InputFailSafeMode,
                this.FailSafeImageName);
        }
        #endregion

        #region Implementation of IDeepCloneable

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public virtual object DeepClone()
        {
            // A fresh instance is the target, so the clone keeps this runtime type. A derived
            // class can override and pass its own type.
            return this.DeepClone(new AVProcessorSettings());
        }

        #endregion

        #region DeepClone method

        /// <summary>
        /// Creates a copy of the passed in object'obj'. 
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>new instance of this object with all it's members also being cloned.</returns>
        protected AVProcessorSettings DeepClone(AVProcessorSettings obj)
        {
            if (obj == null)
            {
                // A null target yields null rather than an exception.
                return null;
            }

            // A null source stays null. The as cast turns a clone of any other type into null.
            obj.FrameSize = this.FrameSize?.DeepClone() as Size;
            obj.PixelFormat = this.PixelFormat;
            obj.BackgroundColor = this.BackgroundColor?.DeepClone() as ArgbPixel;
            obj.FrameRate = this.FrameRate?.DeepClone() as FrameRate;
            obj.InputFailSafe = this.InputFailSafe;
            obj.InputFailSafeMode = this.InputFailSafeMode;
            // Strings are immutable, so sharing the reference is enough. Enums and bools copy by
            // value.
            obj.FailSafeImageName = this.FailSafeImageName;

            return obj;
        }

        #endregion
    }
}
