/*
 * Writes trace lines to a file when tracing settings are found in a registry key under HKLM. The
 * constructor reads the level and file path once; each Trace method then checks the level against
 * its threshold and calls DoTrace, which appends one timestamped line per call. Errors while
 * reading the settings and while writing lines are both swallowed, so tracing does not throw into
 * callers.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Brimerel.GamlIO.Library
{
    class Dbg
    {
        private const string ModuleName = "GamlIoLib";

        private readonly bool _tracingInitialized;
        private readonly int _traceLevel;
        private readonly string _traceFile;
        private readonly string _processId = string.Empty;

        public Dbg()
        {
            _tracingInitialized = false;

            try
            {
                // The trace settings initialize in the registry at HKLM\SOFTWARE\Brimerel\GRAMS Suite\Tracing
                // are defined as REG_SZ strings.

                var localMachine = Registry.LocalMachine;
                var tracingKey   = localMachine.OpenSubKey("SOFTWARE\\Brimerel\\GRAMS Suite\\Tracing");

                // A missing key skips setup. A missing TraceLevel or TraceFile value makes
                // ToString fail on null, and a non-numeric level makes the conversion fail; the
                // catch below swallows either, and _tracingInitialized stays false, so every Trace
                // method stays silent.
                if (null != tracingKey)
                {
                    var traceLevelStr = tracingKey.GetValue("TraceLevel").ToString();
                    // An empty TraceLevel leaves the level at 0, which still enables Trace but
                    // none of the numbered methods.
                    if (!string.IsNullOrEmpty(traceLevelStr))
                    {
                        _traceLevel = Convert.ToInt32(traceLevelStr);
                    }

                    _traceFile          = tracingKey.GetValue("TraceFile").ToString();
                    _tracingInitialized = true;
                    _processId          = Process.GetCurrentProcess().Id.ToString();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes whenever tracing is set up, regardless of level; Trace1 to Trace4 also need a
        /// TraceLevel of at least their number, so level 2 enables Trace, Trace1 and Trace2.
        /// </summary>
        public void Trace(string message)
        {
            if (_tracingInitialized)
            {
                DoTrace(message);
            }
        }

        public void Trace1(string message)
        {
            if (_tracingInitialized && _traceLevel >= 1)
            {
                DoTrace(message);
            }
        }

        public void Trace2(string message)
        {
            if (_tracingInitialized && _traceLevel >= 2)
            {
                DoTrace(message);
            }
        }

        public void Trace3(string message)
        {
            if (_tracingInitialized && _traceLevel >= 3)
            {
                DoTrace(message);
            }
        }

        public void Trace4(string message)
        {
            if (_tracingInitialized && _traceLevel >= 4)
            {
                DoTrace(message);
            }
        }

        private void DoTrace(string message)
        {
            try
            {
                // Each line is the time, the process id in parentheses, the module name, then the
                // message, ended by "\n".
                var currentTimeStr  = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") + " ";
                var processIdStr    = "(" + _processId + ") ";
                var moduleNameStr   = "{" + ModuleName + ") ";

                File.AppendAllText(_traceFile, currentTimeStr + processIdStr + moduleNameStr + message + "\n");
            }
            catch
            {
            }
        }
    }
}
