namespace SV2.Types
{
  using System;
  using System.Globalization;
  using System.Runtime.Serialization;

  /// <summary>Represents identifiers for all available connectors in the hardware that can accommodate multiple streams.</summary>
  /// <remarks>Note: By convention, the format of the enumeration corresponds to InputHDMIX for HDMI inputs and AnalogAudioInputX for analog audio inputs.</remarks>
  [Serializable]
  [DataContract]
  public class ConnectorIdentifiers : IEquatable<ConnectorIdentifiers>, IDeepCloneable
  {
    #region Fields
    /// <summary>The analog audio input 1.</summary>
    private string analogAudioInput1 = string.Empty;

    /// <summary>The analog audio input 2.</summary>
    private string analogAudioInput2 = string.Empty;

    /// <summary>The analog audio input 3.</summary>
    private string analogAudioInput3 = string.Empty;

    /// <summary>The analog audio input 4.</summary>
    private string analogAudioInput4 = string.Empty;
    #endregion

    #region Constructors
    /// <summary>Initializes a new instance of the <see cref="ConnectorIdentifiers"/> class.</summary>
    public ConnectorIdentifiers()
    {
      // Chained assignment sets all eight properties to empty. The analog fields already start
      // empty, but the HDMI auto-properties would otherwise start as null.
      this.InputHDMI1 = this.InputHDMI2 = this.InputHDMI3 = this.InputHDMI4 = this.AnalogAudioInput1 = this.AnalogAudioInput2 = this.AnalogAudioInput3 = this.AnalogAudioInput4 = string.Empty;
    }
    #endregion

    #region DataMembers
    /// <summary>Gets or sets the video capture layout identifier for HDMI-1 input.</summary>
    [DataMember]
    public string InputHDMI1 { get; set; }

    /// <summary>Gets or sets the video capture layout identifier for HDMI-2 input.</summary>
    [DataMember]
    public string InputHDMI2 { get; set; }

    /// <summary>Gets or sets the video capture layout identifier for HDMI-3 input.</summary>
    [DataMember]
    public string InputHDMI3 { get; set; }

    /// <summary>Gets or sets the video capture layout identifier for HDMI-4 input.</summary>
    [DataMember]
    public string InputHDMI4 { get; set; }

    /// <summary>Gets or sets the audio capture layout identifier for analog audio input 1.</summary>
    [DataMember(IsRequired = false)]
    public string AnalogAudioInput1
    {
      get
      {
        return this.analogAudioInput1;
      }

      // The analog setters store null as empty, so these four properties never return null. The
      // HDMI properties have no such guard and keep null if it is assigned.
      set
      {
        this.analogAudioInput1 = value ?? string.Empty;
      }
    }

    /// <summary>Gets or sets the audio capture layout identifier for analog audio input 2.</summary>
    [DataMember(IsRequired = false)]
    public string AnalogAudioInput2
    {
      get
      {
        return this.analogAudioInput2;
      }

      set
      {
        this.analogAudioInput2 = value ?? string.Empty;
      }
    }

    /// <summary>Gets or sets the audio capture layout identifier for analog audio input 3.</summary>
    [DataMember(IsRequired = false)]
    public string AnalogAudioInput3
    {
      get
      {
        return this.analogAudioInput3;
      }

      set
      {
        this.analogAudioInput3 = value ?? string.Empty;
      }
    }

    /// <summary>Gets or sets the audio capture layout identifier for analog audio input 4.</summary>
    [DataMember(IsRequired = false)]
    public string AnalogAudioInput4
    {
      get
      {
        return this.analogAudioInput4;
      }

      set
      {
        this.analogAudioInput4 = value ?? string.Empty;
      }
    }
    #endregion

