/*
 * Holds one encoder context: a General block, information, user settings, dynamic settings, and
 * arrays of statistics and log messages. Equality checks the four single members with their ==
 * operators and the two arrays element by element. DeepClone() makes a new Context and passes it
 * to DeepClone(Context), which replaces every member with a clone or null.
 */
namespace SV2.Types
{
  using System;
  using System.Linq;
  using System.Runtime.Serialization;
  using ServiceStack;

  /// <summary>Representation of a context type in Sv2 encoder.</summary>
  [Serializable]
  [DataContract]
  public class Context : IEquatable<Context>, IDeepCloneable
  {
    /// <summary>
    /// Only General gets a default instance; Info, Settings, DynamicSettings, Statistics and Log
    /// start as null.
    /// </summary>
    public Context()
    {
      this.General = new General();
    }

    #region DataMembers
    /// <summary>
    /// General information about the overall Sv2 status
    /// </summary>
    [DataMember]
    public General General { get; set; }

    /// <summary>Contextual information about the encoder</summary>
    [DataMember]
    public Information Info { get; set; }

    /// <summary>Contextual user settings for Sv2</summary>
    [DataMember]
    public Settings Settings { get; set; }

    /// <summary>Contextual settings that change as a result of device setup or configuration, not directly user settable.</summary>
    [DataMember(IsRequired = false)]
    public DynamicSettings DynamicSettings { get; set; }

    /// <summary>Statistics about the current session and device in use.</summary>
    [DataMember]
    public Statistics[] Statistics { get; set; }

    /// <summary>Messages from the encoder itself which help to see status, alerts, warnings and errors from the encoder in real time.</summary>
    [DataMember]
    public LogMessage[] Log { get; set; }

    #endregion

    #region Operators

    public static bool operator ==(Context left, Context right)
    {
      if (ReferenceEquals(left, right))
      {
        return true;
      }
      // The object casts stop these null tests from calling this operator again.
      if ((object)left == null || (object)right == null)
      {
        return false;
      }
      return left.Equals(right);
    }

    public static bool operator !=(Context left, Context right)
    {
      return !(left == right);
    }

    #endregion

    #region Override

    public override bool Equals(object obj)
    {
      return this.Equals(obj as Context);
    }

    public bool Equals(Context other)
    {
      if ((object)other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Requires the same runtime type, so a subclass instance never equals a plain Context, even
      // with equal members.
      if (GetType() != other.GetType())
      {
        return false;
      }

      // A null array equals only a null array; two non-null arrays need the same length and equal
      // elements in the same order, as SequenceEqual compares them.
      return 
        this.General == other.General &&
        this.Info == other.Info &&
        this.Settings == other.Settings &&        
        this.DynamicSettings == other.DynamicSettings &&
        (this.Statistics == null ? other.Statistics == null : other.Statistics != null && this.Statistics.SequenceEqual(other.Statistics)) &&
        (this.Log == null ? other.Log == null : other.Log != null && this.Log.SequenceEqual(other.Log));
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Each step shifts the running hash left by two, ORs in hash >> 30 and adds the next
        // member's hash, or 0 for null; e.g. hash 1 followed by hash 5 gives (4 | 0) + 5 = 9.
        int hash = this.General?.GetHashCode() ?? 0;
        hash = ((hash << 2) | (hash >> 30)) + (this.Info?.GetHashCode() ?? 0);
        hash = ((hash << 2) | (hash >> 30)) + (this.Settings?.GetHashCode() ?? 0);
        hash = ((hash << 2) | (hash >> 30)) + (this.DynamicSettings?.GetHashCode() ?? 0);
        // Elements are folded in order, and a null array adds nothing.
        if (this.Statistics != null)
        {
          foreach (var statistics in this.Statistics)
          {
            hash = ((hash << 2) | (hash >> 30)) + (statistics?.GetHashCode() ?? 0);
          }
        }
        if (this.Log != null)
        {
          foreach (var log in this.Log)
          {
            hash = ((hash << 2) | (hash >> 30)) + (log?.GetHashCode() ?? 0);
          }
        }
        return hash;
      }
    }
    #endregion    

    #region IDeepCloneable
    /// <summary>
    /// Writes into the given target and returns it; obj must not be null, since its members are
    /// assigned without a check.
    /// </summary>
    public Context DeepClone(Context obj)
    {
      obj.General = this.General?.DeepClone() as General;
      obj.Info = this.Info?.DeepClone() as Information;
      obj.Settings = this.Settings?.DeepClone() as Settings;
      obj.DynamicSettings = this.DynamicSettings?.DeepClone() as DynamicSettings;

      if (this.Statistics != null)
      {
        // A new array of the same length means the clone shares no array with the source; each
        // element is copied through its own DeepClone.
        obj.Statistics = new Statistics[this.Statistics.Length];
        for (var i = 0; i < this.Statistics.Length; i++)
        {
          obj.Statistics[i] = this.Statistics[i].DeepClone() as Statistics;
        }
      }
      else
      {
        // Set explicitly, so a reused target keeps no old array.
        obj.Statistics = null;
      }

      if (this.Log != null)
      {
        obj.Log = new LogMessage[this.Log.Length];
        for (var i = 0; i < this.Log.Length; i++)
        {
          obj.Log[i] = this.Log[i].DeepClone() as LogMessage;
        }
      }
      else
      {
        obj.Log = null;
      }

      return obj;
    }

    public virtual object DeepClone()
    {
      return this.DeepClone(new Context());
    }
    #endregion
  }
}
