using System;
using System.Text;

namespace SV2.Types.Decoder
{
    /// <summary>
    /// Common methods for the Streaming system to use on items that aren't unit specific
    /// </summary>
    public interface IStreamItem : IStream, IDeepCloneable, IStreamIdentity
    {
        /// <summary>
        /// This is the only member added here; the rest comes from the three base interfaces.
        /// </summary>
        Uri EncoderUri { get; }
    }
}
