/*
 * Codes 0 to 7 naming how multiple matches are resolved; plain values, not combinable flags.
 */
namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Multiple match selection type
    /// </summary>
    public enum MultipleMatchSelection
    {
        None = 0,
        All = 1,
        Sum = 2,
        ClosestRT = 3,
        LargestArea = 4,
        LargestHeight = 5,
        LargestWidth = 6,
        ClosestQRatio = 7,
    }
}
