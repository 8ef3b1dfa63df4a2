/*
 * Represents a calendar date and time as seven integer components that protobuf exchanges under
 * tags 1 to 7. It can be built from a DateTime, is compared and hashed field by field, and prints
 * in a fixed padded form. DeepClone copies every component into a fresh instance through the
 * protected overload.
 */
using System;
using ProtoBuf;

namespace Garvevik.Types
{
    /// <summary>
    /// A date and time as the unit takes it.
    /// </summary>
    [ProtoContract]
    public class SystemTime : IEquatable<SystemTime>, IDeepCloneable
    {
        /// <summary>
        /// Declaring the DateTime constructor removes the implicit parameterless one, so this keeps
        /// new SystemTime() available, as DeepClone needs; all components then start at zero.
        /// </summary>
        public SystemTime()
        {
        }

        /// <summary>
        /// Only the components down to milliseconds are kept; DateTime.Kind and sub-millisecond
        /// ticks are dropped, so two DateTimes differing only in those produce equal SystemTimes.
        /// </summary>
        public SystemTime(DateTime dateTime)
        {
            Year = dateTime.Year;
            Month = dateTime.Month;
            Day = dateTime.Day;
            Hour = dateTime.Hour;
            Minute = dateTime.Minute;
            Second = dateTime.Second;
            Millisecond = dateTime.Millisecond;
        }

        [ProtoMember(1)]
        public int Year { get; set; }
        [ProtoMember(2)]
        public int Month { get; set; }
        [ProtoMember(3)]
        public int Day { get; set; }
        [ProtoMember(4)]
        public int Hour { get; set; }
        [ProtoMember(5)]
        public int Minute { get; set; }
        [ProtoMember(6)]
        public int Second { get; set; }
        [ProtoMember(7)]
        public int Millisecond { get; set; }

        public static bool operator ==(SystemTime left, SystemTime right)
        {
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);

            return left.Equals(right);
        }

        public static bool operator !=(SystemTime left, SystemTime right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SystemTime);
        }

        public bool Equals(SystemTime other)
        {
            if (ReferenceEquals(other, null))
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

            return Year == other.Year && Month == other.Month && Day == other.Day
                   && Hour == other.Hour && Minute == other.Minute && Second == other.Second
                   && Millisecond == other.Millisecond;
        }

        public override int GetHashCode()
        {
            // Seed 17 times 23 per field: seven rounds push the value past int range, so the
            // result depends on C# arithmetic being unchecked, the default, where it wraps instead
            // of throwing.
            var hashCode = 17;
            hashCode = (hashCode * 23) + Year.GetHashCode();
            hashCode = (hashCode * 23) + Month.GetHashCode();
            hashCode = (hashCode * 23) + Day.GetHashCode();
            hashCode = (hashCode * 23) + Hour.GetHashCode();
            hashCode = (hashCode * 23) + Minute.GetHashCode();
            hashCode = (hashCode * 23) + Second.GetHashCode();
            hashCode = (hashCode * 23) + Millisecond.GetHashCode();

            return hashCode;
        }

        public override string ToString()
        {
            // D4, D2 and D3 pad with zeros, so Millisecond 45 prints as .045 and Month 3 as 03;
            // larger values print in full.
            return string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}", Year, Month, Day, Hour, Minute, Second, Millisecond);
        }

        public virtual object DeepClone()
        {
            return DeepClone(new SystemTime());
        }

        protected SystemTime DeepClone(SystemTime obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return null;
            }

            obj.Year = Year;
            obj.Month = Month;
            obj.Day = Day;
            obj.Hour = Hour;
            obj.Minute = Minute;
            obj.Second = Second;
            obj.Millisecond = Millisecond;

            return obj;
        }
    }
}
