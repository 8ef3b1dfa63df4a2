namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;

    using ServiceStack;

    /// <summary>
    /// User Credentials changes information.
    /// </summary>
    [Serializable]
    [DataContract]
    [Api(Description = "User Credentials changes information.")]
    public class UserEdition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserEdition"/> class.
        /// </summary>
        public UserEdition()
        {
            // User starts non-null so a fresh edition can be filled in without creating a User
            // first.
            this.User = new User();
        }

        /// <summary>
        /// Gets or sets the User credentials.
        /// </summary>
        [DataMember]
        [ApiMember(
            Name = "User", 
            Description = "User credentials.", 
            IsRequired = true,
            DataType = "model")]
        public User User { get; set; }

        /// <summary>
        /// Gets or sets the user password.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "Password", Description = "User password.")]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the password must be replaced.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "OverwritePassword", Description = "Boolean value indicating whether or not the password must be replaced.")]
        public bool OverwritePassword { get; set; }
    }
}
