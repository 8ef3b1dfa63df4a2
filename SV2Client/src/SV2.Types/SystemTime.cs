using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace SV2.Types
{
    using SV2.Types.Utilities;

    /// <summary> 
    /// Defines a system time. 
    /// </summary> 
    [Serializable]
    [DataContract]
    [Api(Description = "Defines a system time.")]
    public class SystemTime : IEquatable<SystemTime>, IDeepCloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemTime"/> class.
        /// </summary>
        public SystemTime()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemTime"/> class.
        /// </summary>
        /// <param name="dateTime">
        /// The <see cref="DateTime"/> used to initialize this instance.
        /// </param>
        public SystemTime(DateTime dateTime)
        {
            // Copies the wall-clock fields as they are. The source's Kind is not converted, and
            // ticks below one millisecond are dropped.
            this.Year = dateTime.Year;
            this.Month = dateTime.Month;
            this.Day = dateTime.Day;
            this.Hour = dateTime.Hour;
            this.Minute = dateTime.Minute;
            this.Second = dateTime.Second;
            this.Millisecond = dateTime.Millisecond;
        }

        #region Properties

        /// <summary> 
        /// The Year. 
        /// </summary> 
        [DataMember]
        [ApiMember(Name = "Year", Description = "The Year.")]
        public int Year { get; set; }

        /// <summary>
        /// The Month.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "Month", Description = "The Month.")]
        public int Month { get; set; }

        /// <summary> 
        /// The Day. 
        /// </summary> 
        [DataMember]
        [ApiMember(Name = "Day", Description = "The Day.")]
        public int Day { get; set; }

        /// <summary>
        /// The Hour.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "Hour", Description = "The Hour.")]
        public int Hour { get; set; }

        /// <summary>
        /// The Minute.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "Minute", Description = "The Minute.")]
        public int Minute { get; set; }

        /// <summary>
        /// The Second.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "Second", Description = "The Second.")]
        public int Second { get; set; }

        /// <summary>
        /// The Millisecond.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "Millisecond", Description = "The Millisecond.")]
        public int Millisecond { get; set; }

        #endregion

        /// <summary>
        /// Always returns a UTC DateTime built from the fields, whatever kind the source had. For
        /// example, a local 09:30 passed to the constructor reads back as 09:30 UTC.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                // The fields must form a valid date and time, or the DateTime constructor throws
                // ArgumentOutOfRangeException. A default-constructed instance, with Year, Month
                // and Day all 0, throws here.
                return new DateTime(
                    this.Year, this.Month, this.Day, this.Hour, this.Minute, this.Second, this.Millisecond,
                    DateTimeKind.Utc);
            }
        }

        #region Overrides and Operators

        /// <summary>
        /// Equalities operator.
        /// </summary>
        /// <param name="left">Left hand-side parameter.</param>
        /// <param name="right">Right hand-side parameter.</param>
        /// <returns>True or false, depending on the equality of the object passed.</returns>
        public static bool operator ==(SystemTime left, SystemTime right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // The casts to object keep this null test from calling this operator again.
            if ((object)left == null || (object)right == null)
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Computes the result of the != operator.
        /// </summary>
        /// <param name="left">Left hand-side parameter.</param>
        /// <param name="right">Right hand-side parameter.</param>
        /// <returns>True or false, depending on the equality of the object passed.</returns>
        public static bool operator !=(SystemTime left, SystemTime right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Check two object for equality.
        /// </summary>
        /// <param name="obj">Object to check for equality with the current instance. </param>
        /// <returns>True or false depending on the equality of the object passed. </returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as SystemTime);
        }

        /// <summary>
        /// Equality methods.
        /// </summary>
        /// <param name="other">Object to be checked for equality. </param>
        /// <returns>True or false depending on the result of the function. </returns>
        public bool Equals(SystemTime other)
        {
            // This uses the overloaded == operator, which settles a null other without calling
            // back into Equals.
            if (other == null)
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

            // Field-by-field comparison with no normalisation, so all seven fields must match.
            return this.Year == other.Year && this.Month == other.Month && this.Day == other.Day
                   && this.Hour == other.Hour && this.Minute == other.Minute && this.Second == other.Second
                   && this.Millisecond == other.Millisecond;
        }

        /// <summary>
        /// Function that gets the hash code.
        /// </summary>
        /// <returns>The generated hash code. </returns>
        public override int GetHashCode()
        {
            // Fields are mixed in Equals order, and the shift before each add makes position
            // count. Example: Year 1 and Month 2 give (1 << 2) + 2 = 6 before Day is mixed in.
            var hashcode = this.Year.GetHashCode();
            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode += this.Month.GetHashCode();
            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode += this.Day.GetHashCode();
            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode += this.Hour.GetHashCode();
            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode += this.Minute.GetHashCode();
            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode += this.Second.GetHashCode();
            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode += this.Millisecond.GetHashCode();

            return hashcode;
        }

        #endregion

        /// <summary>
        /// Deep clone method.
        /// </summary>
        /// <param name="obj">The object to clone in. </param>
        /// <returns> A new SystemTime  that contains the deep cloned object.</returns>
        public SystemTime DeepClone(SystemTime obj)
        {
            // Overwrites all seven fields of the caller's instance and returns it; obj must not be
            // null.
            obj.Year = this.Year;
            obj.Month = this.Month;
            obj.Day = this.Day;
            obj.Hour = this.Hour;
            obj.Minute = this.Minute;
            obj.Second = this.Second;
            obj.Millisecond = this.Millisecond;

            return obj;
        }

        /// <summary>
        /// Deep clone method.
        /// </summary>
        /// <returns>A new system time which is a clone of the current instance. </returns>
        public virtual object DeepClone()
        {
            return this.DeepClone(new SystemTime());
        }
    }
}
