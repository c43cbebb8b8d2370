using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace DiodeArray.Tests
{
    // The controller stand-in (stubs/InstrumentController) run as a user runs it: a driver ID and commands; what it
    // printed comes back.
    internal static class Controller
    {
        public static string Run(string driverID, params string[] commands)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            var arguments = new StringBuilder("\"" + Path.Combine(bin, "InstrumentController.exe") + "\" \"" + driverID + "\"");
            foreach (string command in commands.Concat(new[] { "quit" }))
                arguments.Append(" -c \"").Append(command).Append('"');
            var start = new ProcessStartInfo("mono", arguments.ToString())
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = bin,
            };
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
    }
}
