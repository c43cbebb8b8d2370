using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK
{
    /// <summary>
    /// Reports a diagnostics test run by a device to the host.
    /// </summary>
    public interface IDiagnostics
    {
        /// <summary>
        /// Names the module tested by the running diagnostics command.
        /// </summary>
        void AddStartInformation(string serialNumber, string location, ICommand diagnosticsCommand);

        /// <summary>
        /// Ends the diagnostics run started by the given command.
        /// </summary>
        void Stop(DiagnosticsV2.Result diagnosticsResult, ICommand diagnosticsStartCommand);
    }
}

namespace Mivotor.Torrerix.DDK.DiagnosticsV2
{
    /// <summary>
    /// The outcome of a diagnostics run.
    /// </summary>
    public enum Result
    {
        Passed,
        Failed,
        FailureOverridden
    }
}
