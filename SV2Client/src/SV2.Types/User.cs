namespace SV2.Types
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    using ServiceStack;

    /// <summary>
    /// User defintion and identification.
    /// </summary>
    [Serializable]
    [DataContract]
    [Api(Description = "User defintion and identification.")]
    public class User
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="User"/> class.
        /// </summary>
        public User()
        {
            // Name and Permissions start non-null so a fresh instance can be compared and hashed.
            this.Name = string.Empty;
            this.Permissions = new List<UserPermissions>();
        }

        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "Name", Description = "The user name.", IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the user has the Admin role.
        /// </summary>
        [DataMember]
        [ApiMember(
            Name = "IsAdmin", 
            Description = "Boolean value indicating whether or not the user has the Admin role.", 
            IsRequired = true)]
        public bool IsAdmin { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the user has the Default Admin role.
        /// </summary>
        [DataMember]
        [ApiMember(
            Name = "IsDefaultAdmin",
            Description = "Boolean value indicating whether or not the user has the Default Admin role.",
            IsRequired = true)]
        public bool IsDefaultAdmin { get; set; }

        /// <summary>
        /// Gets or sets the list of permissions.
        /// </summary>
        [DataMember]
        [ApiMember(
            Name = "Permissions",
            Description = "List of permissions for this user.",
            IsRequired = true,
            AllowMultiple = true)]
        [ApiAllowableValues("Permissions", typeof(UserPermissions))]
        public List<UserPermissions> Permissions { get; set; }

        /// <summary>
        /// Equalities operator.
        /// </summary>
        /// <param name="left">Left hand-side parameter.</param>
        /// <param name="right">Right hand-side parameter.</param>
        /// <returns>True or false, depending on the equality of the object passed.</returns>
        public static bool operator ==(User left, User right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if ((object)left == null || (object)right == null)
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Computes the result of the != operator.
        /// </summary>
        /// <param name="left">Left hand-side parameter.</param>
        /// <param name="right">Right hand-side parameter.</param>
        /// <returns>True or false, depending on the equality of the object passed.</returns>
        public static bool operator !=(User left, User right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Check two object for equality.
        /// </summary>
        /// <param name="obj">Object to check for equality with the current instance. </param>
        /// <returns>True or false depending on the equality of the object passed. </returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as User);
        }

        /// <summary>
        /// Equality methods.
        /// </summary>
        /// <param name="other">Object to be checked for equality. </param>
        /// <returns>True or false depending on the result of the function. </returns>
        public bool Equals(User other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // Permissions are compared in order and duplicates count, so the same permissions
            // listed differently make two users unequal.
            if (this.Name != other.Name
                || this.IsAdmin != other.IsAdmin
                || this.IsDefaultAdmin != other.IsDefaultAdmin
                || !this.Permissions.SequenceEqual(other.Permissions))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Function that gets the hash code.
        /// </summary>
        /// <returns>The generated hash code. </returns>
        public override int GetHashCode()
        {
            // Fields are mixed in Equals order, and each permission shifts the hash first, so
            // order and repeats change it as they change Equals.
            var hashcode = this.Name.GetHashCode();

            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode += this.IsAdmin.GetHashCode();

            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode += this.IsDefaultAdmin.GetHashCode();

            // A null list adds nothing to the hash.
            if (this.Permissions != null)
            {
                foreach (var p in this.Permissions)
                {
                    hashcode = (hashcode << 2) | (hashcode >> 30);
                    hashcode += p.GetHashCode();
                }
            }

            return hashcode;
        }
    }
}
