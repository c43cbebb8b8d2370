// Stand-in for the instrument controller (see Program.cs): the text commands a user gives the running driver.
namespace Stubs.InstrumentController
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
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
            "  send <text>                       hand a text to the driver's send/receive and show its answer\n" +
            "  configuration                     the driver's configuration XML\n" +
            "  config [<seconds>]                open the driver's configuration dialog (closed after <seconds>)\n" +
            "  updates on|off                    show property values as the driver reports them\n" +
            "  wait <milliseconds>               pause (in scripts: let the driver's answers arrive)\n" +
            "  quit                              shut the driver down and end";

        private readonly DriverSession m_Session;
        private readonly Action<string> m_Print;

        public CommandShell(DriverSession session, Action<string> print)
        {
            m_Session = session;
            m_Print = print;
        }

        /// <summary>Runs one command line; false when the user wants to end.</summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ', '\t' }, 2);
            string verb = words[0].ToLowerInvariant();
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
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
                    case "send":
                        m_Print("answer: " + m_Session.SendReceive(rest));
                        break;
                    case "configuration":
                        m_Print(m_Session.GetConfiguration());
                        break;
                    case "config":
                        OpenConfigurationPlugin(rest.Length == 0 ? (int?)null : int.Parse(rest, CultureInfo.InvariantCulture));
                        break;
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

        /// <summary>
        /// Opens the configuration plug-in of the driver's ID (found by the driver loader) on the driver's current
        /// configuration; its send/receive goes to the running driver. With <paramref name="closeAfterSeconds"/> the
        /// dialog is shown for that long, its lists are printed and it is closed (Cancel).
        /// </summary>
        private void OpenConfigurationPlugin(int? closeAfterSeconds)
        {
            var plugin = new CmDDKLoader().CreateInstance(ConfigurationItemType, m_Session.DriverID) as IConfigurationPlugin;
            if (plugin == null)
            {
                m_Print("no configuration plug-in is installed for " + m_Session.DriverID);
                return;
            }
            plugin.Configuration = m_Session.GetConfiguration();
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
                        PrintLists(form);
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
                m_Print(plugin.ConfigurationReport);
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
                receive = m_Session.SendReceive(send);
                m_Print(string.Format("  send/receive: {0} -> {1}", send, receive));
            }
        }
    }
}
