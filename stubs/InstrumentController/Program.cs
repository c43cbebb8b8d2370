// Stand-in for the instrument controller, the product's native host program that runs the instrument drivers (it
// is not among the parts and is not rebuilt). This plain console program starts the driver host CmDDKHost for one
// driver, sends the driver its start-up, configuration and init through the DDK's shared-memory FIFOs, reads back
// the symbol table, and then takes text commands (from -c arguments, a script file, or stdin) to list the
// symbols, set properties, run commands and open the driver's configuration plug-in. Audit messages, property
// values and data from the driver are printed as they arrive.
//
//   InstrumentController.exe <driverID> [--param "<parameter>=<value>"]... [--script <file>] [-c "<command>"]...
//   InstrumentController.exe <driverID> --symbols <symbol-table file> ...   (no driver runs: the method editor only)
// the product's version (7.3.2), which the DDK reads from the controller's file as the server version
[assembly: System.Reflection.AssemblyFileVersion("7.3.2.0")]

namespace Stubs.InstrumentController
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    internal static class Program
    {
        private static readonly object s_OutputLock = new object();

        internal static void Print(string line)
        {
            lock (s_OutputLock)
            {
                Console.WriteLine(line);
                Console.Out.Flush();
            }
        }

        [STAThread]
        private static int Main(string[] args)
        {
            string driverID = null, script = null, symbolTableFile = null, configurationFile = null;
            var parameters = new List<KeyValuePair<string, string>>();
            var commands = new List<string>();
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "--param":
                            string[] pair = args[++i].Split(new[] { '=' }, 2);
                            if (pair.Length != 2)
                                throw new ArgumentException("--param needs \"<parameter>=<value>\"");
                            parameters.Add(new KeyValuePair<string, string>(pair[0].Trim(), pair[1].Trim()));
                            break;
                        case "--symbols":
                            symbolTableFile = args[++i];
                            break;
                        case "--script":
                            script = args[++i];
                            break;
                        case "--configuration":
                            configurationFile = args[++i];
                            break;
                        case "-c":
                            commands.Add(args[++i]);
                            break;
                        default:
                            if (driverID != null || args[i].StartsWith("-", StringComparison.Ordinal))
                                throw new ArgumentException("unknown argument " + args[i]);
                            driverID = args[i];
                            break;
                    }
                }
                if (driverID == null)
                    throw new ArgumentException("no driver ID");
            }
            catch (Exception exception) when (exception is ArgumentException || exception is IndexOutOfRangeException)
            {
                Console.Error.WriteLine(exception.Message);
                Console.Error.WriteLine("usage: InstrumentController.exe <driverID> [--param \"<parameter>=<value>\"]... [--configuration <file>] [--symbols <file>] [--script <file>] [-c \"<command>\"]...");
                return 2;
            }
            // the instance name is the last part of the driver ID
            string name = driverID.Substring(driverID.LastIndexOf('.') + 1);

            using (var session = symbolTableFile == null ? new DriverSession(driverID, name, "Instrument1", Print) : null)
            {
                string symbolTable;
                try
                {
                    if (session != null)
                    {
                        session.Start(parameters, configurationFile == null ? null : File.ReadAllText(configurationFile));
                        symbolTable = session.Symbols.Xml;
                    }
                    else
                    {
                        symbolTable = File.ReadAllText(symbolTableFile);
                        Print("no driver runs; symbol table from " + symbolTableFile);
                    }
                }
                catch (Exception exception)
                {
                    Print("controller: " + exception.Message);
                    return 1;
                }

                var shell = new CommandShell(session, driverID, symbolTable, Print);
                TextReader input = script != null ? File.OpenText(script) : commands.Count > 0 ? new StringReader(string.Join("\n", commands)) : Console.In;
                bool interactive = script == null && commands.Count == 0 && !Console.IsInputRedirected;
                if (interactive)
                    Print("type \"help\" for the commands");
                while (true)
                {
                    if (interactive)
                    {
                        lock (s_OutputLock)
                            Console.Write("> ");
                    }
                    string line = input.ReadLine();
                    if (line == null)
                        break;
                    if (!interactive && line.Trim().Length > 0)
                        Print("> " + line.Trim());
                    if (!shell.Execute(line))
                        break;
                }
                shell.WaitForRun();
            }
            return 0;
        }
    }
}
