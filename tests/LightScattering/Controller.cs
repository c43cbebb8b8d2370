using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace LightScattering.Tests
{
    // The controller stand-in (stubs/InstrumentController) run as a user runs it on the light-scattering detector's
    // driver: a stored configuration (one shipped in 082's folder) and commands; what it printed comes back.
    internal static class Controller
    {
        public static string Bin
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>A configuration shipped beside the driver's sources, with the given port (and recording file).</summary>
        public static string Configuration(string name, string comPort = null, string recording = null)
        {
            string text = File.ReadAllText(Path.Combine(Bin, "..", "082_LorraTixELSDMasterDriverCore", name));
            if (comPort != null)
                text = text.Replace("<ComPort>/tmp/ttyELSD</ComPort>", "<ComPort>" + comPort + "</ComPort>");
            if (recording != null)
                text = text.Replace("<SimulationWrite>false</SimulationWrite>", "<SimulationWrite>true</SimulationWrite><RecordingPath>" + recording + "</RecordingPath>");
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            return file;
        }

        public static string Run(string configurationFile, params string[] commands)
        {
            var arguments = new StringBuilder(Quote(Path.Combine(Bin, "InstrumentController.exe")) + " LorraTix.ELSD --configuration " + Quote(configurationFile));
            foreach (string command in commands.Concat(new[] { "quit" }))
                arguments.Append(" -c ").Append(Quote(command));
            var start = new ProcessStartInfo("mono", arguments.ToString())
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Bin,
            };
            // the detector's serial port is a pseudo-terminal, which Mono opens with the modem shim only
            start.EnvironmentVariables["LD_PRELOAD"] = Path.Combine(Bin, "libptymodem.so");
            var output = new StringBuilder();
            using (Process process = new Process { StartInfo = start })
            {
                process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
                process.ErrorDataReceived += (sender, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                if (!process.WaitForExit(150000))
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
