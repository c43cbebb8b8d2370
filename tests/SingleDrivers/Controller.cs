using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace SingleDrivers.Tests
{
    // The controller stand-in (stubs/InstrumentController) run as a user runs it: a driver ID, parameters and commands;
    // what it printed comes back.
    internal static class Controller
    {
        public static string Run(string driverID, string[] parameters, params string[] commands)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            var arguments = new StringBuilder(Quote(Path.Combine(bin, "InstrumentController.exe")) + " " + Quote(driverID));
            foreach (string parameter in parameters)
                arguments.Append(" --param ").Append(Quote(parameter));
            foreach (string command in commands.Concat(new[] { "quit" }))
                arguments.Append(" -c ").Append(Quote(command));
            var start = new ProcessStartInfo("mono", arguments.ToString())
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = bin,
            };
            // the detector's serial port is a pseudo-terminal, which Mono opens with the modem shim only
            start.EnvironmentVariables["LD_PRELOAD"] = Path.Combine(bin, "libptymodem.so");
            var output = new StringBuilder();
            using (Process process = new Process { StartInfo = start })
            {
                process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
                process.ErrorDataReceived += (sender, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    throw new TimeoutException("The controller did not end:\n" + output);
                }
                process.WaitForExit();
            }
            lock (output)
                return output.ToString();
        }

        private static string Quote(string argument)
        {
            return "\"" + argument.Replace("\"", "\\\"") + "\"";
        }
    }
}
