namespace SV2.Types
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Base class of the device's configurable objects (setup, inputs, streams...).
    /// </summary>
    [DataContract]
    public abstract class ConfigurableObject
    {
    }
}
