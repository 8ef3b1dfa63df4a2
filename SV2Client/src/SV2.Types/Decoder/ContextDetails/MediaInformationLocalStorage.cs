/*
 * Describes one file in local storage by its address, size and completion flag, with value
 * equality and a copying method. Unlike the other types here, its equality also requires both
 * objects to have the same runtime type. Its DeepClone writes into an instance supplied by the
 * caller instead of creating a new one.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    [System.Serializable]
    [DataContract]
    [Api(Description = "Device Context Information.")]
    public class MediaInformationLocalStorage : IEquatable<MediaInformationLocalStorage>
    {
        [DataMember(IsRequired = true)]
        [ApiMember(Name = "Uri", Description = "Uri of the file.")]
        public Uri Uri { get; set; }

        [DataMember(IsRequired = true)]
        [ApiMember(Name = "FileSize", Description = "Size of the file.")]
        public long FileSize { get; set; }
        
        [DataMember(IsRequired = true)]
        [ApiMember(Name = "IsComplete", Description = "Whether the file is complete or not.")]
        public bool IsComplete { get; set; }

        #region Equals, operator == and !=, GetHashCode and DeepClone implementation

        public static bool operator ==(MediaInformationLocalStorage left, MediaInformationLocalStorage right)
        {
            // When left is null, the result is true only if right is also null.
            return left?.Equals(right) ?? ReferenceEquals(right, null);
        }

        public static bool operator !=(MediaInformationLocalStorage left, MediaInformationLocalStorage right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MediaInformationLocalStorage);
        }

        public bool Equals(MediaInformationLocalStorage other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // A subclass instance never equals a base instance here, even when all three
            // properties match.
            if (GetType() != other.GetType()) { return false; }

            return Uri == other.Uri
                && FileSize == other.FileSize
                && IsComplete == other.IsComplete;
        }

        /// <summary>
        /// Hashes the same three properties that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            var builder = new HashCodeBuilder();
            builder.Add(Uri);
            builder.Add(FileSize);
            builder.Add(IsComplete);

            return builder;
        }

        /// <summary>
        /// Copies this object's Uri, FileSize and IsComplete onto obj and returns obj, replacing
        /// obj's earlier values. A null obj returns null, and this object is never changed.
        /// </summary>
        public object DeepClone(MediaInformationLocalStorage obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.Uri = Uri;
            obj.FileSize = FileSize;
            obj.IsComplete = IsComplete;

            return obj;
        }

        #endregion
    }
}
