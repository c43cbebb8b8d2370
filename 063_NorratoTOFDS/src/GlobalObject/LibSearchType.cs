namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Library search type
    /// </summary>
    public enum LibSearchType
    {
        /// <summary>
        /// Zero is NIST, so an unset value means a NIST search.
        /// </summary>
        NIST = 0,
        AMDIS = 1,
        Custom = 2,
    }
}
