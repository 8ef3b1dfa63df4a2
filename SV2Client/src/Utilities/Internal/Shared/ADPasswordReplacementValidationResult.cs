/*
 * Internal outcome of validating password replacement data: unsupported data, success or failure.
 */
namespace Utilities.Internal.Shared
{
    internal enum ADPasswordReplacementValidationResult
    {
        UnsupportedData,
        Success,
        Failure
    }
}
