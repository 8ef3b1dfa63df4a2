namespace SV2.Types.Decoder
{
    /// <summary>
    /// A module that provides video to its outputs
    /// </summary>
    public interface IVideoSource
    {
    }
}
