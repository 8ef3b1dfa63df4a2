/*
 * Models what a user may do on a unit as boolean flags with value equality. The base
 * UserPrivileges starts with every flag false, meaning not authorized. SV2UserPrivileges adds
 * IsDefaultAdmin and CanEditUsers, and can be built from a User by turning its permission list
 * into flags. Two objects are equal only when their runtime types match and every flag matches.
 * Hash codes fold the flags in one at a time, so equal objects hash alike.
 */
using System;
using SV2.Types;

namespace SV2Client {
 public sealed class SV2UserPrivileges: UserPrivileges
 {
   /// <summary>
   /// Marks the holder authorized and sets each permission flag by membership in the user's
   /// Permissions collection.
   /// </summary>
   internal SV2UserPrivileges(User user)
   {
    IsAdmin = user.IsAdmin;
    IsDefaultAdmin = user.IsDefaultAdmin;
    // Value on the left is CanDoBasicEdit, which used to be CanApply
    CanDoBasicEdit = user.Permissions.Contains(UserPermissions.CanApply);
    CanReboot = user.Permissions.Contains(UserPermissions.CanReboot);
    CanEditUsers = user.Permissions.Contains(UserPermissions.CanEditUserTable);
    IsAuthorized = true;
   }
   /// <summary>
   /// Builds an unauthorized value, with all six flags false because the base constructor clears
   /// the other four.
   /// </summary>
   internal SV2UserPrivileges() {
     IsDefaultAdmin = false;
     CanEditUsers = false;
   }

   public bool IsDefaultAdmin { get; internal set; }
   public bool CanEditUsers { get; private set; }

   public static bool operator ==(SV2UserPrivileges left, SV2UserPrivileges right) {
     if (ReferenceEquals(left, right)) {
       return true;
     }
     // Casting to object makes this a reference null test rather than a recursive call into this
     // operator.
     if (((object)left == null) || ((object)right == null)) {
       return false;
     }
     return left.Equals(right);
   }

   public static bool operator !=(SV2UserPrivileges left, SV2UserPrivileges right) {
     return !(left == right);
   }

   public override bool Equals(object obj) {
     return Equals(obj as SV2UserPrivileges);
   }

   public bool Equals(SV2UserPrivileges other) {
     if ((object)other == null) {
       return false;
     }
     if (ReferenceEquals(this, other)) {
       return true;
     }
     // Requiring the exact runtime type keeps equality symmetric with the base Equals check.
     if (GetType() != other.GetType()) {
       return false;
     }

     // This resolves to the non-virtual UserPrivileges overload, which compares the four base
     // flags.
     return base.Equals(other) &&
            IsDefaultAdmin.Equals(other.IsDefaultAdmin) &&
            CanEditUsers.Equals(other.CanEditUsers);
   }

   public override int GetHashCode()
   {
     // Starts from the base hash so the derived flags extend it rather than replace it.
     var hash = base.GetHashCode();
     hash = hash << 2 | hash >> 30;
     hash += CanEditUsers.GetHashCode();
     hash = hash << 2 | hash >> 30;
     hash += IsDefaultAdmin.GetHashCode();
     return hash;
   }

   public override string ToString() {
       return base.ToString() + "IsDefaultAdmin: " + IsDefaultAdmin + " CanEditUsers: " + CanEditUsers;
   }
 }

 /// <summary>
 /// The constructor is protected, so only subclasses can create an instance.
 /// </summary>
 public class UserPrivileges
 {
   protected UserPrivileges() {
     IsAdmin = false;
     CanDoBasicEdit = false;
     CanReboot = false;
     IsAuthorized = false;
   }

   public bool IsAdmin { get; internal set; }
   public bool CanDoBasicEdit { get; internal set; }
   public bool CanReboot { get; internal set; }
   public bool IsAuthorized { get; internal set; }


   public static bool operator ==(UserPrivileges left, UserPrivileges right) {
     if (ReferenceEquals(left, right)) {
       return true;
     }
     if (((object)left == null) || ((object)right == null)) {
       return false;
     }
     return left.Equals(right);
   }

   public static bool operator !=(UserPrivileges left, UserPrivileges right) {
     return !(left == right);
   }

   public override bool Equals(object obj) {
     return Equals(obj as UserPrivileges);
   }

   public bool Equals(UserPrivileges other) {
     if (((object)other) == null) {
       return false;
     }
     if (ReferenceEquals(this, other)) {
       return true;
     }
     if (GetType() != other.GetType()) {
       return false;
     }
     return IsAuthorized.Equals(other.IsAuthorized) &&
            CanDoBasicEdit.Equals(other.CanDoBasicEdit) &&
            CanReboot.Equals(other.CanReboot) &&
            IsAdmin.Equals(other.IsAdmin);
   }

   /// <summary>
   /// Each step shifts the running hash left by two bits, ORs in the bits shifted down by 30, then
   /// adds the next flag, where true is 1 and false is 0. For example, with CanDoBasicEdit true,
   /// CanReboot false, IsAdmin true and IsAuthorized true, the hash goes 1, 4, 17, 69.
   /// </summary>
   public override int GetHashCode() {
     var hash = CanDoBasicEdit.GetHashCode();
     hash = hash << 2 | hash >> 30;
     hash += CanReboot.GetHashCode();
     hash = hash << 2 | hash >> 30;
     hash += IsAdmin.GetHashCode();
     hash = hash << 2 | hash >> 30;
     hash += IsAuthorized.GetHashCode();
     return hash;
   }

   public override string ToString() {
       return "IsAuthorized" + IsAuthorized +
              " IsAdmin: " + IsAdmin +
              " CanDoBasicEdits: " + CanDoBasicEdit +
              " CanReboot: " + CanReboot;
   }
 }
}
