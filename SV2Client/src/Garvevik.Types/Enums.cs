namespace Garvevik.Types
{
    // Enumerations of the Garvevik v1 unit, holding only the values this client names.
    // Protobuf sends an enum as its number and leaves out zero, so zero is the value a missing field reads as.

    public enum ResultValue
    {
        /// <summary>
        /// Success is zero, so a result whose value field is missing reads as Success.
        /// </summary>
        Success = 0,
        Error = 1,
        LowLevelError = 2,
        WebServiceCallFailed = 3,
    }

    public enum ResultSource
    {
        Uninitialized = 0,
        Reboot = 1,
    }

    public enum UserRole
    {
        // Not zero: an answer without a role must not read as Administrator.
        Administrator = 1,
    }

    public enum LowLevelErrorCode
    {
        Success = 0,
    }

    public enum DecodeStreamId
    {
        Stream1 = 0,
    }

    public enum NetworkLinkConfiguration
    {
        Automatic = 0,
    }

    public enum NetworkDuplex
    {
        Unknown = 0,
    }

    /// <summary>
    /// The enums below have no named values, so any number read into them is kept as it is and
    /// prints as that number.
    /// </summary>
    public enum PartitionSelect
    {
    }

    public enum DecoderState
    {
    }

    public enum EncoderState
    {
    }

    public enum CaptureFpsDivider
    {
    }

    public enum NetworkPort
    {
    }

    public enum AudioInPort
    {
    }

    public enum AudioBitrate
    {
    }

    public enum AudioSamplingRate
    {
    }

    public enum StreamAction
    {
    }

    public enum HdmiSignalPath
    {
    }

    public enum FrameSizeOrigin
    {
    }

    public enum EncodingPreset
    {
    }
}
