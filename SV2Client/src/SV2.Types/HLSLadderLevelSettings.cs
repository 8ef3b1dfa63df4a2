namespace SV2.Types
{
  using System;
  using System.Globalization;
  using System.Runtime.Serialization;

  /// <summary>A class instance to represent an Hls stream ladder entry per video/output stream action.</summary>
  [Serializable]
  [DataContract]
  public class HLSLadderLevelSettings : IEquatable<HLSLadderLevelSettings>, IDeepCloneable
  {
    #region Constructors

    /// <summary>Initializes a new instance of the <see cref="HLSLadderLevelSettings"/>.</summary>
    public HLSLadderLevelSettings()
    {
      // A Size is created here, so a new instance never starts with a null size.
      this.LadderVideoSize = new Size();
    }
    #endregion

    #region DataMembers

    /// <summary>Determines the size in pixel of the ladder video at this desired level</summary>
    [DataMember]
    public Size LadderVideoSize { get; set; }

    /// <summary>Determine the video stream bit rate for this level in kbps.</summary>
    [DataMember]
    public int VideoBitRate { get; set; }

    /// <summary>Determine the number of ladder steps for this Hls instance.</summary>
    [DataMember]
    public int LadderCount { get; set; }

    /// <summary>Determine the ladder index for this ladder entry.</summary>
    [DataMember]
    public int LadderIndex { get; set; }

    /// <summary>Gets or sets a value indicating whether this level is enabled or not.</summary>
    [DataMember]
    public bool IsEnabled { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating to set a frame rate other than the one defined by the video parameters.
    /// e.g. FrameRateDivider = 2 will divide the frame rate by 2.
    /// </summary>
    [DataMember]
    public int FrameRateDivider { get; set; } = 1;
    #endregion

    #region Operators
    /// <summary>Equality operator.</summary>
    /// <param name="left">The first <see cref="HLSLadderLevelSettings"/> instance.</param>
    /// <param name="right">The second <see cref="HLSLadderLevelSettings"/> instance.</param>
    /// <returns><code>true</code> if both instances are equal, <code>false</code> otherwise.</returns>
    public static bool operator ==(HLSLadderLevelSettings left, HLSLadderLevelSettings right)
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

    /// <summary>Inequality operator.</summary>
    /// <param name="left">The first <see cref="HLSLadderLevelSettings"/> instance.</param>
    /// <param name="right">The second <see cref="HLSLadderLevelSettings"/> instance.</param>
    /// <returns><code>true</code> if both instances are different, <code>false</code> otherwise.</returns>
    public static bool operator !=(HLSLadderLevelSettings left, HLSLadderLevelSettings right)
    {
      return !(left == right);
    }
    #endregion

    #region Override

    /// <summary>Compares to another object.</summary>
    /// <param name="obj">A System.Object that is to be compared with this instance.</param>
    /// <returns><code>true</code> if obj is a <see cref="HLSLadderLevelSettings"/> and has the same value as this instance, <code>false</code> otherwise.</returns>
    public override bool Equals(object obj)
    {
      return this.Equals(obj as HLSLadderLevelSettings);
    }

    /// <summary>Compares to another <see cref="HLSLadderLevelSettings"/> instance.</summary>
    /// <param name="other">The <see cref="HLSLadderLevelSettings"/> to compare with.</param>
    /// <returns><code>true</code> if other is a <see cref="HLSLadderLevelSettings"/> and has the same value as this instance, <code>false</code> otherwise.</returns>
    public bool Equals(HLSLadderLevelSettings other)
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
      // IsEnabled is part of equality, so a disabled level never equals an otherwise identical
      // enabled one.
      return
        this.LadderVideoSize == other.LadderVideoSize &&
        this.LadderCount == other.LadderCount &&
        this.LadderIndex == other.LadderIndex &&
        this.IsEnabled == other.IsEnabled &&
        this.VideoBitRate == other.VideoBitRate &&
        this.FrameRateDivider == other.FrameRateDivider;
    }

    /// <summary>Returns the hashcode for this instance.</summary>
    /// <returns>The hashcode for this instance.</returns>
    public override int GetHashCode()
    {
      unchecked
      {
        // The hash starts at 0, so after the first step it is just the size hash. Each later step
        // shifts, ORs and adds the next field, so order matters.
        var hash = 0;
        hash = ((hash << 2) | (hash >> 30)) + this.LadderVideoSize.GetHashCode();
        hash = ((hash << 2) | (hash >> 30)) + this.VideoBitRate.GetHashCode();
        hash = ((hash << 2) | (hash >> 30)) + this.LadderCount.GetHashCode();
        hash = ((hash << 2) | (hash >> 30)) + this.LadderIndex.GetHashCode();
        hash = ((hash << 2) | (hash >> 30)) + this.IsEnabled.GetHashCode();
        hash = ((hash << 2) | (hash >> 30)) + this.FrameRateDivider.GetHashCode();
        return hash;
      }
    }

    /// <summary>Returns a string that represents the current object.</summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
      // The index argument {3} is placed before the count {2}, so the third of five levels prints
      // as "ladders 2/5" when indexes start at 0.
      return string.Format(CultureInfo.InvariantCulture, "Ladder level settings for stream videoMode = {0} VideoBitRate {1} ladders {3}/{2} IsEnabled= {4} FpsRateDivider = {5}", this.LadderVideoSize.ToString(), this.VideoBitRate, this.LadderCount, this.LadderIndex, this.IsEnabled, this.FrameRateDivider);
    }
    #endregion    

    #region IDeepCloneable
    /// <summary>Deep clone the current instance</summary>
    /// <returns>Cloned instance of the current object</returns>
    public virtual object DeepClone()
    {
      // The size is cloned through its own DeepClone. A null size stays null, and so does a result
      // that is not a Size.
      return new HLSLadderLevelSettings() 
      { 
        LadderVideoSize = this.LadderVideoSize?.DeepClone() as Size,
        VideoBitRate = this.VideoBitRate,
        LadderCount = this.LadderCount,
        LadderIndex = this.LadderIndex,
        IsEnabled = this.IsEnabled,
        FrameRateDivider = this.FrameRateDivider
      };
    }
    #endregion
  }
}
