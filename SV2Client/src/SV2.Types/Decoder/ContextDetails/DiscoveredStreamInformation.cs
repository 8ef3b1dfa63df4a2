/*
 * Holds the friendly name, address, pretty-print address and optional file size discovered for one
 * stream, with value equality and cloning. Equality and hashing cover all four properties.
 * ActiveStreamInformation compares its nested discovery data through the == operator defined here.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    [System.Serializable]
    [DataContract]
    [Api(Description = "Discovered single stream information.")]
    public class DiscoveredStreamInformation : IDeepCloneable, IEquatable<DiscoveredStreamInformation>
    {
        [DataMember(IsRequired = false)]
        [ApiMember(Name = "FriendlyName", Description = "Stream Friendly Name.", IsRequired = false)]
        public string FriendlyName { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "Uri", Description = "Stream Uniform Resource Identifier.", IsRequired = false)]
        public Uri Uri { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "PrettyUri", Description = "Stream Uniform Resource Identifier (pretty print version).", IsRequired = false)]
        public Uri PrettyUri { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "FileSize", Description = "File Size (in bytes). Relevant only if the stream is a file.", IsRequired = false)]
        public long? FileSize { get; set; }

        /// <summary>
        /// When left is null, the result is true only if right is also null.
        /// </summary>
        public static bool operator ==(DiscoveredStreamInformation left, DiscoveredStreamInformation right)
        {
            return left?.Equals(right) ?? ReferenceEquals(right, null);
        }

        public static bool operator !=(DiscoveredStreamInformation left, DiscoveredStreamInformation right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Uri == uses System.Uri's overloaded operator, so two separately created but equal
        /// addresses match. FileSize compares as a nullable: two nulls are equal, and null never
        /// equals a number.
        /// </summary>
        public bool Equals(DiscoveredStreamInformation other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            return FriendlyName == other.FriendlyName
                   && Uri == other.Uri
                   && PrettyUri == other.PrettyUri
                   && FileSize == other.FileSize;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DiscoveredStreamInformation);
        }

        /// <summary>
        /// Adds the same four properties that Equals compares, in declaration order.
        /// </summary>
        public override int GetHashCode()
        {
            var builder = new HashCodeBuilder();
            builder.Add(FriendlyName);
            builder.Add(Uri);
            builder.Add(PrettyUri);
            builder.Add(FileSize);

            return builder;
        }

        /// <summary>
        /// Strings and Uri instances are immutable, so the copy can share them without later
        /// changes passing between the two objects. FileSize is copied by value.
        /// </summary>
        public object DeepClone()
        {
            if (this == null)
            {
                return null;
            }
            
            return new DiscoveredStreamInformation
            {
                FriendlyName = this.FriendlyName,
                Uri = this.Uri,
                PrettyUri = this.PrettyUri,
                FileSize = this.FileSize
            };
        }
    }
}
