/*
 * Holds the four driver ID strings that PlugIn's attributes and the DriverID comparisons use.
 */
namespace Mivotor.DDK.V2.DAD3000.SmartXPlugIn;

internal static class DriverID
{
    public const string DAD3000 = "Mivotor.DAD3000";
    public const string MWD3000 = "Mivotor.MWD3000";
    public const string VDAD    = "Brimerel.Vanquish.DAD";
    public const string VMWD    = "Brimerel.Vanquish.MWD";
}
