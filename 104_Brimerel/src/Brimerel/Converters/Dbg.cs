/*
 * Reads tracing settings once, from a machine-wide registry key, when constructed, then appends
 * timestamped lines tagged with the process id to the configured trace file. Trace writes whenever
 * setup succeeded; each TraceN also needs the stored level to be at least N. Failures in setup or
 * writing are caught, so tracing never raises to callers.
 */
namespace Brimerel.Converters
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Microsoft.Win32;

    /// <summary>
    /// Dbg - Tracing mechanism that produces a trace file in GRAMS Tracing environment.
    ///     - Does not throw any exceptions.
    /// </summary>
    class Dbg
    {
        private const string ModuleName = "gcvtEmpower3";

        private readonly bool _tracingInitialized;
        /// <summary>
        /// Stays 0 when the TraceLevel value is empty, so then only Trace writes.
        /// </summary>
        private readonly int _traceLevel;
        private readonly string _traceFile;
        private readonly string _processId;

        // Construction
        public Dbg()
        {
            _tracingInitialized = false;
            _processId = string.Empty;

            try
            {
                RegistryKey gramsKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Brimerel\GRAMS Suite\Tracing");

                if (gramsKey != null)
                {
                    string setting = gramsKey.GetValue("TraceLevel").ToString();

                    // A non-numeric setting makes ToInt32 throw, which skips the rest and leaves
                    // tracing off.
                    if (!string.IsNullOrEmpty(setting))
                        _traceLevel = Convert.ToInt32(setting);

                    _traceFile = gramsKey.GetValue("TraceFile").ToString();
                    // Set only after both values are read; a missing value returns null from
                    // GetValue, ToString then throws, and tracing stays off.
                    _tracingInitialized = true;
                    _processId = Process.GetCurrentProcess().Id.ToString();
                }
            }
            catch { }
        }

        public void Trace(string message)
        {
            if (_tracingInitialized) DoTrace(message);
        }

        public void Trace1(string message)
        {
            if (_tracingInitialized && _traceLevel >= 1) DoTrace(message);
        }

        public void Trace2(string message)
        {
            if (_tracingInitialized && _traceLevel >= 2) DoTrace(message);
        }

        public void Trace3(string message)
        {
            if (_tracingInitialized && _traceLevel >= 3) DoTrace(message);
        }

        public void Trace4(string message)
        {
            if (_tracingInitialized && _traceLevel >= 4) DoTrace(message);
        }

        private void DoTrace(string message)
        {
            try
            {
                DateTime dateTimeNow = DateTime.Now;
                // Milliseconds follow the seconds after a colon.
                string curDateAndTime = dateTimeNow.ToString("yyyy/MM/dd HH:mm:ss:fff") + " ";

                string pid = "(" + _processId + ") ";
                string fmtMsg = "{" + ModuleName + ") " + message + "\n";

                // AppendAllText creates the file if it is absent, and each entry ends with a bare
                // newline.
                File.AppendAllText(_traceFile, curDateAndTime + pid + fmtMsg);
            }
            catch { }
        }
    } // end class Dbg
} // end namespace Brimerel.Converters
