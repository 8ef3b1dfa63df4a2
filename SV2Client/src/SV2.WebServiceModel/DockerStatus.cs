/*
 * Int-backed Docker states numbered from zero in declaration order, running from UnSupported to
 * Unavailable.
 */
namespace SV2.WebServiceModel
{
    public enum DockerStatus : int
    {
        UnSupported,
        NotInstalled,
        Uploading,
        Rejected,
        Installing,
        InstallFailed,
        Installed,
        Unavailable
    }
}
