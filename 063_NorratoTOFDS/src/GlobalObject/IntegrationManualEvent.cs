/*
 * Codes for manual integration events, numbered consecutively from 0 to 30; they are plain values,
 * not flags, so one value names exactly one event.
 */
namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Manual Integration Event (18)
    /// </summary>
    public enum IntegrationManualEvent
    {
        None = 0,
        InitialBaseline_Coefficient = 1,
        GlobalReject_PeakArea = 2,
        GlobalReject_PeakHeight = 3,
        GlobalReject_PeakWidth = 4,
        MovePeakStart = 5,
        MovePeakEnd = 6,
        SolventPeak = 7,
        GroupPeaks = 8,
        DeleteGroup = 9,
        Baseline_Natural = 10,
        Baseline_DBC = 11,
        Baseline_Forward = 12,
        Baseline_Backward = 13,
        Baseline_ValleyToValley = 14,
        FreeBaseline = 15,
        Baseline_FreeWithPerpendicular = 16,
        Baseline_XAxis = 17,
        /// <summary>
        /// Integrator_ON and Integrator_OFF are 18 and 19 here but IntegratorState.ON and OFF are 1
        /// and 2, so converting between the two enums needs an explicit mapping, not a cast.
        /// </summary>
        Integrator_ON = 18,
        Integrator_OFF = 19,
        LocalReject_PeakArea = 20,
        LocalReject_PeakHeight = 21,
        LocalReject_PeakWidth = 22,
        FWHM = 23,
        ScanRate = 24,
        FrontTangent = 25,
        BackTangent = 26,
        ModulationPeriod = 27,
        PhaseShift = 28,
        GlobalReject_SNR = 29,
        LocalReject_SNR = 30
    } ;
}
