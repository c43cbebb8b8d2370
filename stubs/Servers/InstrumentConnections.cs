// The instrument end of the instrument-controller stand-in: each instrument of the list instruments.xml runs
// the symbol table its attribute SymbolTable names (a driver's <Driver> XML file beside the list, else one of
// the controller stand-in's bin/SymbolTables/*.xml); no driver runs behind it. It keeps,
// while the program runs, who controls each instrument, the online values clients set and an audit trail of
// what they did. A step is refused when another user controls the instrument, when its symbol is not in the
// table, or when the value does not fit the property.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mivotor.InstrumentServerInterfaces;
using Mivotor.Torrerix.Common.Symbols.Interfaces;
using Mivotor.Torrerix.Common.Symbols.Xml;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Torrerix.Instruments.Server;

namespace Stubs.Servers
{
    public sealed partial class InstrumentControllers
    {
        private static readonly Dictionary<string, ControllerInstrument> s_Instruments = new Dictionary<string, ControllerInstrument>(StringComparer.OrdinalIgnoreCase);

        public IWcfInstrument Connect(string serverName, string instrumentName)
        {
            XElement server = ReadList().Elements("InstrumentServer").FirstOrDefault(item => (string)item.Attribute("Name") == serverName);
            if (server == null || (bool?)server.Attribute("Online") == false)
            {
                throw new IOException(string.Format("The instrument controller {0} does not answer.", serverName));
            }
            XElement instrument = server.Elements("Instrument").FirstOrDefault(item => (string)item.Attribute("Name") == instrumentName);
            if (instrument == null)
            {
                throw new InvalidOperationException(string.Format("The controller {0} has no instrument {1}.", serverName, instrumentName));
            }
            string file = (string)instrument.Attribute("SymbolTable");
            lock (s_Instruments)
            {
                ControllerInstrument connection;
                string key = serverName + "\\" + instrumentName + "\\" + file;
                if (!s_Instruments.TryGetValue(key, out connection))
                {
                    connection = new ControllerInstrument(file == null ? null : File.ReadAllText(FindFile(file)));
                    s_Instruments.Add(key, connection);
                }
                return connection;
            }
        }

