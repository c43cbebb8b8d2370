using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Mivotor.Torrerix.DDK;
using Xunit;

namespace ChargedAerosol.Tests
{
    // The drivers run under the instrument-controller stand-in, as the README starts them, one at a time (the
    // controller names the driver's FIFOs after its ID).
    [CollectionDefinition("Corona controller", DisableParallelization = true)]
    public class ControllerCollection
    {
    }

    internal static class Controller
    {
        public static readonly string Bin = Path.GetDirectoryName(typeof(IDriver).Assembly.Location);

        // runs the controller on the driver with the commands (then quit) and returns what it printed
        public static string Run(string driverID, params string[] commands)
        {
            var arguments = new StringBuilder("\"" + Path.Combine(Bin, "InstrumentController.exe") + "\" " + driverID);
            foreach (string command in commands.Concat(new[] { "quit" }))
                arguments.Append(" -c \"" + command.Replace("\"", "\\\"") + "\"");
            var start = new ProcessStartInfo("mono", arguments.ToString())
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Bin,
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            var output = new StringBuilder();
            using (Process controller = Process.Start(start))
            {
                controller.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
                controller.ErrorDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
                controller.BeginOutputReadLine();
                controller.BeginErrorReadLine();
                if (!controller.WaitForExit(120000))
                    controller.Kill();
                controller.WaitForExit();
            }
            lock (output)
                return output.ToString();
        }
    }
}
