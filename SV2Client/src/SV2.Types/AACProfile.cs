namespace SV2.Types
{
    //-------------------------------------------------------------------
    /// <summary>
    /// AAC audio encoding profile.
    /// </summary>
    public enum AACProfile
    {
        /// <summary>Low complexity.</summary>
        LC = 0,

        /// <summary>High efficiency, version 1.</summary>
        HEV1 = 1,

        /// <summary>High efficiency, version 2.</summary>
        HEV2 = 2,
    }
}
