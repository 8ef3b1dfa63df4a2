namespace SV2.Types.DesignByContracts
{
    /// <summary>
    /// Design-by-contract checks. The modules only name it through a using alias.
    /// </summary>
    public static class Contracts
    {
    }
}
