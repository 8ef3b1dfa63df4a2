namespace SV2.Types
{
  using System;
  using System.Runtime.Serialization;
  using ServiceStack;

  /// <summary>Information about a specific device.</summary>
  [Serializable]
  [DataContract]
  public class DeviceInformation : IEquatable<DeviceInformation>, IDeepCloneable
  {
    #region DataMembers
    /// <summary>The unique device identifier.</summary>
    [DataMember]
    public string Uuid { get; set; }

    /// <summary>Gets or sets a value indicating whether this device is linked to the authenticated account.</summary>
    [DataMember]
    public bool IsLinked { get; set; }

    /// <summary>Gets or sets a value indicating the encoder's network name.</summary>
    [DataMember(IsRequired = false)]
    public string Name { get; set; }

    /// <summary>Gets or sets a value indicating the specific product name or model of the device.</summary>
    [DataMember(IsRequired = false)]
    public string ProductName { get; set; }

    /// <summary>Gets or sets a value indicating the IP address of the device.</summary>
    [DataMember(IsRequired = false)]
    public string IPAddress { get; set; }

    /// <summary>Gets or sets a value indicating whether the device is in Emergency Mode.</summary>
    [DataMember(IsRequired = false)]
    public bool IsInEmergency { get; set; }
    #endregion

    #region Operators
    /// <summary>Equality operator.</summary>
    /// <param name="left">The first <see cref="DeviceInformation"/> instance.</param>
    /// <param name="right">The second <see cref="DeviceInformation"/> instance.</param>
    /// <returns><code>true</code> if both instances are equal, <code>false</code> otherwise.</returns>
    public static bool operator ==(DeviceInformation left, DeviceInformation right)
    {
      // The same reference, including both null, is equal.
      if (ReferenceEquals(left, right))
      {
        return true;
      }
      // The casts to object avoid calling this operator again, which would recurse.
      if ((object)left == null || (object)right == null)
      {
        return false;
      }
      return left.Equals(right);
    }

    /// <summary>Inequality operator.</summary>
    /// <param name="left">The first <see cref="DeviceInformation"/> instance.</param>
    /// <param name="right">The second <see cref="DeviceInformation"/> instance.</param>
    /// <returns><code>true</code> if both instances are different, <code>false</code> otherwise.</returns>
    public static bool operator !=(DeviceInformation left, DeviceInformation right)
    {
      return !(left == right);
    }
    #endregion

    #region Equality
    /// <summary>Compares to another object.</summary>
    /// <param name="obj">A System.Object that is to be compared with this instance.</param>
    /// <returns><code>true</code> if obj is a <see cref="DeviceInformation"/> and has the same value as this instance, <code>false</code> otherwise.</returns>
    public override bool Equals(object obj)
    {
      return this.Equals(obj as DeviceInformation);
    }

    /// <summary>Compares to another <see cref="DeviceInformation"/> instance.</summary>
    /// <param name="other">The <see cref="DeviceInformation"/> to compare with.</param>
    /// <returns><code>true</code> if other is a <see cref="DeviceInformation"/> and has the same value as this instance, <code>false</code> otherwise.</returns>
    public bool Equals(DeviceInformation other)
    {
      // The cast to object keeps == from calling the overloaded operator.
      if ((object)other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      if (GetType() != other.GetType())
      {
        return false;
      }

      // The non-short-circuit & evaluates all six comparisons but gives the same result as &&.
      // String == compares ordinally.
      return
        Uuid == other.Uuid &
        IsLinked == other.IsLinked &
        Name == other.Name &
        ProductName == other.ProductName &
        IPAddress == other.IPAddress &
        IsInEmergency == other.IsInEmergency;
    }

    /// <summary>
    /// Hashes only Uuid, IsLinked and Name. These are a subset of what Equals compares, so equal
    /// objects still hash equal. Example: Uuid null gives 0, IsLinked true gives 0 + 1 = 1, and
    /// Name null gives (1 &lt;&lt; 2) + 0 = 4.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = Uuid?.GetHashCode() ?? 0;
        hash = ((hash << 2) | (hash >> 30)) + IsLinked.GetHashCode();
        hash = ((hash << 2) | (hash >> 30)) + (Name?.GetHashCode() ?? 0);

        return hash;
      }
    }
    #endregion

    #region IDeepCloneable
    public virtual object DeepClone()
    {
      return DeepClone(new DeviceInformation());
    }

    /// <summary>
    /// Public with no null check, so obj must be non-null. The strings are shared because they are
    /// immutable.
    /// </summary>
    public DeviceInformation DeepClone(DeviceInformation obj)
    {
      obj.Uuid = this.Uuid;
      obj.IsLinked = this.IsLinked;
      obj.Name = this.Name;
      obj.ProductName = this.ProductName;
      obj.IPAddress = this.IPAddress;
      obj.IsInEmergency = this.IsInEmergency;

      return obj;
    }
    #endregion
  }
}
