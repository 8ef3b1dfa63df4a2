/*
 * Reports the fixed latency state of an output as a value that outside code cannot change. The
 * constructor sets all four properties, and the private setters block any other assignment from
 * outside the class. Equality compares all four properties, GetHashCode mixes them in the same
 * order, and DeepClone simply calls the constructor with the current values.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Decoder.ContextDetails.Types;

namespace SV2.Types.Decoder.ContextDetails
{
    [System.Serializable]
    [DataContract]
    [Api(Description = "Fixed latency status of an output.")]
    public class FixedLatencyStatus : IEquatable<FixedLatencyStatus>, IDeepCloneable
    {
        /// <summary>
        /// No argument checks are made, so a fixed latency outside the min to max span is stored
        /// exactly as given.
        /// </summary>
        public FixedLatencyStatus(FixedLatencyStatusType statusType, uint fixedLatencyUsec, uint minLatencyUsec, uint maxLatencyUsec)
        {
            StatusType = statusType;
            FixedLatencyUsec = fixedLatencyUsec;
            MinLatencyUsec = minLatencyUsec;
            MaxLatencyUsec = maxLatencyUsec;
        }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "StatusType", Description = "The fixed latency status type.", IsRequired = false)]
        public FixedLatencyStatusType StatusType { get; private set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "FixedLatencyUsec", Description = "The requested fixed latency.", IsRequired = false)]
        public uint FixedLatencyUsec { get; private set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "MinLatencyUsec", Description = "The minimum latency that can be fixed by the display module.", IsRequired = false)]
        public uint MinLatencyUsec { get; private set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "MaxLatencyUsec", Description = "The maximum latency that can be fixed by the display module.", IsRequired = false)]
        public uint MaxLatencyUsec { get; private set; }
        
        /// <summary>
        /// Every property is a value type, so a new instance built from the constructor is a
        /// complete copy.
        /// </summary>
        public object DeepClone() => new FixedLatencyStatus(StatusType, FixedLatencyUsec, MinLatencyUsec, MaxLatencyUsec);
        
        /// <summary>
        /// This type does not overload ==, so other != null is a plain reference check. There is no
        /// ReferenceEquals shortcut, so even an instance compared with itself goes through all four
        /// comparisons.
        /// </summary>
        public bool Equals(FixedLatencyStatus other) => other != null &&
                                                        StatusType == other.StatusType &&
                                                        FixedLatencyUsec == other.FixedLatencyUsec &&
                                                        MinLatencyUsec == other.MinLatencyUsec &&
                                                        MaxLatencyUsec == other.MaxLatencyUsec;

        public override bool Equals(object obj) => Equals(obj as FixedLatencyStatus);

        /// <summary>
        /// Multiplies the running value by the prime 397 and XORs in the next one; unchecked makes
        /// overflow wrap instead of throw. For example, a running value of 1 with FixedLatencyUsec
        /// 1000 gives 397 ^ 1000 = 613.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = StatusType.GetHashCode();
                hash = (hash * 397) ^ FixedLatencyUsec.GetHashCode();
                hash = (hash * 397) ^ MinLatencyUsec.GetHashCode();
                hash = (hash * 397) ^ MaxLatencyUsec.GetHashCode();
                return hash;
            }
        }
    }
}
