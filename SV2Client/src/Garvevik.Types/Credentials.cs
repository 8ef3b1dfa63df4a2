/*
 * Carries a user name and password as protobuf fields 1 and 2, with equality, hashing, a text form
 * that omits the password, and copying. Both strings start empty rather than null.
 */
using System;
using ProtoBuf;
using System.Text;

namespace Garvevik.Types
{
    /// <summary>
    /// Credentials.
    /// </summary>
    [ProtoContract]
    public class Credentials : IDeepCloneable
    {
        public Credentials()
        {
            UserName = string.Empty;
            Password = string.Empty;
        }

        [ProtoMember(1)]
        public string UserName
        {
            get;
            set;
        }

        [ProtoMember(2)]
        public string Password
        {
            get;
            set;
        }

        public static bool operator == (Credentials left, Credentials right)
        {
            if (ReferenceEquals (left, null))
            {
                return ReferenceEquals (right, null);
            }

            return left.Equals (right);
        }

        public static bool operator != (Credentials left, Credentials right)
        {
            return !(left == right);
        }

        public override bool Equals (object obj)
        {
            return Equals (obj as Credentials);
        }

        /// <summary>
        /// This public overload exists even though the class does not declare
        /// IEquatable&lt;Credentials&gt;; both the object overload and == route here.
        /// </summary>
        public bool Equals (Credentials other)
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

            // Each field is compared so that null and empty count as the same: a null UserName
            // equals an empty one, while non-empty values must match exactly with ordinal string
            // ==. The password check runs only if the user names matched.
            bool retVal = false;

            if (string.IsNullOrEmpty (UserName))
            {
                retVal = string.IsNullOrEmpty (other.UserName);
            }
            else
            {
                retVal = UserName == other.UserName;
            }

            if (retVal)
            {
                if (string.IsNullOrEmpty (Password))
                {
                    retVal = string.IsNullOrEmpty (other.Password);
                }
                else
                {
                    retVal = Password == other.Password;
                }
            }

            return retVal;
        }

        public override int GetHashCode ()
        {
            unchecked
            {
                int hash = 17;

                // Each non-null string is mixed into the hash; a null one is skipped.
                if (UserName != null)
                    hash = hash * 23 + UserName.GetHashCode ();

                if (Password != null)
                    hash = hash * 23 + Password.GetHashCode ();

                return hash;
            }
        }

        public override string ToString ()
        {
            var retVal = new StringBuilder ();

            retVal.Append ("UserName: ").AppendLine (UserName);
            // Only a fixed placeholder is written, so the password value never appears in the
            // returned text.
            retVal.AppendLine ("Password: not displayed");

            return retVal.ToString ();
        }

        public virtual object DeepClone ()
        {   
            return DeepClone (new Credentials ());
        }

        /// <summary>
        /// Strings are immutable, so copying the references gives an independent copy; a null
        /// target returns null.
        /// </summary>
        protected Credentials DeepClone (Credentials obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.UserName = UserName;
            obj.Password = Password;

            return obj;
        }
    }
}
