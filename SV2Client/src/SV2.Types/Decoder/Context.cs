using System;
using System.Linq;
using System.Runtime.Serialization;
using SV2.Types.Extensions;
using SV2.Types.Utilities;
using ServiceStack;
using ServiceStack.Model;
using ContextDetails = SV2.Types.Decoder.ContextDetails;
using Settings = SV2.Types.Decoder.ContextDetails.Settings;

namespace SV2.Types.Decoder
{
    using SV2.Types.Decoder.ContextDetails;

    /// <summary>
    /// Decoder Context usually contains context state, information, settings and statistics.
    /// 
    /// When decoder gets new context, it takes new context and mark map and creates new content
    /// with only changed / updated fields.
    /// 
    /// When actually setting new context to Decoder it decides whether needs to reset it's state
    /// or just update and acts accordingly.
    /// 
    /// MarkMap is used to identify what parts need to be updated during device context creation
    /// from decoder context.
    /// </summary>
    [Serializable]
    [DataContract]
    [Api(Description = "Device Context state.")]
    public class Context : IEquatable<Context>, IDeepCloneable
    {
        /// <summary>
        /// Represents current versions of <see cref="Context"/> parts.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ApiMember(Name = "MarkMap", Description = "MarkMap representing the current context versioning state.", IsRequired = true)]
        public MarkMap MarkMap { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "Info", Description = "Device Context information.")]
        public Information Info { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "Settings", Description = "Device Context settings.")]
        public Settings Settings { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "NewLogs", Description = "Device Context new logs.")]
        public LogMessage[] NewLogs { get; set; }

        [DataMember]
        [ApiMember(Name = "Statistics", Description = "Device Context statistics.")]
        public Statistics Statistics { get; set; }

        public static bool operator ==(Context left, Context right)
        {
            // When left is null, the result is whether right is null. "is null" does not call this
            // operator, so there is no recursion.
            return left?.Equals(right) ?? right is null;
        }

        public static bool operator !=(Context left, Context right)
        {
            return !(left == right);
        }

        public bool Equals(Context other)
        {
            // This goes through the overloaded operator, which ends in Equals(null) with a null
            // receiver short-circuited, so it does not loop.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // MarkMap and NewLogs are compared element by element in order. A null and an empty
            // sequence are not equal.
            return (MarkMap == null ? other.MarkMap == null : other.MarkMap != null && MarkMap.SequenceEqual(other.MarkMap)) &&
                   Info == other.Info &&
                   Settings == other.Settings &&
                   (NewLogs == null ? other.NewLogs == null : other.NewLogs != null && NewLogs.SequenceEqual(other.NewLogs)) &&
                   Statistics == other.Statistics;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Context);
        }

        public override int GetHashCode()
        {
            // The builder is seeded with 0 and takes the same five parts, in the same order, that
            // Equals compares.
            var hash = new HashCodeBuilder(0);
            hash.Add(MarkMap);
            hash.Add(Info);
            hash.Add(Settings);
            hash.Add(NewLogs);
            hash.Add(Statistics);
            return hash;
        }

        public object DeepClone()
        {
            if (this == null)
            {
                return null;
            }

            var clone = new Context();

            // Null parts stay null in the clone rather than being replaced by defaults.
            clone.MarkMap = MarkMap?.DeepCloneInferred();
            clone.Info = Info?.DeepCloneInferred();
            clone.Settings = Settings?.DeepCloneInferred();
            // Null log entries are kept as null in their positions, so the clone has the same
            // length and order as the source.
            clone.NewLogs = NewLogs?.Select(p => p?.DeepCloneInferred()).ToArray();
            clone.Statistics = Statistics?.DeepCloneInferred();

            return clone;
        }
    }
}
