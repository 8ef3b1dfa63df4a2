using System;
using System.Threading;
using System.Threading.Tasks;
using Garvevik;
using Zenrera;
using SV2;

namespace SV2Client
{
  // Manages write-level access to a UnitSnapshot, allowing seamless modification of the underlying UnitSnapshot
  internal class EditableUnitSnapshot
  {
    /// <summary>
    /// Context is deep-cloned so later changes by the caller don't reach this snapshot;
    /// DefaultSettings and the other members are stored as given. A context implementing none of
    /// the known IDeepCloneable interfaces makes this constructor throw.
    /// </summary>
    public EditableUnitSnapshot(string urn, string uuid, bool isPresent, UnitUri uri, UnitResponsiveness responsiveness, UserPrivileges privileges, UnitCapabilities capabilities, object context, object defaultSettings, string physicalAddress, string lastKnownFriendlyName)
    {
      this.Urn = urn;
      this.Uuid = uuid;
      this.IsPresent = isPresent;
      this.Uri = uri;
      this.Responsiveness = responsiveness;
      this.UserPrivileges = privileges;
      this.Capabilities = capabilities;

      // Clone context if available
      this.Context = CloneHelper(context);

      this.DefaultSettings = defaultSettings;

      this.PhysicalAddress = physicalAddress;
      this.LastKnownFriendlyName = lastKnownFriendlyName;
    }

    // The following state is fixed as the unit is being tracked, either observed or unobserved
    public string Urn { get; private set; }

    public string Uuid { get; private set; }

    // The following state may change during the lifetime of a snapshot, either because of a move or because of a change
    // in observed state

    // The Current Present State governs key behaviors,
    // but it should be treated as an advisory state, because there are times that we optimistically represent
    // a unit as present following configuration, but its actually unknown until something is observed
    public bool IsPresent { get; set; }

    // The URI by which a unit can be addressed. Only valid if IsPresent
    public UnitUri Uri { get; set; }

    // Describes the responsiveness of the device. Only valid if IsPresent
    public UnitResponsiveness Responsiveness { get; set; }

    // Describes the privileges on the device that are authorized for the current user. Only valid if IsPresent.
    public UserPrivileges UserPrivileges { get; set; }

    // Describes the device's capabilities. Only valid if IsPresent
    public UnitCapabilities Capabilities { get; set; }

    // Describes the unit's current overall state. Only valid if IsPresent and 
    // Uri.Authority is the most up-to-date representation of Context.IPAddress.
    public object Context { get; set; }

    // Describes the unit's default settins (such as the default user and user privileges)
    // Changes only if IsPresent is false and Uri.Authority is the most up-to-date representation of Context.IPAddress.
    public object DefaultSettings { get; set; }

    // MAC Address of the device (if known)
    public string PhysicalAddress { get; set; }

    // Last known friendly name
    public string LastKnownFriendlyName { get; set; }

    // Allows the caller to lock the snapshot
    private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1);
    /// <summary>
    /// The semaphore allows one holder and is not reentrant: a caller that holds it and then calls
    /// AsUnitSnapshot blocks forever. Every Unlock must follow a Lock, because an unmatched one
    /// raises the count and lets two callers in.
    /// </summary>
    public void Lock(CancellationToken cancellationToken = new CancellationToken())
    {
      semaphore.Wait(cancellationToken);
    }
    public Task LockAsync(CancellationToken cancellationToken = new CancellationToken()) {
      return semaphore.WaitAsync(cancellationToken);
    }
    public void Unlock()
    {
      semaphore.Release();
    }

    /// <summary>
    /// Takes the lock so the context is cloned while no holder is changing it. The result owns its
    /// own Context copy, while the other members are passed as stored.
    /// </summary>
    public UnitSnapshot AsUnitSnapshot()
    {
      this.Lock();
      try
      {
        var clonedContext = CloneHelper(this.Context);
        return new UnitSnapshot(Urn, Uuid, IsPresent, Uri, Responsiveness, UserPrivileges, Capabilities, clonedContext, DefaultSettings, PhysicalAddress, LastKnownFriendlyName);
      } finally
      {
        this.Unlock();
      }
    }

    // Dispatches the clone to the underlying type
    private object CloneHelper(object obj) {
      // Null passes through. Otherwise the SV2, then Garvevik, then Zenrera IDeepCloneable is
      // tried, and anything else throws ArgumentException.
      if (obj == null) {
        return null;
      }
      object cloned = null;
      var sv2Context = obj as SV2.Types.IDeepCloneable;
      if (sv2Context != null) {
        cloned = sv2Context.DeepClone();
      } else {
        var garvevikContext = obj as Garvevik.Types.IDeepCloneable;
        if (garvevikContext != null) {
          cloned = garvevikContext.DeepClone();
        } else {
          var zenreraContext = obj as Zenrera.Types.IDeepCloneable;
          if (zenreraContext != null) {
            cloned = zenreraContext.DeepClone();
          } else {
            throw new ArgumentException("Unexpected unclonable element.");
          }
        }
      }
      return cloned;
    }
  }
}
