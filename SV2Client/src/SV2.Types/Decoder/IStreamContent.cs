namespace SV2.Types.Decoder
{
    /// <summary>
    /// The content of a stream: a module that reads a single stream (NetReceiver, FileReader)
    /// </summary>
    public interface IStreamContent : IStreamItem
    {
    }
}
