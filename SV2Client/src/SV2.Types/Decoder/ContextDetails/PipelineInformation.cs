/*
 * Holds the device output information as an array and adds value equality, hashing and deep
 * copying. Equality compares the arrays element by element in order, and DeepClone builds a new
 * array of cloned elements.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    [Serializable]
    [DataContract]
    [Api(Description = "Device Pipeline information.")]
    public class PipelineInformation : IEquatable<PipelineInformation>, IDeepCloneable
    {
        [DataMember(IsRequired = false)]
        [ApiMember(Name = "OutputsInformation", Description = "Collection of Device Output information.", AllowMultiple = true)]
        public OutputInformation[] OutputsInformation { get; set; }

        public static bool operator ==(PipelineInformation left, PipelineInformation right)
        {
            return left?.Equals(right) ?? ReferenceEquals(right, null);
        }

        public static bool operator !=(PipelineInformation left, PipelineInformation right)
        {
            return !(left == right);
        }

        public bool Equals(PipelineInformation other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Two null arrays are equal, but one null array and one non-null array are not. When
            // both are present, they must have the same length and equal elements at each index.
            if (OutputsInformation == null)
                return other.OutputsInformation == null;
            return other.OutputsInformation != null && OutputsInformation.SequenceEqual(other.OutputsInformation);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PipelineInformation);
        }

        public override int GetHashCode()
        {
            // Hashes only the array, which is the single field that Equals compares.
            var builder = new HashCodeBuilder(0);
            builder.Add(OutputsInformation, null);
            return builder;
        }

        public object DeepClone()
        {
            // A null array stays null in the copy. Otherwise each element's DeepClone result goes
            // into a new array, so every element must be non-null.
            return new PipelineInformation
            {
                OutputsInformation = OutputsInformation?.Select(p => p.DeepClone() as OutputInformation).ToArray()
            };
        }
    }
}
