using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes.Controls.InstControl
{
    /// <summary>
    /// Interface defining required [gateway to GC driver] member functions for supporting diagnostics control
    /// </summary>
    public interface IDiagnosticsControl
    {
        /// <summary>
        /// Get real-time [except pressures (hold 15 secs)] & ONE-time scan
        /// </summary>
        Diagnostics GetDiagnostics();

        /// <summary>
        /// Produces the Run Log
        /// </summary>
        /// <returns>The data read from the flash. ordered from oldest first</returns>
        RunLogEntry[] GetRunLog();
    }
}
