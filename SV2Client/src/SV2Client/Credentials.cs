/*
 * Holds a user name and password as plain settable strings.
 */
using SV2.Types;

namespace SV2Client
{
  public class Credentials
  {
    public string UserName { get; set; }
    public string Password { get; set; }
  }
}
