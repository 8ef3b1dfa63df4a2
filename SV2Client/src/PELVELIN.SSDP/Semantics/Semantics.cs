namespace PELVELIN.SSDP.Semantics
{
    /// <summary>
    /// SSDP semantics. PassthroughInfo imports this namespace but uses none of its members.
    /// </summary>
    internal static class PassthroughSemantics
    {
    }
}
