namespace SV2Client
{
  // Privileges of the fixed "admin" user of a Garvevik v1 unit: the unit grants all or nothing.
  public sealed class GarvevikUserPrivileges : UserPrivileges
  {
    /// <summary>
    /// A non-admin user gets every flag false, IsAuthorized included.
    /// </summary>
    internal GarvevikUserPrivileges(bool isAdmin)
    {
      IsAdmin = isAdmin;
      CanDoBasicEdit = isAdmin;
      CanReboot = isAdmin;
      IsAuthorized = isAdmin;
    }
  }
}
