/*
 * Groups the five parts of a device context's information; the service may leave any part null
 * when that part is unchanged. Equality compares the parts with ==, and hashing adds them in the
 * same order. DeepClone clones each non-null part and keeps null parts null, so the clone carries
 * the same unchanged markers.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Extensions;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    [System.Serializable]
    [DataContract]
    [Api(Description = "Device Context Information.")]
    public class Information : IEquatable<Information>, IDeepCloneable
    {
        [DataMember(IsRequired = false)]
        [ApiMember(Name = "StaticInformation", Description = "Device static information (cannot be changed). If this field is null, it hasn't changed.", IsRequired = false)]
        public StaticInformation StaticInformation { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "VersionsInformation", Description = "Device versions information: Device | OS | Firmware. If this field is null, it hasn't changed.", IsRequired = false)]
        public InformationVersions VersionsInformation { get; set; }
		[DataMember(IsRequired = false)]
        [ApiMember(Name = "GenericInformation", Description = "Device generic information. If this field is null, it hasn't changed.", IsRequired = false)]
        public GenericInformation GenericInformation { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "PipelineInformation", Description = "Device Pipeline information. If this field is null, it hasn't changed.", IsRequired = false)]
        public PipelineInformation PipelineInformation { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "StreamsInformation", Description = "Device Stream information. If this field is null, it hasn't changed.", IsRequired = false)]
        public StreamInformation StreamsInformation { get; set; }

        public static bool operator ==(Information left, Information right)
        {
            return left?.Equals(right) ?? ReferenceEquals(right, null);
        }

        public static bool operator !=(Information left, Information right)
        {
            return !(left == right);
        }

		public override bool Equals(object obj)
        {
            return Equals(obj as Information);
        }
		
        /// <summary>
        /// Uses == for all five nested types, so whether each pair is compared by value or by
        /// reference depends on whether that type overloads the operator.
        /// </summary>
        public bool Equals(Information other)
        {
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }
			
			// Returns false when only one side has stream information. When both are null or both
			// are set, the final comparison decides.
			if ((StreamsInformation == null && other.StreamsInformation != null) ||
				(StreamsInformation != null && other.StreamsInformation == null)) { return false; } 

            return StaticInformation == other.StaticInformation
                && VersionsInformation == other.VersionsInformation
                && GenericInformation == other.GenericInformation
                && PipelineInformation == other.PipelineInformation
                && StreamsInformation == other.StreamsInformation;
        }

        /// <summary>
        /// Adds the five parts in the same order that Equals compares them, and null parts are
        /// passed to the builder unchanged.
        /// </summary>
        public override int GetHashCode()
        {
            var builder = new HashCodeBuilder();
            builder.Add(StaticInformation);
            builder.Add(VersionsInformation);
            builder.Add(GenericInformation);
            builder.Add(PipelineInformation);
            builder.Add(StreamsInformation);
            return builder;
        }

        /// <summary>
        /// The null-conditional calls matter here: a null part means unchanged, and the clone keeps
        /// it null without calling DeepCloneInferred.
        /// </summary>
        public object DeepClone()
        {
            if (this == null)
            {
                return null;
            }
            
            return new Information
            {
                StaticInformation = StaticInformation?.DeepCloneInferred(),
                VersionsInformation = VersionsInformation?.DeepCloneInferred(),
                GenericInformation = GenericInformation?.DeepCloneInferred(),
                PipelineInformation = PipelineInformation?.DeepCloneInferred(),
                StreamsInformation = StreamsInformation?.DeepCloneInferred()
            };
        }
    }
}
