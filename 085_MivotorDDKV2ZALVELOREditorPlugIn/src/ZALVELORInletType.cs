namespace Mivotor.DDK.V2.ZALVELOR.EditorPlugIn
{
    /// <summary>
    /// Currently available inlet types
    /// </summary>
    public enum ZALVELORInletType
    {
        /// <summary>
        /// First member, so it is zero and the default; reordering renumbers every value.
        /// </summary>
        None,
        PKD,
        CAP,
        GSV,
        PSSO,
        PSSI,
        POCI,
        POCO,
        UNKNOWN = None,
        INVALID = None,
    }
}
