namespace SV2Client.Internal
{
    /// <summary>
    /// A contact client able to reach a unit never seen before: its answer carries the unit's UUID.
    /// </summary>
    internal interface IUnitFirstContactClient : IUnitContactClient
    {
    }
}
