namespace SV2.Types.Decoder
{
    using System;
    using System.Runtime.Serialization;

    using ServiceStack;

    using SV2.Types.Utilities;

    /// <summary>
    /// The settings of the Fixed Latency feature
    /// </summary>
    [Api(Description = "Defines the forced latency settings for a layout.")]
    public class FixedLatencySettings : IEquatable<FixedLatencySettings>, IDeepCloneable
    {
        /// <summary>
        /// The minimum value allowed for the fixed latency
        /// </summary>
        public static readonly uint FixedLatencyMinValue = 200;

        /// <summary>
        /// The maximum value allowed for the fixed latency
        /// </summary>
        public static readonly uint FixedLatencyMaxValue = 400;

        /// <summary>
        /// The default value for the fixed latency
        /// </summary>
        public static readonly uint FixedLatencyDefaultValue = FixedLatencyMinValue;

        /// <summary>
        /// Backing field
        /// </summary>
        private uint fixedLatency = FixedLatencyDefaultValue;

        /// <summary>
        /// Gets the default settings for the fixed latency feature
        /// </summary>
        public static FixedLatencySettings DefaultSettings => new FixedLatencySettings()
        {
            IsFixedLatencyEnabled = false,
            FixedLatency = FixedLatencyDefaultValue
        };

        /// <summary>
        /// Gets or sets a value indicating whether the fixed latency feature is enabled or not
        /// </summary>
        /// <value>
        /// Boolean value indicating whether or not the fixed latency feature is enabled.
        /// </value>
        [DataMember(IsRequired=false)]
        [ApiMember(Name = "IsFixedLatencyEnabled", Description = "Boolean value indicating whether or not the forced latency mode is enabled.")]
        public bool IsFixedLatencyEnabled { get; set; }

        /// <summary>
        /// Gets or sets the value of the fixed latency in milliseconds
        /// </summary>
        /// <value>
        /// Unsigned integer value representing the forced latency in milliseconds.
        /// </value>
        [DataMember(IsRequired=false)]
        [ApiMember(Name = "FixedLatency", Description = "Unsigned integer value representing the forced latency in milliseconds.")]
        public uint FixedLatency
        {
            get
            {
                return this.fixedLatency;
            }

            set
            {
                // Values outside 200 to 400 are silently ignored and the previous value is kept.
                // For example, setting 500 after 300 leaves 300, so the stored value always stays
                // in range.
                if (value >= FixedLatencyMinValue && value <= FixedLatencyMaxValue)
                {
                    this.fixedLatency = value;
                }
            }
        }

        public object DeepClone()
        {
            // The copied value is already in range, so the setter accepts it.
            return new FixedLatencySettings()
            {
                IsFixedLatencyEnabled = this.IsFixedLatencyEnabled,
                FixedLatency = this.FixedLatency
            };
        }

        public bool Equals(FixedLatencySettings other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other == null)
            {
                return false;
            }

            // Both values are compared, so a disabled setting with a different latency is still
            // unequal.
            return this.IsFixedLatencyEnabled == other.IsFixedLatencyEnabled &&
                this.FixedLatency == other.FixedLatency;
        }

        public override int GetHashCode()
        {
            // Uses the same two fields as Equals.
            var hashCode = new HashCodeBuilder(0);
            hashCode.Add(this.IsFixedLatencyEnabled);
            hashCode.Add(this.FixedLatency);

            return hashCode;
        }

        public override string ToString()
        {
            // For the defaults this gives "IsFixedLatencyEnabled = False, FixedLatency = 200".
            return $"IsFixedLatencyEnabled = {this.IsFixedLatencyEnabled}, " +
                $"FixedLatency = {this.FixedLatency}";
        }
    }
}
