/*
 * Defines a pipeline module that holds an ordered list of ScheduleItem entries and one output,
 * which CanConnect limits to a Decoder. Equality combines the base module equality with an
 * element-by-element comparison of ScheduleList; Out is not compared. ToString shows the output's
 * ModuleID or "None". DeepClone copies the base fields, then builds a new list holding a clone of
 * each schedule item.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder
{
    /// <summary>
    /// Settings for the StreamScheduler device module
    /// </summary>
    [Serializable][DataContract][Api(Description = "The StreamScheduler Pipeline module.")]
    public class StreamScheduler : ModuleBase<StreamSchedulerSettings>, IOutModule, IStream
    {
		/// <summary>
		/// Starts with an empty list rather than null, because Equals, ToString and DeepClone all
		/// read ScheduleList.
		/// </summary>
		public StreamScheduler()
		{
			ScheduleList = new System.Collections.Generic.List<ScheduleItem>();
		}
	
		#region properties implementation

		[DataMember]
		[ApiMember(Name = "Out", Description = "The module connected at the output of this module. The StreamScheduler.Out can only be a Decoder module.")]
        public IModule Out { get; set; }

        [DataMember]
        [ApiMember(Name = "ScheduleList", Description = "A collection of ScheduleItem that this stream scheduler should schedule.", AllowMultiple = true)]
        public System.Collections.Generic.List<ScheduleItem> ScheduleList { get; set; }
		#endregion


        #region instance IEquatable implementation

        public static bool operator ==(StreamScheduler left, StreamScheduler right) => ReferenceEquals(left, right) || !ReferenceEquals(left, null) && left.Equals(right);
        public static bool operator !=(StreamScheduler left, StreamScheduler right) => !(left == right);

        public override bool Equals(object obj) => Equals(obj as StreamScheduler);
		/// <summary>
		/// Performs the null, reference and exact-type checks, then hands off to the typed
		/// overload, which repeats them before comparing.
		/// </summary>
		public override bool Equals(IModule other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (GetType() != other.GetType())
				return false;
			return Equals(other as StreamScheduler);
		}
		public bool Equals(StreamScheduler other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (GetType() != other.GetType())
				return false;
            // SequenceEqual uses the default equality comparer for ScheduleItem in list order, so
            // equal items in a different order make the schedulers unequal.
            return base.Equals(other)
                && ScheduleList.SequenceEqual(other.ScheduleList);
        }
		public override int GetHashCode()
		{
			var builder = new HashCodeBuilder(base.GetHashCode());
			builder.Add(ScheduleList);
			return builder;
		}
		public override string ToString()
		{
			return base.ToString() + string.Format(CultureInfo.InvariantCulture, ", Output = {0}, ScheduleList = {1}",
				Out?.ModuleID.ToString() ?? "None",
				ScheduleList.ToString());
		}
		#endregion

		public override object DeepClone() => DeepClone(new StreamScheduler());
		/// <summary>
		/// Only the Out endpoint is accepted, and only for the exact Decoder type, not for
		/// subclasses of it.
		/// </summary>
		public override bool CanConnect(ModuleEndpoint endPoint, Type moduleType) => endPoint != ModuleEndpoint.None && endPoint == ModuleEndpoint.Out && moduleType == typeof(Decoder);

		protected StreamScheduler DeepClone(StreamScheduler obj)
		{
			if (obj == null)
				return null;

			base.DeepClone(obj);

			// A new list keeps the clone from sharing this scheduler's list; as ScheduleItem adds
			// null if an item's clone is of another type.
			obj.ScheduleList = new System.Collections.Generic.List<ScheduleItem>();
		    foreach (var item in ScheduleList)
		    {
                obj.ScheduleList.Add(item.DeepClone() as ScheduleItem);
		    }
			return obj;
		}
	}
}
