using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

// The controller stand-in (stubs/InstrumentController) run as a user runs it: a driver ID, start-up parameters and
// commands (then quit); what it printed comes back. Linked into the test families that drive a driver this way.
internal static class Controller
{
    public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

    public static string Run(string driverID, params string[] commands)
    {
        return Run(driverID, new string[0], commands);
    }

    public static string Run(string driverID, string[] parameters, params string[] commands)
    {
        var arguments = new StringBuilder(Quote(Path.Combine(Bin, "InstrumentController.exe")) + " " + Quote(driverID));
        // an option of the controller (e.g. "--configuration <file>") goes as it is, any other is a --param
        foreach (string parameter in parameters)
            arguments.Append(parameter.StartsWith("--") ? " " + parameter : " --param " + Quote(parameter));
        foreach (string command in commands.Concat(new[] { "quit" }))
            arguments.Append(" -c ").Append(Quote(command));
        var start = new ProcessStartInfo("mono", arguments.ToString())
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = Bin,
        };
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        // a serial port on a pseudo-terminal opens under Mono with the modem shim only
        string modemShim = Path.Combine(Bin, "libptymodem.so");
        if (File.Exists(modemShim))
            start.EnvironmentVariables["LD_PRELOAD"] = modemShim;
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
