namespace SV2.Types.Decoder
{
    /// <summary>
    /// A module that provides a stream to a <see cref="Decoder"/>
    /// </summary>
    public interface IStream
    {
    }
}
