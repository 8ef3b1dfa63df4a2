/*
 * Aggregates what is known about a device: read-only info, settings, general data and an array of
 * statistics records, serialized as protobuf fields 1 to 4. Equality checks the three single
 * objects with == and then compares the statistics array element by element. Hashing mixes in
 * whichever parts are non-null. DeepClone rebuilds every part, including a new array with each
 * element cloned.
 */
using ProtoBuf;
using System;
using System.Linq;

namespace Garvevik.Types
{
    [ProtoContract]
    public class ContextData : IEquatable<ContextData>, IDeepCloneable
    {
        /// <summary>
        /// Only General is created here; Info, Settings and Statistics stay null until they are set
        /// or deserialized.
        /// </summary>
        public ContextData()
        {
            General = new GeneralData();
        }

        /// <summary>
        /// Gets or sets a DeviceInfoData instance containing read-only device information.
        /// </summary>
        /// <value>The DeviceInfoData representing the read-only device information.</value>
        [ProtoMember(1)]
        public DeviceInfoData Info { get; set; }

        /// <summary>
        /// Gets or sets a DeviceSettingsData instance containing this device's settings.
        /// </summary>
        /// <value>A DeviceSettingsData instance representing the unit's settings.</value>
        [ProtoMember(2)]
        public DeviceSettingsData Settings { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="Garvevik.Types.GeneralData"/> structure containing general device information.
        /// </summary>
        /// <value>The general.</value>
        [ProtoMember(3)]
        public GeneralData General { get; set; }

        /// <summary>
        /// Gets or sets the statistics.
        /// </summary>
        /// <value>The statistics.</value>
        [ProtoMember(4)]
        public DeviceStatistics[] Statistics { get; set; }

        public static bool operator == (ContextData left, ContextData right)
        {
            if (ReferenceEquals (left, null))
            {
                return ReferenceEquals (right, null);
            }

            return left.Equals (right);
        }

        public static bool operator != (ContextData left, ContextData right)
        {
            return !(left == right);
        }

        public override bool Equals (object obj)
        {
            return Equals (obj as ContextData);
        }

        public bool Equals (ContextData other)
        {
            if (ReferenceEquals (other, null))
            {
                return false;
            }

            if (ReferenceEquals (this, other))
            {
                return true;
            }

            if (GetType () != other.GetType ())
            {
                return false;
            }

            // These three comparisons use the == operators of the member types; the array check
            // below runs only if all three matched.
            var retVal = Info == other.Info &&
            Settings == other.Settings &&
            General == other.General;

            if (retVal)
            {
                // Null arrays match only each other; otherwise SequenceEqual requires the same
                // length and pairwise-equal elements in the same order, so [a, b] and [b, a]
                // differ.
                if (Statistics == null)
                {
                    retVal = other.Statistics == null;
                }
                else if (other.Statistics == null)
                {
                    retVal = false;
                }
                else
                {
                    retVal = Statistics.SequenceEqual (other.Statistics);
                }
            }

            return retVal;
        }

        public override int GetHashCode ()
        {
            unchecked
            {
                int hash = 17;

                if (Info != null)
                {
                    hash = hash * 23 + Info.GetHashCode ();
                }

                if (Settings != null)
                {
                    hash = hash * 23 + Settings.GetHashCode ();
                }

                if (General != null)
                {
                    hash = hash * 23 + General.GetHashCode ();
                }

                // Elements are folded in array order and null elements are skipped, so, for
                // example, [a] and [a, null] produce the same hash even though Equals treats them
                // as different.
                if (Statistics != null)
                {
                    foreach (var e in Statistics)
                    {
                        if (e != null)
                        {
                            hash = hash * 23 + e.GetHashCode();
                        }
                    }
                }

                return hash;
            }
        }

        public virtual object DeepClone ()
        {   
            return DeepClone (new ContextData ());
        }

        protected ContextData DeepClone (ContextData obj)
        {
            if (obj == null)
            {
                return null;
            }

            // Each nested object is cloned through its own DeepClone and cast back with as; a null
            // member stays null.
            obj.General = General != null ? General.DeepClone () as GeneralData : null;
            obj.Info = Info != null ? Info.DeepClone () as DeviceInfoData : null;
            obj.Settings = Settings != null ? Settings.DeepClone () as DeviceSettingsData : null;

            if (Statistics != null)
            {
                // A new array of the same length is allocated, so the clone never shares the
                // source array; null slots are kept as null.
                obj.Statistics = new DeviceStatistics[Statistics.Length];

                for (int i = 0; i < Statistics.Length; ++i)
                {
                    var e = Statistics [i];
                    obj.Statistics [i] = e != null ? e.DeepClone () as DeviceStatistics : null;
                }
            }
            else
            {
                // Overwrites whatever array the supplied target held, so a null source array
                // always gives a null array in the result.
                obj.Statistics = null;
            }

            return obj;
        }
    }
}
