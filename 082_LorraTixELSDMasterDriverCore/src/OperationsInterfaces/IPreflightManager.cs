/*
 * Preflight contract holding the symbol table, device, DDK and status results, with begin, end,
 * per-sample and transfer-to-run notifications. Its four Run methods check assignment arrays
 * manually, per sample with a run context, for emergency readiness, or semantically.
 */
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments;

namespace LorraTix.ELSD.Master.DriverCore.OperationsInterfaces
{
    public interface IPreflightManager
    {
        ISymbolTable SymbolTable { get; set; }
        IDevice Device { get; set; }
        IDDK DDK { get; set; }
        StatusResults StatusResults { get; set; }
        void OnPreflightEnd(PreflightEventArgs args);
        void OnBatchPreflightSample(SamplePreflightEventArgs args);
        void RunManualCheck(Assignment[] assignments, bool isPreExecCheck, StatusResults currentDeviceStatus);
        void RunSampleCheck(Assignment[] assignments, bool isPreExecCheck, StatusResults currentDeviceStatus, IRunContext runContext);
        void RunEmergencyReadyCheck(Assignment[] assignments);
        void RunSemanticCheck(Assignment[] assignments);
        void OnPreflightBegin(PreflightEventArgs args);
        void OnTransferPreflightToRun(PreflightEventArgs args);
    }
}
