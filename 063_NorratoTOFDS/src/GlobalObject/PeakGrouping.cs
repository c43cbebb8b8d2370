/*
 * Peak grouping modes, plain codes 0 to 4, not combinable flags.
 */
namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// PeakGrouping
    /// </summary>
    public enum PeakGrouping
    {
        None = 0,
        Expression = 1,
        Assigned = 2,
        Region = 3,
        ValueExpression = 4
    }
}
