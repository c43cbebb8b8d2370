/*
 * Baseline types for integration, plain codes 0 to 10 rather than flags.
 */
namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Base Line Type (3)
    /// </summary>
    public enum IntegrationBaseLine
    {
        None = 0,
        XAxis = 1,
        Natural = 2,
        DBC = 3,
        Forward = 4,
        Backward = 5,
        ValleyToValley = 6,
        FreeWithPerpendicular = 7,
        Free = 8,
        XAxisFixed = 9,
        Center_Straight_Auto = 10,
        /// <summary>
        /// Alias of Natural, so both names compare equal at 2.
        /// </summary>
        ocNaturalBaseline = Natural,
    } ;
}
