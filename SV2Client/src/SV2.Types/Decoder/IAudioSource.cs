namespace SV2.Types.Decoder
{
    /// <summary>
    /// A module that provides audio to its outputs
    /// </summary>
    public interface IAudioSource
    {
    }
}
