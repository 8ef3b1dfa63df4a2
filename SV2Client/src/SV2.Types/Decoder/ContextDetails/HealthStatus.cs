/*
 * Reports whether one named device sub-system is healthy, along with its status messages, and
 * supports value equality and cloning. Equality compares the message sequences element by element.
 * DeepClone copies the messages into a fresh list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    [System.Serializable]
    [DataContract]
    [Api(Description = "Health status information.")]
    public class HealthStatus : IDeepCloneable, IEquatable<HealthStatus>
    {
        [DataMember(IsRequired = true)]
        [ApiMember(Name = "Name", Description = "Device sub-system name.", IsRequired = true)]
        public string Name { get; set; }

        [DataMember]
        [ApiMember(Name = "IsHealthy", Description = "Boolean value indicating whether or not this sub-system is healthy.")]
        public bool IsHealthy { get; set; }

        [DataMember()]
        [ApiMember(Name = "Messages", Description = "List of Health status messages.")]
        public IEnumerable<string> Messages { get; set; }
            
        public static bool operator ==(HealthStatus left, HealthStatus right)
        {
            return left?.Equals(right) ?? ReferenceEquals(right, null);
        }

        public static bool operator !=(HealthStatus left, HealthStatus right)
        {
            return !(left == right);
        }

        public bool Equals(HealthStatus other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Messages match when they are the same reference, which includes both being null, or
            // when both are non-null and SequenceEqual finds the same strings in the same order.
            // ["a","b"] and ["b","a"] differ, and null against an empty list also differs.
            return Name == other.Name && IsHealthy == other.IsHealthy && (ReferenceEquals(Messages, other.Messages) || (Messages != null && other.Messages != null && Messages.SequenceEqual(other.Messages)));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as HealthStatus);
        }

        /// <summary>
        /// Feeds Name, IsHealthy and Messages to the builder in that order.
        /// </summary>
        public override int GetHashCode()
        {
            var builder = new HashCodeBuilder();
            builder.Add(Name);
            builder.Add(IsHealthy);
            builder.Add(Messages);
            return builder;
        }

        /// <summary>
        /// ToList makes a new list from Messages, so changing the clone's list leaves the source
        /// alone. A lazy sequence is evaluated once at this point, and a null sequence stays null.
        /// </summary>
        public object DeepClone()
        {
            if (this == null)
            {
                return null;
            }
            
            return new HealthStatus
            {
                Name = this.Name,
                IsHealthy = this.IsHealthy,
                Messages = Messages?.ToList()
            };
        }
    }
}
