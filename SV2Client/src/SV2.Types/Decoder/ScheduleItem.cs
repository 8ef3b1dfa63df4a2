using System;
using System.Globalization;
using System.Runtime.Serialization;

using ServiceStack;

using SV2.Types.Extensions;

namespace SV2.Types.Decoder
{
    /// <summary>
    /// A StreamScheduler single item, based on a week-long representation.
    /// </summary>
    [Serializable]
    [DataContract]
    [Api("A StreamScheduler single item. Based on a week-long representation.")]
    public class ScheduleItem : IEquatable<ScheduleItem>, IDeepCloneable
    {
        /// <summary>
        /// A StreamScheduler single item, based on a week-long representation.
        /// </summary>
        public ScheduleItem()
        {
            // Both intervals default to zero, meaning Monday 00:00:00.
            StartInterval = TimeSpan.FromSeconds(0);
            EndInterval = TimeSpan.FromSeconds(0);
        }


        /// <summary>
        /// The StreamItem allocated to the ScheduleItem.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "StreamItem", Description = "The Stream item described by this Schedule Item. The ScheduleItem.StreamItem can be a FileReader, a NetReceiver, or a PlayList module.", IsRequired = true)]
        public IStreamItem StreamItem { get; set; }


        /// <summary>
        /// Stream item Start interval (timespan since Monday 00:00:00).
        /// </summary>
        [DataMember]
        [ApiMember(Name = "StartInterval", Description = "Stream item Start interval timespan since Monday 00:00:00.", IsRequired = true)]
        public TimeSpan StartInterval { get; set; }


        /// <summary>
        /// Stream item End interval (timespan since Monday 00:00:00).
        /// </summary>
        [DataMember]
        [ApiMember(Name = "EndInterval", Description = "Stream item End interval timespan since Monday 00:00:00.", IsRequired = true)]
        public TimeSpan EndInterval { get; set; }


		/// <summary>
		/// Compare two instances of this class.
		/// </summary>
		public static bool operator ==(ScheduleItem left, ScheduleItem right)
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


		/// <summary>
		/// Compare two instances of this class.
		/// </summary>
		public static bool operator !=(ScheduleItem left, ScheduleItem right)
		{
			return !(left == right);
		}


		/// <summary>
		/// Compare this instance to an other object.
		/// </summary>
		public override bool Equals(object obj)
		{
			return (Equals(obj as ScheduleItem));
		}


		/// <summary>
		/// Compare this instance to an other instance.
		/// </summary>
		public bool Equals(ScheduleItem other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// An exact type match is required, so a derived ScheduleItem never equals a base one.
			if (GetType() != other.GetType())
			{
				return false;
			}

			// StreamItem is compared with object.Equals, so two null items count as equal.
			return (
				Equals(StreamItem, other.StreamItem) &&
				StartInterval == other.StartInterval &&
				EndInterval == other.EndInterval);
		}


		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			// The hash combines StreamItem (0 when null), StartInterval and EndInterval, the same
			// fields Equals compares, so equal items hash alike.
			var hash = StreamItem?.GetHashCode() ?? 0;
			hash = (hash << 2 | hash >> 30) + StartInterval.GetHashCode();

			unchecked
			{
				hash = ((hash << 2 | hash >> 30) + EndInterval.GetHashCode());
			}

			return hash;
		}


		/// <summary>
		/// Uses invariant culture and prints "None" when StreamItem is null.
		/// </summary>
		public override String ToString()
		{
            return String.Format(CultureInfo.InvariantCulture, " StreamItem = {0}, StartInterval = {1}, EndInterval = {2}",
                                    StreamItem?.ToString() ?? "None",
                                    StartInterval.ToString(),
                                    EndInterval.ToString());
        }


		/// <summary>
		/// Performs a deep copy of an instance.
		/// </summary>
		public virtual object DeepClone()
		{
            return DeepClone(new ScheduleItem());
		}


		/// <summary>
		/// A null target yields null. Otherwise the fields are copied into the given instance,
		/// which is returned.
		/// </summary>
		protected ScheduleItem DeepClone(ScheduleItem obj)
		{
            // ReSharper disable once RedundantCast
            if (obj == (ScheduleItem)null)
			{
				return null;
			}

            // StreamItem is deep-cloned rather than shared. The intervals are value types and are
            // copied.
            obj.StreamItem = StreamItem?.DeepCloneInferred();
            obj.StartInterval = StartInterval;
            obj.EndInterval = EndInterval;
            return obj;
		}
    }
}
