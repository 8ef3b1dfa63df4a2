/*
 * Holds general device data, namely the boot partition selection, six long "Mark" counters and a
 * system time, as a protobuf-net contract. Equality and hashing use the partition and the six
 * marks only, while deep cloning also copies the time. Two instances can therefore compare equal
 * while holding different times.
 */
using System;
using ProtoBuf;

namespace Garvevik.Types
{
    [ProtoContract]
    public class GeneralData : IEquatable<GeneralData>, IDeepCloneable
    {
        public GeneralData()
        {
            // Time starts as a SystemTime built from DateTime.MinValue rather than null.
            Time = new SystemTime(DateTime.MinValue);
        }

        [ProtoMember(1)]
        public PartitionSelect BootPartition { get; set; }
        [ProtoMember(2)]
        public long InfoMark { get; set; }
        [ProtoMember(3)]
        public long SettingsMark { get; set; }
        [ProtoMember(4)]
        public long StatisticsMark { get; set; }
        [ProtoMember(5)]
        public long BootMark { get; set; }
        [ProtoMember(6)]
        public long GeneralMark { get; set; }
        [ProtoMember(7)]
        public long UserAccountMark { get; set; }
        [ProtoMember(8)]
        public SystemTime Time { get; set; }

        public static bool operator ==(GeneralData left, GeneralData right)
        {
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);

            return left.Equals(right);
        }

        public static bool operator !=(GeneralData left, GeneralData right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as GeneralData);
        }

        /// <summary>
        /// Null and different runtime types give false, and the same reference gives true before
        /// any field is read.
        /// </summary>
        public bool Equals(GeneralData other)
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

            // Time takes no part in the comparison, so objects that differ only in Time compare
            // equal.
            return BootPartition == other.BootPartition &&
                   InfoMark == other.InfoMark &&
                   SettingsMark == other.SettingsMark &&
                   StatisticsMark == other.StatisticsMark &&
                   BootMark == other.BootMark &&
                   GeneralMark == other.GeneralMark &&
                   UserAccountMark == other.UserAccountMark;
        }

        public override int GetHashCode()
        {
            // Starts at 17 * 23 = 391 and folds in the partition and each mark in declaration
            // order, multiplying by 23 before each addition. Time is left out here too, which
            // keeps the hash consistent with Equals.
            return ((((((((((((unchecked(17 * 23) + BootPartition.GetHashCode())
                        * 23) + InfoMark.GetHashCode())
                      * 23) + SettingsMark.GetHashCode())
                    * 23) + StatisticsMark.GetHashCode())
                  * 23) + BootMark.GetHashCode())
                * 23) + GeneralMark.GetHashCode())
              * 23) + UserAccountMark.GetHashCode();
        }

        public virtual object DeepClone()
        {
            return DeepClone(new GeneralData());
        }

        /// <summary>
        /// Copies every value field into obj; a null target gives null.
        /// </summary>
        protected GeneralData DeepClone(GeneralData obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return null;
            }

            obj.BootPartition = BootPartition;
            obj.InfoMark = InfoMark;
            obj.SettingsMark = SettingsMark;
            obj.StatisticsMark = StatisticsMark;
            obj.BootMark = BootMark;
            obj.GeneralMark = GeneralMark;
            obj.UserAccountMark = UserAccountMark;
            // Time is deep-cloned rather than shared, and a null Time stays null in the copy.
            obj.Time = Time != null ? Time.DeepClone() as SystemTime : null;

            return obj;
        }
    }
}
