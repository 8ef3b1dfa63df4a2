/*
 * Holds the seven change marks a unit reports in its context, one per area such as boot, settings
 * or log. Equality compares all seven values, the hash code folds them in the same order, and a
 * deep clone copies them one by one. SV2ContextRetriever compares these marks with the ones it
 * last sent to decide whether anything changed.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;
using SV2.Types.Utilities;

namespace SV2.Types
{
	[Serializable]
	[DataContract]
	[Api(Description = "General information about the overall Sv2 status.")]
	public class General : IEquatable<General>, IDeepCloneable
	{
		#region DataMembers

		[DataMember]
		public long BootMark { get; set; }

		[DataMember]
		public long InfoMark { get; set; }

		[DataMember]
		public long SettingsMark { get; set; }

		[DataMember]
		public long DynamicSettingsMark { get; set; }

		[DataMember]
		public long StatisticsMark { get; set; }

		[DataMember]
		public long GeneralMark { get; set; }

		[DataMember]
		public long LogMark { get; set; }

		#endregion

		#region Operators

		public static bool operator ==(General left, General right)
		{
			if (Object.ReferenceEquals(left, right))
			{
				return true;
			}

			if (Object.ReferenceEquals(left, null) || Object.ReferenceEquals(right, null))
			{
				return false;
			}

			return left.Equals(right);
		}

		public static bool operator !=(General left, General right)
		{
			return !(left == right);
		}

		#endregion

		#region Methods

		public override bool Equals(object obj)
		{
			return Equals(obj as General);
		}

		public bool Equals(General other)
		{
			// Both must be non-null and of the same runtime type before the marks are compared.
			// One differing mark makes the instances unequal.
			return !Object.ReferenceEquals(other, null) && GetType() == other.GetType() &&
				BootMark == other.BootMark &&
				InfoMark == other.InfoMark &&
				SettingsMark == other.SettingsMark &&
				DynamicSettingsMark == other.DynamicSettingsMark &&
				StatisticsMark == other.StatisticsMark &&
				GeneralMark == other.GeneralMark &&
				LogMark == other.LogMark;
		}

		public override int GetHashCode()
		{
			var hashCodeBuilder = new HashCodeBuilder();
			hashCodeBuilder.Add(BootMark);
			hashCodeBuilder.Add(InfoMark);
			hashCodeBuilder.Add(SettingsMark);
			hashCodeBuilder.Add(DynamicSettingsMark);
			hashCodeBuilder.Add(StatisticsMark);
			hashCodeBuilder.Add(GeneralMark);
			hashCodeBuilder.Add(LogMark);
			// The builder converts implicitly to the int result.
			return hashCodeBuilder;
		}

		public virtual object DeepClone()
		{
			// Every member is a long, so a member-wise copy is already a full deep copy.
			return new General
			{
				BootMark = BootMark,
				InfoMark = InfoMark,
				SettingsMark = SettingsMark,
				DynamicSettingsMark = DynamicSettingsMark,
				StatisticsMark = StatisticsMark,
				GeneralMark = GeneralMark,
				LogMark = LogMark
			};
		}

		#endregion
	}
}
