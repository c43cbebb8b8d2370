/*
 * Lists two flow rate units, milli- and microliters per minute.
 */
namespace Mivotor.Torrerix.DDK.IC.Common
{
    public enum FlowrateUnitType
    {
        MilliLitersPerMin,
        MicroLitersPerMin
    }
}
