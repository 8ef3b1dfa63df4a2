/*
 * Reports the decoder fail-safe state as protobuf fields 1 to 5: whether it is active, the
 * fail-safe file's name and size, and the free and total space of its partition. Equality and
 * hashing cover all five fields, and ToString prints one labelled line for each. DeepClone copies
 * the fields into a fresh instance through the protected overload.
 */
using System;
using ProtoBuf;
using System.Text;

namespace Garvevik.Types
{
    [ProtoContract]
    public class DecoderFailsafeInfo : IEquatable<DecoderFailsafeInfo>, IDeepCloneable
    {
        public DecoderFailsafeInfo()
        {
            // FileName starts empty rather than null, so a default instance still mixes the name
            // into its hash, while ToString prints it as null because empty and null share that
            // branch.
            FileName = string.Empty;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the fail-safe is active.
        /// </summary>
        /// <value><c>true</c> if the fail-safe is active; otherwise, <c>false</c>.</value>
        [ProtoMember(1)]
        public bool Active
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        [ProtoMember(2)]
        public string FileName
        {
            get;
            set;
        }

        [ProtoMember(3)]
        public long FileSize
        {
            get;
            set;
        }

        [ProtoMember(4)]
        public long FreeSpaceSize
        {
            get;
            set;
        }

        [ProtoMember(5)]
        public long TotalSize
        {
            get;
            set;
        }

        public static bool operator == (DecoderFailsafeInfo left, DecoderFailsafeInfo right)
        {
            if (ReferenceEquals (left, null))
            {
                return ReferenceEquals (right, null);
            }

            return left.Equals (right);
        }

        public static bool operator != (DecoderFailsafeInfo left, DecoderFailsafeInfo right)
        {
            return !(left == right);
        }

        public override bool Equals (object obj)
        {
            return Equals (obj as DecoderFailsafeInfo);
        }

        public bool Equals (DecoderFailsafeInfo other)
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

            // FileName uses string ==, an ordinal comparison in which null equals only null and an
            // empty name differs from null.
            return Active == other.Active &&
            FileSize == other.FileSize &&
            FreeSpaceSize == other.FreeSpaceSize &&
            TotalSize == other.TotalSize &&
            FileName == other.FileName;
        }

        public override int GetHashCode ()
        {
            unchecked
            {
                int hash = 17;

                hash = hash * 23 + Active.GetHashCode ();
                // Each long hash folds its upper and lower 32 bits together, so sizes beyond the
                // int range still affect the result.
                hash = hash * 23 + FileSize.GetHashCode ();
                hash = hash * 23 + FreeSpaceSize.GetHashCode ();
                hash = hash * 23 + TotalSize.GetHashCode ();

                // A null name is left out of the hash instead of throwing.
                if (FileName != null)
                {
                    hash = hash * 23 + FileName.GetHashCode ();
                }

                return hash;
            }
        }

        public override string ToString ()
        {
            var retVal = new StringBuilder ();

            retVal.Append ("Fail-safe on: ").AppendLine (Active.ToString ());
            // Null and empty names both print as the literal text null.
            if (!string.IsNullOrEmpty (FileName))
            {
                retVal.Append ("Fail-safe file name: ").AppendLine (FileName.ToString ());
            }
            else
            {
                retVal.AppendLine ("Fail-safe file name: null");
            }
            retVal.Append ("Fail-safe file size: ").AppendLine (FileSize.ToString ());
            retVal.Append ("Fail-safe partition free space: ").AppendLine (FreeSpaceSize.ToString ());
            retVal.Append ("Fail-safe partition total space: ").AppendLine (TotalSize.ToString ());

            return retVal.ToString ();
        }

        /// <summary>
        /// This method is not virtual, unlike its counterparts in the other types here, so a
        /// derived class cannot override it; the protected overload remains available to derived
        /// classes.
        /// </summary>
        public object DeepClone ()
        {   
            return DeepClone (new DecoderFailsafeInfo ());
        }

        protected DecoderFailsafeInfo DeepClone (DecoderFailsafeInfo obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.Active = Active;
            obj.FileName = FileName;
            obj.FileSize = FileSize;
            obj.FreeSpaceSize = FreeSpaceSize;
            obj.TotalSize = TotalSize;

            return obj;
        }
    }
}
