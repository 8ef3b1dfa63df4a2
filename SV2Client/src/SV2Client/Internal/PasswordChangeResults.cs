/*
 * Flag set of password-change outcomes: each member is its own bit, so outcomes can be combined,
 * with None as zero. For example, Success | InaccessibleDevicesExist is 65.
 */
namespace SV2Client
{
    [System.Flags]
    public enum PasswordChangeResults 
    {
        None = 0,
        Success = 1,
        OldPasswordInvalid = 2,
        NewPasswordInvalid = 4,
        NewPasswordMissing = 8,
        FailedPCSide = 16,
        FailedDeviceSide = 32,
        InaccessibleDevicesExist = 64,
        DeviceAlreadyAccessible = 128,
        DeviceAddressUnknown = 256,
        DeviceAccessDenied = 512,
    }
}
