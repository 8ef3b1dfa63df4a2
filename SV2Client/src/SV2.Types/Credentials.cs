namespace SV2.Types
{
  using System;
  using System.Linq;
  using System.Runtime.Serialization;
  using System.Text;
  using ServiceStack;

  /// <summary>A user credentials type.</summary>
  [Serializable]
  [DataContract]
  [Api("The user's credential information.")]
  public class Credentials : IEquatable<Credentials>, IDeepCloneable
  {
    #region Constructor
    /// <summary>Initializes a new instance of the <see cref="Credentials"/> class.</summary>
    public Credentials()
    {
      this.UserName = string.Empty;
      this.Password = string.Empty;
    }

    /// <summary>Initializes a new instance of the <see cref="Credentials"/> class.</summary>
    /// <param name="username">The user name.</param>
    /// <param name="password">The password.</param>
    public Credentials(string username, string password)
    {
      // Unlike the default constructor, null arguments are stored as null. Equals still treats
      // null and empty as the same.
      this.UserName = username;
      this.Password = password;
    }
    #endregion

    #region Static Accessors
    /// <summary>Readonly static instance for fast storing.</summary>
    public static readonly Credentials Empty = new Credentials();
    #endregion

    #region DataMembers
    /// <summary>Gets or sets the user name.</summary>
    /// <value>The user name.</value>
    [DataMember]
    [ApiMember(Name = "UserName", Description = "The user name.", IsRequired = false)]
    public string UserName { get; set; }

    /// <summary>Gets or sets the password.</summary>
    /// <value>The password.</value>
    [DataMember]
    [ApiMember(Name = "Password", Description = "The user password.", IsRequired = false)]
    public string Password { get; set; }
    #endregion

    #region Operators

    /// <summary>Equality operator.</summary>
    /// <param name="left">The first <see cref="Credentials"/> instance.</param>
    /// <param name="right">The second <see cref="Credentials"/> instance.</param>
    /// <returns><code>true</code> if both instances are equal, <code>false</code> otherwise.</returns>
    public static bool operator ==(Credentials left, Credentials right)
    {
      // If both are null or both are same instance, return true.
      if ((object)left == null)
      {
        // A null left operand equals only a null right. Every other case, including the same
        // instance twice, goes to Equals.
        return (object)right == null;
      }

      return left.Equals(right);
    }

    /// <summary>Inequality operator.</summary>
    /// <param name="left">The first <see cref="Credentials"/> instance.</param>
    /// <param name="right">The second <see cref="Credentials"/> instance.</param>
    /// <returns><code>true</code> if both instances are different, <code>false</code> otherwise.</returns>
    public static bool operator !=(Credentials left, Credentials right)
    {
      return !(left == right);
    }
    #endregion

    #region Override

    /// <summary>Compares to another object.</summary>
    /// <param name="obj">A System.Object that is to be compared with this instance.</param>
    /// <returns><code>true</code> if obj is a <see cref="Credentials"/> and has the same value as this instance, <code>false</code> otherwise.</returns>
    public override bool Equals(object obj)
    {
      return this.Equals(obj as Credentials);
    }

    /// <summary>Compares to another <see cref="Credentials"/> instance.</summary>
    /// <param name="other">The <see cref="Credentials"/> to compare with.</param>
    /// <returns><code>true</code> if other is a <see cref="Credentials"/> and has the same value as this instance, <code>false</code> otherwise.</returns>
    public bool Equals(Credentials other)
    {
      if ((object)other == null)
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

      var valueEqual = false;

      // A null name and an empty name count as equal. The same rule applies to the password, which
      // is compared only when the names match.
      if (string.IsNullOrEmpty(this.UserName))
      {
        valueEqual = string.IsNullOrEmpty(other.UserName);
      }
      else
      {
        valueEqual = this.UserName == other.UserName;
      }

      if (valueEqual)
      {
        if (string.IsNullOrEmpty(this.Password))
        {
          valueEqual = string.IsNullOrEmpty(other.Password);
        }
        else
        {
          valueEqual = this.Password == other.Password;
        }
      }

      return valueEqual;
    }

    /// <summary>Returns the hashcode for this instance.</summary>
    /// <returns>The hashcode for this instance.</returns>
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = this.UserName?.GetHashCode() ?? 0;
        // Example: with name hash h and password hash p, the result is ((h << 2) | (h >> 30)) + p,
        // wrapping on overflow.
        hash = ((hash << 2) | (hash >> 30)) + (this.Password?.GetHashCode() ?? 0);
        return hash;
      }
    }

    /// <summary>Returns a string that represents the current object.</summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      builder.Append("UserName: ").AppendLine(this.UserName);
      // The password value is never written, so this text can go into logs.
      builder.AppendLine("Password: not displayed");

      return builder.ToString();
    }
    #endregion

    #region IDeepCloneable
    /// <summary>Deep clone.</summary>
    /// <returns>A new deep clone object.</returns>
    public virtual object DeepClone()
    {
      return this.DeepClone(new Credentials());
    }

    /// <summary>Deep clone.</summary>
    /// <param name="obj">The target <see cref="Credentials"/> object to copy to.</param>
    /// <returns>A new deep clone object.</returns>
    protected Credentials DeepClone(Credentials obj)
    {
      if (obj == null)
      {
        return null;
      }

      obj.UserName = this.UserName;
      obj.Password = this.Password;

      return obj;
    }
    #endregion
  }
}