    #region Operators
    /// <summary>Equality operator.</summary>
    /// <param name="left">The first <see cref="ConnectorIdentifiers"/> instance.</param>
    /// <param name="right">The second <see cref="ConnectorIdentifiers"/> instance.</param>
    /// <returns><code>true</code> if both instances are equal, <code>false</code> otherwise.</returns>
    public static bool operator ==(ConnectorIdentifiers left, ConnectorIdentifiers right)
    {
      // This also covers both operands being null. The casts below to object keep the null test
      // from calling this operator again.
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

    /// <summary>Inequality operator.</summary>
    /// <param name="left">The first <see cref="ConnectorIdentifiers"/> instance.</param>
    /// <param name="right">The second <see cref="ConnectorIdentifiers"/> instance.</param>
    /// <returns><code>true</code> if both instances are different, <code>false</code> otherwise.</returns>
    public static bool operator !=(ConnectorIdentifiers left, ConnectorIdentifiers right)
    {
      return !(left == right);
    }
    #endregion

    #region Operations
    /// <summary>Gets the identifier for the specified port index.</summary>
    /// <param name="portIndex">Index of the port.</param>
    /// <param name="isDualEncoder">Value indicating whether the hardware has a second encoder.</param>
    /// <returns>The identifier for the specified port index.</returns>
    public string GetIdentifierForPort(int portIndex, bool isDualEncoder)
    {
      // Port indexes depend on the hardware. Without a second encoder, 0-3 are HDMI 1-4, 4-7 are
      // analog audio 1-4 and 8 is the microphone. With a second encoder, 0-1 are HDMI 1-2, 2-3 are
      // analog audio 1-2 and 4 is the microphone. Any other index gives an empty string.
      switch (portIndex)
      {
        case 0: // HDMI 1
          return this.InputHDMI1;

        case 1: // HDMI 2
          return this.InputHDMI2;

        case 2: // HDMI 3
          // On dual-encoder hardware this port is analog audio 1, not HDMI 3, so the stored HDMI 3
          // value is not returned here.
          if (isDualEncoder)
          {
            return this.AnalogAudioInput1;
          }

          return this.InputHDMI3;

        case 3: // HDMI 4
          if (isDualEncoder)
          {
            return this.AnalogAudioInput2;
          }

          return this.InputHDMI4;

        // The microphone identifier is the fixed text "Microphone". It is not stored, so
        // SetIdentifierForPort ignores this port on dual-encoder hardware.
        case 4: // Analog Audio 1 (SV2) or Microphone (SV2-G)
          if (isDualEncoder)
          {
            return "Microphone";
          }

          return this.AnalogAudioInput1;

        case 5: // Analog Audio 2
          if (!isDualEncoder)
          {
            return this.AnalogAudioInput2;
          }

          // Ports 5 and above do not exist on dual-encoder hardware, so they fall through to the
          // empty result.
          break;

        case 6: // Analog Audio 3
          if (!isDualEncoder)
          {
            return this.AnalogAudioInput3;
          }

          break;

        case 7: // Analog Audio 4
          if (!isDualEncoder)
          {
            return this.AnalogAudioInput4;
          }

          break;

        case 8: // Microphone
          if (!isDualEncoder)
          {
            return "Microphone";
          }

          break;
      }

      return string.Empty;
    }

    /// <summary>Sets the identifier for specified port.</summary>
    /// <param name="portIndex">Index of the port.</param>
    /// <param name="identifier">The identifier.</param>
    /// <param name="isDualEncoder">Value indicating whether the hardware has a second encoder.</param>
    public void SetIdentifierForPort(int portIndex, string identifier, bool isDualEncoder)
    {
      // This uses the same port layout as GetIdentifierForPort. Microphone ports and unknown
      // indexes are ignored without error, so a later Get for them is unaffected.
      switch (portIndex)
      {
        case 0: // HDMI 1
          this.InputHDMI1 = identifier;
          break;

        case 1: // HDMI 2
          this.InputHDMI2 = identifier;
          break;

        case 2: // HDMI 3
          // This writes the same field as port 4 on single-encoder hardware, so both indexes share
          // one stored value.
          if (isDualEncoder)
          {
            this.AnalogAudioInput1 = identifier;
            break;
          }

          this.InputHDMI3 = identifier;
          break;

        case 3: // HDMI 4
          if (isDualEncoder)
          {
            this.AnalogAudioInput2 = identifier;
            break;
          }

          this.InputHDMI4 = identifier;
          break;
        case 4: // Analog 1
          if (!isDualEncoder)
          {
            this.AnalogAudioInput1 = identifier;
          }

          break;
        case 5: // Analog 2
          if (!isDualEncoder)
          {
            this.AnalogAudioInput2 = identifier;
          }

          break;
        case 6: // Analog 3
          if (!isDualEncoder)
          {
            this.AnalogAudioInput3 = identifier;
          }

          break;
        case 7: // Analog 4
          if (!isDualEncoder)
          {
            this.AnalogAudioInput4 = identifier;
          }

          break;
      }
    }
    #endregion

    #region Override
    /// <summary>Compares to another object.</summary>
    /// <param name="obj">A System.Object that is to be compared with this instance.</param>
    /// <returns><code>true</code> if obj is a <see cref="ConnectorIdentifiers"/> and has the same value as this instance, <code>false</code> otherwise.</returns>
    public override bool Equals(object obj)
    {
      return this.Equals(obj as ConnectorIdentifiers);
    }

    /// <summary>Compares to another <see cref="ConnectorIdentifiers"/> instance.</summary>
    /// <param name="other">The <see cref="ConnectorIdentifiers"/> to compare with.</param>
    /// <returns><code>true</code> if other is a <see cref="ConnectorIdentifiers"/> and has the same value as this instance, <code>false</code> otherwise.</returns>
    public bool Equals(ConnectorIdentifiers other)
    {
      if ((object)other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // The exact type must match, so a derived instance is never equal to a base instance even
      // when all eight values match.
      if (this.GetType() != other.GetType())
      {
        return false;
      }

      return
          this.InputHDMI1 == other.InputHDMI1 &&
          this.InputHDMI2 == other.InputHDMI2 &&
          this.InputHDMI3 == other.InputHDMI3 &&
          this.InputHDMI4 == other.InputHDMI4 &&
          this.AnalogAudioInput1 == other.AnalogAudioInput1 &&
          this.AnalogAudioInput2 == other.AnalogAudioInput2 &&
          this.AnalogAudioInput3 == other.AnalogAudioInput3 &&
          this.AnalogAudioInput4 == other.AnalogAudioInput4;
    }

    /// <summary>Returns the hashcode for this instance.</summary>
    /// <returns>The hashcode for this instance.</returns>
    public override int GetHashCode()
    {
      // The shifts and additions may overflow, and unchecked lets them wrap instead of throwing.
      // Each step shifts the running hash left two bits and ORs in its top bits before adding the
      // next field, so field order changes the result.
      unchecked
      {
        var hash = this.InputHDMI1?.GetHashCode() ?? 0;
        hash = (((hash << 2) | (hash >> 30)) + this.InputHDMI2?.GetHashCode()) ?? 0;
        hash = (((hash << 2) | (hash >> 30)) + this.InputHDMI3?.GetHashCode()) ?? 0;
        hash = (((hash << 2) | (hash >> 30)) + this.InputHDMI4?.GetHashCode()) ?? 0;
        hash = (((hash << 2) | (hash >> 30)) + this.AnalogAudioInput1?.GetHashCode()) ?? 0;
        hash = (((hash << 2) | (hash >> 30)) + this.AnalogAudioInput2?.GetHashCode()) ?? 0;
        hash = (((hash << 2) | (hash >> 30)) + this.AnalogAudioInput3?.GetHashCode()) ?? 0;
        hash = (((hash << 2) | (hash >> 30)) + this.AnalogAudioInput4?.GetHashCode()) ?? 0;
        return hash;
      }
    }

    /// <summary>Returns a string that represents the current object.</summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
      var format = "InputHDMI1 = '{0}', InputHDMI2 = '{1}', InputHDMI3 = '{2}', InputHDMI4 = '{3}', AnalogAudioInput1 = '{4}', AnalogAudioInput2 = '{5}', AnalogAudioInput3 = '{6}', AnalogAudioInput4 = '{7}'";
      return string.Format(CultureInfo.InvariantCulture, format, this.InputHDMI1, this.InputHDMI2, this.InputHDMI3, this.InputHDMI4, this.AnalogAudioInput1, this.AnalogAudioInput2, this.AnalogAudioInput3, this.AnalogAudioInput4);
    }
    #endregion

    #region IDeepCloneable
    /// <summary>Deep clone.</summary>
    /// <returns>A new deep clone object.</returns>
    public virtual object DeepClone()
    {
      // Strings are immutable, so copying their references gives an independent clone.
      return this.DeepClone(new ConnectorIdentifiers());
    }

    /// <summary>Deep clone.</summary>
    /// <param name="obj">The target <see cref="ConnectorIdentifiers"/> object to copy to.</param>
    /// <returns>A new deep clone object.</returns>
    protected ConnectorIdentifiers DeepClone(ConnectorIdentifiers obj)
    {
      // Derived types pass their own new instance here so the base values are copied into it. A
      // null target gives null.
      if (obj == null)
      {
        return null;
      }

      obj.InputHDMI1 = this.InputHDMI1;
      obj.InputHDMI2 = this.InputHDMI2;
      obj.InputHDMI3 = this.InputHDMI3;
      obj.InputHDMI4 = this.InputHDMI4;
      obj.AnalogAudioInput1 = this.AnalogAudioInput1;
      obj.AnalogAudioInput2 = this.AnalogAudioInput2;
      obj.AnalogAudioInput3 = this.AnalogAudioInput3;
      obj.AnalogAudioInput4 = this.AnalogAudioInput4;

      return obj;
    }
    #endregion
  }
}
