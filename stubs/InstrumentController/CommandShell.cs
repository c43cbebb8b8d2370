// Stand-in for the instrument controller (see Program.cs): the text commands a user gives the running driver.
namespace Stubs.InstrumentController
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.DDK.Implementation;

    internal sealed class CommandShell
    {
        /// <summary>The element name under which configuration plug-ins stand in DriverCert.xml.</summary>
        private const string ConfigurationItemType = "ConfigurationItem";

        private const string Help =
            "commands:\n" +
            "  list [<device>]                   devices, properties (with their values) and commands\n" +
            "  get <device>.<property>           a property's value\n" +
            "  set <device>.<property> <value>   set a property (a number, or a named value)\n" +
            "  run <device>.<command> [<parameter>=<value>]...   run a command\n" +
            "  program <device>.<property>=<value>|<device>.<command>...   set properties and run commands (without\n" +
            "                                    parameters) as one manual program: preflight, then run; a number\n" +
            "                                    (minutes) before steps is their time, <minutes> End the program's length;\n" +
            "                                    a program with the driver's Inject runs as a sample; at one time the steps\n" +
            "                                    go in the order given\n" +
            "  sample <as program>               run the program as a sample whose injection is another module's: its\n" +
            "                                    preflight and run carry the sample flag, its start and end are broadcast;\n" +
            "                                    it runs as the one sample of a sequence (batch check, sequence start, the\n" +
            "                                    sample, sequence end), whose Position=<text> and InjectVolume=<number>\n" +
            "                                    may stand among the steps (else 1 and 1)\n" +
            "  broadcast <name>                  send a broadcast (a name of Broadcast: Hold, Continue, Abort, SampleStart...)\n" +
            "                                    to the driver's devices, as the controller does; while a program or sample\n" +
            "                                    runs it goes to the run (Abort aborts it), and so does wait; any other\n" +
            "                                    command waits for the run's end\n" +
            "  batch                             the batch check (batch preflight) of a queue on the instrument\n" +
            "  instrument <device>.<property> <value> [<unit>]   a property of another device of the instrument, as the\n" +
            "                                    controller answers the driver's requests for it\n" +
            "  send <text>                       hand a text to the driver's send/receive and show its answer\n" +
            "  configuration [<file>]            the driver's configuration XML (saved to <file>)\n" +
            "  config [<seconds> [ok]] [click=<button>]...   open the driver's configuration dialog (after <seconds> the\n" +
            "                                    named buttons are pressed, then it is closed; with ok by\n" +
            "                                    its OK button); the configuration of an accepted dialog goes to the driver\n" +
            "  config <seconds> ok|cancel <driver ID> <file>   open the configuration dialog of a driver that does not run\n" +
            "                                    here on the configuration in <file>; its send/receive reaches this host\n" +
            "  config ... type=<control>=<text>...   before the buttons are pressed, show the page of each named text\n" +
            "                                    box and type the text into it\n" +
            "  dialog <assembly> <class> [<seconds> [<text>]...]   open a configuration library's dialog, made with the\n" +
            "                                    texts and the driver's send/receive (closed after <seconds>)\n" +
            "  method [<seconds> [<path>=<value>]...]   open the method editor; with <seconds>: go through the wizard\n" +
            "                                    typing the values, finish, write the method steps, close after <seconds>\n" +
            "  smartx [<seconds>] [external] [step=<path>]...   the SmartX editor: settings and steps of the smart startup\n" +
            "                                    (for external control), shutdown and standby, for a base method of those\n" +
            "                                    steps; with <seconds>: shown that long\n" +
            "  collect <device> start|switch|end <tube>   the run's fraction collection: start a fraction in a tube,\n" +
            "                                    switch to a tube, end the fraction (a fraction collector's device)\n" +
            "  updates on|off                    show property values as the driver reports them\n" +
            "  wait <milliseconds>               pause (in scripts: let the driver's answers arrive)\n" +
            "  quit                              shut the driver down and end";

        private readonly DriverSession m_Session;
        private readonly Action<string> m_Print;

        private readonly string m_DriverID;
        private readonly string m_SymbolTable;
        /// <summary>The program or sample that runs, while the user may send broadcasts.</summary>
        private Thread m_Run;

        /// <param name="session">the running driver; null when only a symbol table is given (--symbols)</param>
        public CommandShell(DriverSession session, string driverID, string symbolTable, Action<string> print)
        {
            m_Session = session;
            m_DriverID = driverID;
            m_SymbolTable = symbolTable;
            m_Print = print;
        }

        /// <summary>Runs one command line; false when the user wants to end.</summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ', '\t' }, 2);
            string verb = words[0].ToLowerInvariant();
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            // while a program runs, a broadcast (or a wait) goes at once; any other command after the run
            if (verb != "broadcast" && verb != "wait")
                WaitForRun();
            try
            {
                switch (verb)
                {
                    case "":
                        break;
                    case "help":
                    case "?":
                        m_Print(Help);
                        break;
                    case "method":
                        {
                            string[] arguments = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            int seconds;
                            bool scripted = arguments.Length > 0 && int.TryParse(arguments[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out seconds);
                            new MethodEditorHost(m_DriverID, m_Print).Run(m_SymbolTable, m_Session == null ? null : m_Session.Symbols,
                                scripted ? int.Parse(arguments[0], CultureInfo.InvariantCulture) : (int?)null, arguments.Skip(scripted ? 1 : 0));
                            break;
                        }
                    case "smartx":
                        {
                            string[] arguments = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            int seconds;
                            bool shown = arguments.Length > 0 && int.TryParse(arguments[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out seconds);
                            new SmartXHost(m_DriverID, m_Print).Run(m_SymbolTable, m_Session == null ? null : m_Session.Symbols,
                                shown ? int.Parse(arguments[0], CultureInfo.InvariantCulture) : (int?)null, arguments.Skip(shown ? 1 : 0));
                            break;
                        }
                    case "wait":
                        Thread.Sleep(int.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "quit":
                    case "exit":
                        return false;
                    default:
                        if (m_Session == null)
                        {
                            m_Print("no driver runs (--symbols): only \"method\", \"smartx\", \"wait\" and \"quit\" work");
                            break;
                        }
                        return ExecuteOnDriver(verb, rest);
                }
            }
            catch (Exception exception) when (!(exception is OutOfMemoryException))
            {
                m_Print("controller: " + exception.Message);
            }
            return true;
        }

        /// <summary>The commands that need the running driver.</summary>
        private bool ExecuteOnDriver(string verb, string rest)
        {
            try
            {
                switch (verb)
                {
                    case "list":
                        List(rest);
                        break;
                    case "get":
                        {
                            PropertyEntry property = Property(rest);
                            m_Print(property.Path + " = " + property.ShowValue());
                            break;
                        }
                    case "set":
                        {
                            string[] pathAndValue = rest.Split(new[] { ' ', '\t' }, 2);
                            if (pathAndValue.Length < 2)
                                throw new ArgumentException("set <device>.<property> <value>");
                            PropertyEntry property = Property(pathAndValue[0]);
                            if (property.ReadOnly)
                                throw new ArgumentException(property.Path + " is read-only");
                            m_Session.SetProperty(property, pathAndValue[1].Trim());
                            break;
                        }
                    case "run":
                        Run(rest);
                        break;
                    case "program":
                        Program(rest);
                        break;
                    case "sample":
                        Program(rest, true);
                        break;
                    case "broadcast":
                        {
                            Mivotor.Torrerix.Symbols.Broadcast broadcast;
                            if (!Enum.TryParse(rest, true, out broadcast) || !Enum.IsDefined(typeof(Mivotor.Torrerix.Symbols.Broadcast), broadcast))
                                throw new ArgumentException("broadcast <name> (a name of Broadcast: Hold, Continue, Abort, SampleStart...)");
                            // typed while a program is checked, it goes once the program runs
                            while (m_Run != null && m_Run.IsAlive && !m_Session.Running)
                                Thread.Sleep(20);
                            m_Session.SendBroadcast(broadcast);
                            break;
                        }
                    case "batch":
                        m_Session.RunBatchPreflight();
                        break;
                    case "instrument":
                        {
                            string[] arguments = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            if (arguments.Length < 2)
                                throw new ArgumentException("instrument <device>.<property> <value> [<unit>]");
                            m_Session.SetInstrumentProperty(arguments[0], arguments[1], arguments.Length > 2 ? arguments[2] : string.Empty);
                            break;
                        }
                    case "send":
                        m_Print("answer: " + m_Session.SendReceive(rest));
                        break;
                    case "configuration":
                        if (rest.Length == 0)
                            m_Print(m_Session.GetConfiguration());
                        else
                        {
                            File.WriteAllText(rest, m_Session.GetConfiguration());
                            m_Print("configuration saved to " + rest);
                        }
                        break;
                    case "config":
                        {
                            string[] words = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            string[] clicks = words.Where(word => word.StartsWith("click=", StringComparison.Ordinal)).Select(word => word.Substring(6)).ToArray();
                            string[] texts = words.Where(word => word.StartsWith("type=", StringComparison.Ordinal)).Select(word => word.Substring(5)).ToArray();
                            string[] arguments = words.Where(word => !word.StartsWith("click=", StringComparison.Ordinal) && !word.StartsWith("type=", StringComparison.Ordinal)).ToArray();
                            OpenConfigurationPlugin(arguments.Length == 0 ? (int?)null : int.Parse(arguments[0], CultureInfo.InvariantCulture),
                                arguments.Length > 1 && arguments[1].Equals("ok", StringComparison.OrdinalIgnoreCase),
                                arguments.Length > 3 ? arguments[2] : null, arguments.Length > 3 ? arguments[3] : null, clicks, texts);
                        }
                        break;
                    case "dialog":
                        {
                            string[] arguments = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            if (arguments.Length < 2)
                                throw new ArgumentException("dialog <assembly> <class> [<seconds> [<text>]...]");
                            var exchange = new ConfigurationExchange(m_Session, m_Print);
                            LibraryDialog.Show(arguments[0], arguments[1], arguments.Length > 2 ? int.Parse(arguments[2], CultureInfo.InvariantCulture) : (int?)null,
                                arguments.Skip(3).ToArray(), exchange, m_Print);
                            exchange.WaitForPendingSends();
                            break;
                        }
                    case "collect":
                        {
                            string[] arguments = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            int step = arguments.Length == 3 ? System.Array.IndexOf(new[] { "start", "switch", "end" }, arguments[1].ToLowerInvariant()) + 1 : 0;
                            DeviceEntry device = m_Session.Symbols.Devices.FirstOrDefault(entry => arguments.Length > 0 && string.Equals(entry.Name, arguments[0], StringComparison.OrdinalIgnoreCase));
                            if (step == 0 || device == null)
                                throw new ArgumentException("collect <device> start|switch|end <tube>");
                            m_Session.CollectFraction(device, step, int.Parse(arguments[2], CultureInfo.InvariantCulture));
                            break;
                        }
                    case "updates":
                        m_Session.EchoUpdates = rest.Equals("on", StringComparison.OrdinalIgnoreCase);
                        break;
                    case "wait":
                        Thread.Sleep(int.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "quit":
                    case "exit":
                        return false;
                    default:
                        m_Print("unknown command \"" + verb + "\" (\"help\" lists them)");
                        break;
                }
            }
            catch (Exception exception) when (!(exception is OutOfMemoryException))
            {
                m_Print("controller: " + exception.Message);
            }
            return true;
        }

        private void List(string deviceName)
        {
            foreach (DeviceEntry device in m_Session.Symbols.Devices)
            {
                if (deviceName.Length > 0 && !string.Equals(device.Name, deviceName, StringComparison.OrdinalIgnoreCase))
                    continue;
                m_Print(string.Format("{0} {1} (index {2}): {3} properties, {4} commands", device.Kind, device.Name, device.Index, device.Properties.Count, device.Commands.Count));
                foreach (PropertyEntry property in device.Properties)
                    m_Print(string.Format("  {0} = {1}   [{2}{3}]", property.Path, property.ShowValue(), property.Describe(), property.ReadOnly ? ", read-only" : string.Empty));
                foreach (CommandEntry command in device.Commands)
                {
                    string parameters = string.Join(", ", command.Parameters.Select(parameter => parameter.Key + ": " + parameter.Value.Describe()));
                    m_Print("  command " + command.Path + (parameters.Length > 0 ? " (" + parameters + ")" : string.Empty));
                }
            }
        }

        private PropertyEntry Property(string path)
        {
            PropertyEntry property = m_Session.Symbols.FindProperty(path);
            if (property == null)
                throw new ArgumentException("no property " + path + " (\"list\" shows them)");
            return property;
        }

        private void Run(string text)
        {
            string[] words = text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                throw new ArgumentException("run <device>.<command> [<parameter>=<value>]...");
            CommandEntry command = m_Session.Symbols.FindCommand(words[0]);
            if (command == null)
                throw new ArgumentException("no command " + words[0] + " (\"list\" shows them)");
            var parameters = new List<KeyValuePair<string, string>>();
            foreach (string word in words.Skip(1))
            {
                string[] pair = word.Split(new[] { '=' }, 2);
                if (pair.Length != 2)
                    throw new ArgumentException("a parameter is given as <parameter>=<value>");
                parameters.Add(new KeyValuePair<string, string>(pair[0], pair[1]));
            }
            m_Session.RunCommand(command, parameters);
        }

        /// <summary>Waits until the program or sample that runs has ended.</summary>
        public void WaitForRun()
        {
            if (m_Run != null)
                m_Run.Join();
            m_Run = null;
        }

        private void Program(string text, bool sample = false)
        {
            var steps = new List<DriverSession.ProgramStep>();
            double minutes = 0, end = 0, injectVolume = 1;
            string position = "1";
            foreach (string word in text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // as in the controller's programs, a time (minutes) stands before its steps; the latest is the End's
                double time;
                if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out time))
                {
                    minutes = time;
                    end = Math.Max(end, time);
                    continue;
                }
                if (word == "End")
                    continue;
                string[] pair = word.Split(new[] { '=' }, 2);
                // the sample's data in its sequence
                if (pair[0] == "Position" && pair.Length == 2)
                {
                    position = pair[1];
                    continue;
                }
                if (pair[0] == "InjectVolume" && pair.Length == 2)
                {
                    injectVolume = double.Parse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture);
                    continue;
                }
                if (pair.Length != 2)
                {
                    CommandEntry command = m_Session.Symbols.FindCommand(word);
                    if (command == null)
                        throw new ArgumentException("no command " + word + " (\"list\" shows them)");
                    steps.Add(new DriverSession.ProgramStep { Minutes = minutes, Command = command });
                    continue;
                }
                PropertyEntry property = Property(pair[0]);
                if (property.ReadOnly)
                    throw new ArgumentException(property.Path + " is read-only");
                steps.Add(new DriverSession.ProgramStep { Minutes = minutes, Property = property, Value = pair[1] });
            }
            if (steps.Count == 0)
                throw new ArgumentException("program [<minutes>] <device>.<property>=<value>|<device>.<command>... [<minutes> End]");
            // the run goes on while the shell takes broadcasts
            m_Run = new Thread(() =>
            {
                try
                {
                    m_Session.RunProgram(steps, end, sample, position, injectVolume);
                }
                catch (Exception exception) when (!(exception is OutOfMemoryException))
                {
                    m_Print("controller: " + exception.Message);
                }
            }) { Name = "Program run", IsBackground = true };
            m_Run.Start();
        }

        /// <summary>
        /// Opens the configuration plug-in of the driver's ID (found by the driver loader) on the driver's current
        /// configuration; its send/receive goes to the running driver. With <paramref name="closeAfterSeconds"/> the
        /// dialog is shown for that long, its lists are printed and it is closed (Cancel).
        /// </summary>
        private void OpenConfigurationPlugin(int? closeAfterSeconds, bool accept = false, string driverID = null, string configurationFile = null, string[] clicks = null, string[] texts = null)
        {
            var plugin = new CmDDKLoader().CreateInstance(ConfigurationItemType, driverID ?? m_Session.DriverID) as IConfigurationPlugin;
            // a running driver whose ID no configuration plug-in names gets the kit's generic configuration dialog (088)
            if (plugin == null && driverID == null)
                plugin = new CmDDKGenericCfg();
            if (plugin == null)
            {
                m_Print("no configuration plug-in is installed for " + (driverID ?? m_Session.DriverID));
                return;
            }
            plugin.Configuration = configurationFile != null ? File.ReadAllText(configurationFile) : m_Session.GetConfiguration();
            // a plug-in for instruments that share a device learns the controller's one instrument
            var shared = plugin as IConfigurationPluginSharedInstruments;
            if (shared != null)
            {
                shared.InstrumentConfiguration = new OneInstrument();
                shared.AttachedTo = (long)InstrumentID.Instrument1;
            }
            m_Print("configuration dialog: " + plugin.GetType().FullName);

            System.Windows.Forms.Timer closer = null;
            if (closeAfterSeconds.HasValue)
            {
                closer = new System.Windows.Forms.Timer { Interval = Math.Max(1, closeAfterSeconds.Value) * 1000 };
                closer.Tick += (sender, e) =>
                {
                    closer.Stop();
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // the texts of type=<control name>=<text>, typed on the control's page as a user would
                        foreach (string text in texts ?? new string[0])
                        {
                            string[] nameAndText = text.Split(new[] { '=' }, 2);
                            Control box = form.Controls.Find(nameAndText[0], true).FirstOrDefault();
                            m_Print(box == null || nameAndText.Length < 2 ? "no text box " + nameAndText[0] : "type " + text);
                            if (box == null || nameAndText.Length < 2)
                                continue;
                            ShowPageOf(box);
                            // left as a user leaves it: a box whose check refuses the text keeps the focus, and
                            // the dialog can't be accepted
                            string refusal = MethodEditorHost.TypeAsUser(box, nameAndText[1], m_Print);
                            if (refusal != null)
                                m_Print("  refused " + text + ": " + refusal);
                            accept &= refusal == null;
                        }
                        // the buttons named by click=<control name>, in order, as a user would press them
                        foreach (string click in clicks ?? new string[0])
                        {
                            Button button = form.Controls.Find(click, true).OfType<Button>().FirstOrDefault();
                            m_Print(button == null ? "no button " + click : "click " + click);
                            if (button != null)
                                button.PerformClick();
                        }
                        PrintLists(form);
                        IButtonControl ok = form.AcceptButton ?? form.Controls.OfType<Button>().FirstOrDefault(button => button.Text == "OK");
                        if (accept && ok != null)
                        {
                            // a button on a page that isn't shown can't be pressed
                            ShowPageOf((Control)ok);
                            ok.PerformClick();
                        }
                        else
                            form.Close();
                    }
                };
                closer.Start();
            }
            bool accepted = plugin.ShowConfigurationDialog(new ConfigurationExchange(m_Session, m_Print));
            if (closer != null)
                closer.Dispose();
            m_Print("configuration dialog closed: " + (accepted ? "OK" : "cancelled"));
            if (accepted)
            {
                m_Print(plugin.ConfigurationReport);
                if (configurationFile != null)
                {
                    // not the running driver's: the edited configuration is saved to its file
                    File.WriteAllText(configurationFile, plugin.Configuration);
                    m_Print("configuration saved to " + configurationFile);
                    return;
                }
                m_Session.SetConfiguration(plugin.Configuration);
            }
        }

        /// <summary>Shows the tab page that holds <paramref name="control"/>, as a user turns to it.</summary>
        private static void ShowPageOf(Control control)
        {
            for (Control page = control.Parent; page != null; page = page.Parent)
            {
                if (page is TabPage && page.Parent is TabControl)
                    ((TabControl)page.Parent).SelectedTab = (TabPage)page;
            }
            Application.DoEvents();
        }

        /// <summary>The controller's instruments: the driver runs on instrument 1 ("Instrument1").</summary>
        private sealed class OneInstrument : IInstrumentInfo
        {
            public long InstrumentMap
            {
                get { return (long)InstrumentID.Instrument1; }
            }

            public string GetInstrumentName(InstrumentID instrumentId)
            {
                return instrumentId == InstrumentID.Instrument1 ? "Instrument1" : instrumentId.ToString();
            }
        }

        private void PrintLists(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                var comboBox = control as ComboBox;
                if (comboBox != null)
                    m_Print(string.Format("  list {0}: {1}", comboBox.Name, string.Join(", ", comboBox.Items.Cast<object>())));
                PrintLists(control);
            }
        }

        /// <summary>What the controller hands a configuration plug-in: no parent window, no debug mode, and a
        /// send/receive that reaches the running driver.</summary>
        private sealed class ConfigurationExchange : IConfigDriverExchange, IConfigSendReceive
        {
            private readonly DriverSession m_Session;
            private readonly Action<string> m_Print;

            public ConfigurationExchange(DriverSession session, Action<string> print)
            {
                m_Session = session;
                m_Print = print;
            }

            public IWin32Window ParentWindow
            {
                get { return null; }
            }

            public bool DebugMode
            {
                get { return false; }
            }

            public void SendReceive(string send, out string receive)
            {
                System.Threading.Interlocked.Increment(ref m_Pending);
                try
                {
                    receive = m_Session.SendReceive(send);
                    m_Print(string.Format("  send/receive: {0} -> {1}", send, receive));
                }
                finally
                {
                    System.Threading.Interlocked.Decrement(ref m_Pending);
                }
            }

            /// <summary>
            /// A closed dialog may still send from its workers (e.g. the end of a hardware browse): waits, answering
            /// window messages, until none has been sending for a second (at most 15 s).
            /// </summary>
            public void WaitForPendingSends()
            {
                var clock = System.Diagnostics.Stopwatch.StartNew();
                var quiet = System.Diagnostics.Stopwatch.StartNew();
                while (quiet.ElapsedMilliseconds < 1000 && clock.ElapsedMilliseconds < 15000)
                {
                    if (System.Threading.Volatile.Read(ref m_Pending) > 0)
                        quiet.Restart();
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            }

            private int m_Pending;
        }
    }
}
