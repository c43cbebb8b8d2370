/*
 * Tool category codes counting up implicitly from File at 0, so Ion is 10 and inserting a member
 * shifts later values.
 */
namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Stocktool categories
    /// </summary>
    public enum StockToolCategories
    {
        File = 0,
        Export,
        View,
        Processing,
        QualQuant,
        Spectral,
        PeakDetection,
        Identity,
        Integration,
        Library,
        Ion
    } ;
}
