/*
 * Contracts for pump flow: flow rate and mode with change events, clients raising flow or pressure
 * adjustments, and a version adding a virtual pump flag and flow unit.
 */
namespace Mivotor.Torrerix.DDK.IC.Common
{
    public interface IPumpFlow
    {
        float FlowRate { get; set; }
        event FlowRateChanged FlowRateChange;
        PumpMode PumpMode { get; set; }
        event PumpModeChanged PumpModeChange;
    }

    public interface IPumpFlowClient
    {
        event AdjustFlow AdjustFlow;
    }

    public interface IPumpFlowV2 : IPumpFlow 
    {
        bool VirtualPump { get; set; }

        FlowrateUnitType FlowRateUnitType { get; set; }
    }

    public interface IPumpPressureClient
    {
        event AdjustPressure AdjustPressure;
    }
}