        private static string FindFile(string file)
        {
            string beside = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(ListPath)), file);
            string symbolTables = Path.Combine(Path.GetDirectoryName(typeof(InstrumentControllers).Assembly.Location), "SymbolTables", file);
            return File.Exists(beside) ? beside : symbolTables;
        }

        private sealed class ControllerInstrument : IWcfInstrument
        {
            private readonly object m_Sync = new object();
            private readonly XmlSymbolTable m_Table;
            private readonly Dictionary<string, string> m_OnlineValues = new Dictionary<string, string>();
            private readonly List<IInstrumentLogItem> m_AuditTrail = new List<IInstrumentLogItem>();
            private string m_UserWithControl;

            public ControllerInstrument(string symbolTable)
            {
                SymbolTable = symbolTable;
                m_Table = symbolTable == null ? null : XmlSymbolTable.Load(symbolTable);
            }

            public string SymbolTable { get; }

            public IDictionary<string, string> OnlineValues
            {
                get { lock (m_Sync) return new Dictionary<string, string>(m_OnlineValues); }
            }

            public IList<IInstrumentLogItem> AuditTrail
            {
                get { lock (m_Sync) return m_AuditTrail.ToList(); }
            }

            public string UserWithControl
            {
                get { lock (m_Sync) return m_UserWithControl; }
            }

            public bool TakeControl(string user)
            {
                lock (m_Sync)
                {
                    if (m_UserWithControl != null && !IsUser(m_UserWithControl, user))
                    {
                        return false;
                    }
                    if (m_UserWithControl == null)
                    {
                        Audit(AuditTrailMessageCategory.UserInteraction, null, user + " took control.");
                    }
                    m_UserWithControl = user;
                    return true;
                }
            }

            public void ReleaseControl(string user)
            {
                lock (m_Sync)
                {
                    if (m_UserWithControl != null && IsUser(m_UserWithControl, user))
                    {
                        m_UserWithControl = null;
                        Audit(AuditTrailMessageCategory.UserInteraction, null, user + " released control.");
                    }
                }
            }

            public IList<ReadyCheckResultItem> Execute(string user, IList<MethodStep> steps, bool checkOnly, bool ignoreWarnings)
            {
                lock (m_Sync)
                {
                    var items = new List<ReadyCheckResultItem>();
                    if (!MayCommand(user))
                    {
                        items.Add(new ReadyCheckResultItem(string.Format("{0} controls the instrument.", m_UserWithControl), AuditLevel.Error));
                        return items;
                    }
                    // A fresh copy of the table takes the values for the check, so a refused method changes nothing.
                    XmlSymbolTable check = m_Table == null ? null : XmlSymbolTable.Load(SymbolTable);
                    foreach (MethodStep step in steps)
                    {
                        ISymbol symbol = m_Table == null ? null : m_Table.RootSymbol.Child(step.SymbolPath);
                        string device = step.SymbolPath.Split('.')[0];
                        if (step.IsCommand)
                        {
                            if (!(symbol is ICommand))
                            {
                                items.Add(new ReadyCheckResultItem(string.Format("The instrument has no command {0}.", step.SymbolPath), AuditLevel.Error, null, device));
                            }
                            else
                            {
                                foreach (string name in ParameterNames(step.Parameters).Where(name => !(symbol.Children[name] is IParameter)))
                                {
                                    items.Add(new ReadyCheckResultItem(string.Format("The command {0} has no parameter {1}.", step.SymbolPath, name), AuditLevel.Error, null, device));
                                }
                            }
                        }
                        else if (!(symbol is IProperty))
                        {
                            items.Add(new ReadyCheckResultItem(string.Format("The instrument has no property {0}.", step.SymbolPath), AuditLevel.Error, null, device));
                        }
                        else if (!((IProperty)symbol).Writeable)
                        {
                            items.Add(new ReadyCheckResultItem(string.Format("The property {0} is read-only.", step.SymbolPath), AuditLevel.Error, null, device));
                        }
                        else if (!check.SetOnlineValue(step.SymbolPath, step.Value))
                        {
                            items.Add(new ReadyCheckResultItem(string.Format("{0} is no valid value of {1}.", step.Value, step.SymbolPath), AuditLevel.Error, null, device));
                        }
                    }
                    if (checkOnly || items.Any(item => ReadyCheckResults.Blocks(item, ignoreWarnings)))
                    {
                        return items;
                    }
                    foreach (MethodStep step in steps)
                    {
                        string device = step.SymbolPath.Split('.')[0];
                        if (step.IsCommand)
                        {
                            Audit(AuditTrailMessageCategory.Standard, device, string.IsNullOrEmpty(step.Parameters) ? step.SymbolPath : step.SymbolPath + " " + step.Parameters);
                        }
                        else
                        {
                            m_Table.SetOnlineValue(step.SymbolPath, step.Value);
                            m_OnlineValues[step.SymbolPath] = step.Value;
                            Audit(AuditTrailMessageCategory.Standard, device, step.SymbolPath + " = " + step.Value);
                        }
                    }
                    return items;
                }
            }

            public IList<ReadyCheckResultItem> RunSmartX(string user, StartSmartXParameters parameters, bool ignoreWarnings)
            {
                lock (m_Sync)
                {
                    if (!MayCommand(user))
                    {
                        return new[] { new ReadyCheckResultItem(string.Format("{0} controls the instrument.", m_UserWithControl), AuditLevel.Error) };
                    }
                    if (parameters.Operation == SmartXOperation.Start && parameters.MethodUrl == null)
                    {
                        return new[] { new ReadyCheckResultItem("SmartStartup needs a method.", AuditLevel.Error) };
                    }
                    Audit(AuditTrailMessageCategory.SmartStartupAndShutdown, null,
                          parameters.MethodUrl == null ? "Smart" + parameters.Operation : "Smart" + parameters.Operation + " " + parameters.MethodUrl);
                    return new ReadyCheckResultItem[0];
                }
            }

            public string SendDriverCommand(string user, string moduleName, string command)
            {
                lock (m_Sync)
                {
                    if (!MayCommand(user))
                    {
                        throw new InstrumentException(string.Format("{0} controls the instrument.", m_UserWithControl));
                    }
                    if (m_Table == null || !(m_Table.RootSymbol.Children[moduleName] is IDevice))
                    {
                        throw new InstrumentException(string.Format("The instrument has no module {0}.", moduleName));
                    }
                    Audit(AuditTrailMessageCategory.Remote, moduleName, command);
                    // No driver runs behind the stand-in, so nothing answers.
                    return string.Empty;
                }
            }

            public void Perform(string user, string operation)
            {
                lock (m_Sync)
                {
                    if (!MayCommand(user))
                    {
                        throw new InstrumentException(string.Format("{0} controls the instrument.", m_UserWithControl));
                    }
                    Audit(AuditTrailMessageCategory.Sequence, null, operation);
                }
            }

            private bool MayCommand(string user)
            {
                return m_UserWithControl == null || IsUser(m_UserWithControl, user);
            }

            private static bool IsUser(string first, string second)
            {
                return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
            }

            private static IEnumerable<string> ParameterNames(string parameters)
            {
                if (string.IsNullOrEmpty(parameters))
                {
                    return Enumerable.Empty<string>();
                }
                return parameters.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                                 .Select(pair => pair.Split('=')[0].Trim()).Where(name => name.Length > 0);
            }

            private void Audit(AuditTrailMessageCategory category, string device, string message)
            {
                m_AuditTrail.Add(new InstrumentLogItem((m_AuditTrail.Count + 1).ToString(CultureInfo.InvariantCulture), DateTimeOffset.Now, AuditLevel.Info, category, device ?? string.Empty, message));
            }
        }
    }
}
