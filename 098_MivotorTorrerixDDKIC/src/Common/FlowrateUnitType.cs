/*
 * Flow rate units, plus a delegate that carries the new flow rate.
 */
namespace Mivotor.Torrerix.DDK.IC.Common
{
    public enum FlowrateUnitType
    {
        MilliLitersPerMin,
        MicroLitersPerMin
    }

    public delegate void FlowRateChanged(float newFlowRate);
}
