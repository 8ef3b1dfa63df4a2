/*
 * Records a device log entry, pairing the message text with the device time at which it was
 * created. It has value equality, a hash and a deep copy. Equals compares the message by ordinal
 * string value and the time with SystemTime's own == operator, and the hash mixes the same two
 * members.
 */
namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;

    [Serializable]
    [DataContract]
    [Api(Description = "Device log message.")]
    public class LogMessage : IEquatable<LogMessage>, IDeepCloneable
    {
        [DataMember]
        [ApiMember(Name = nameof(Message), Description = "The log message.")]
        public string Message { get; set; }

        [DataMember]
        [ApiMember(Name = nameof(Time), Description = "The device time when it created the log.")]
        public SystemTime Time { get; set; }

        #region Equality and deep cloning

        public static bool operator ==(LogMessage left, LogMessage right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            return left.Equals(right);
        }

        public static bool operator !=(LogMessage left, LogMessage right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as LogMessage);
        }

        /// <summary>
        /// The runtime types must match exactly, so a subclass instance never equals a plain
        /// LogMessage.
        /// </summary>
        public bool Equals(LogMessage other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (this.GetType() != other.GetType())
            {
                return false;
            }

            return this.Message == other.Message && this.Time == other.Time;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = this.Message?.GetHashCode() ?? 0;
                // Uses the shift-and-add step found elsewhere: the message hash is shifted two
                // bits left, ORed with itself shifted 30 bits right, and the time's hash is added.
                // Null members add 0.
                hash = ((hash << 2) | (hash >> 30)) + (this.Time?.GetHashCode() ?? 0);

                return hash;
            }
        }

        /// <summary>
        /// Assigns the message string directly and clones Time through its own DeepClone, leaving
        /// it null when it is null.
        /// </summary>
        public LogMessage DeepClone(LogMessage obj)
        {
            obj.Message = this.Message;            
            obj.Time = this.Time?.DeepClone() as SystemTime;
            return obj;
        }

        /// <summary>
        /// Always creates a new LogMessage and fills it through the typed overload.
        /// </summary>
        public virtual object DeepClone()
        {
            return this.DeepClone(new LogMessage());
        }

        #endregion
    }
}
