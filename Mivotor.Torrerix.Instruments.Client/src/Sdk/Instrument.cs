/*
 * Represents one instrument of a controller on the client side. Connections are counted by owner:
 * the first ConnectAsync opens the controller connection on a worker thread, loads the symbol
 * table with the controller's online values, and reads the run state, queue and audit trail. The
 * last DisconnectAsync closes the connection. Commands, method steps and property settings go
 * through the connection on behalf of the current user, and each is followed by Refresh so the
 * local state follows the request. Changes are announced through PropertyChanged using the names
 * from InstrumentPropertyNames.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Mivotor.Common.Utilities;
using Mivotor.Torrerix.Common.DataTypes;
using Mivotor.Torrerix.Common.Symbols.Expressions;
using Mivotor.Torrerix.Common.Symbols.Interfaces;
using Mivotor.Torrerix.Common.Symbols.Xml;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Mivotor.Torrerix.Instruments.Server;

namespace Mivotor.Torrerix.Instruments.Client
{
    /// <summary>
    /// An instrument of an instrument controller as this client sees it. The first owner's connection reads
    /// the instrument's state, queue, symbol table (online values) and audit trail from its controller;
    /// commands, property changes and methods go to the controller, which runs them when nobody else
    /// controls the instrument.
    /// </summary>
    public partial class Instrument : IInstrument
    {
        private readonly IInstrumentServerDirectory m_Directory;
        /// <summary>
        /// Holds the owners that currently hold a connection. Because it is a set, connecting twice
        /// with the same owner counts once.
        /// </summary>
        private readonly HashSet<object> m_Owners = new HashSet<object>();
        /// <summary>
        /// Marked volatile because the worker thread of ConnectAsync writes it while other threads
        /// read Connection.
        /// </summary>
        private volatile Progress m_Connection;
        private IWcfInstrument m_Wcf;
        private XmlSymbolTable m_XmlSymbolTable;
        private string m_Error;

        public Instrument(IInstrumentServerDirectory directory, string serverName, string name)
        {
            m_Directory = directory;
            ServerName = serverName;
            Name = name;
            EventLog = new SafeBindingList<IInstrumentLogItem>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; }

        public string ServerName { get; }

        /// <summary>
        /// For example, server "LC1" and instrument "Pump" give "LC1\Pump".
        /// </summary>
        public string UniqueName => ServerName + "\\" + Name;

        public Uri ApplicationUri => InstrumentUri.ApplicationUriFromNames(ServerName, Name);

        public InstrumentRunState RunState { get; private set; }

        public Progress Connection => m_Connection;

        public IQueueControl QueueControl => this;

        public SafeBindingList<ISequenceQueueUiItem> QueueItems => Queue.QueueItems;

        public bool QueueItemsReady { get; private set; }

        /// <summary>
        /// Null while not connected, or when the controller sends no symbol table.
        /// </summary>
        public ISymbolTable SymbolTable => m_XmlSymbolTable == null ? null : m_XmlSymbolTable.RootSymbol;

        public SafeBindingList<IInstrumentLogItem> EventLog { get; }

        /// <summary>
        /// The controller connection of this instrument; null while not connected.
        /// </summary>
        public IWcfInstrument WcfInstrument => m_Wcf;

        /// <summary>
        /// Why the last connection or request failed; empty when it did not.
        /// </summary>
        public string Error => m_Error ?? string.Empty;

        string IDataErrorInfo.this[string columnName] => null;

        public bool Controlled { get; private set; }

        public string UserWithControl => m_Wcf == null ? null : m_Wcf.UserWithControl;

        public bool UserCanTakeControl
        {
            get
            {
                string holder = UserWithControl;
                // Control can be taken only while connected, and only when nobody holds it or the
                // current user already does. The user comparison ignores case.
                return m_Wcf != null && (holder == null || string.Equals(holder, CurrentUser, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// The logged-on user (else the Windows user): who takes control and runs commands.
        /// </summary>
        private static string CurrentUser
        {
            get
            {
                var user = LogonData.LoggedOnUser;
                // Falls back to the Windows user when nobody is logged on or the logged-on user
                // has an empty name.
                return user != null && !string.IsNullOrEmpty(user.Name) ? user.Name : Environment.UserName;
            }
        }

        public Task ConnectAsync(object owner)
        {
            lock (m_Owners)
            {
                // Only the first owner starts a connection. A repeated owner, or any further
                // owner, gets a task that is already complete, even while the first connection is
                // still in progress.
                if (!m_Owners.Add(owner) || m_Owners.Count > 1)
                {
                    return Task.FromResult(0);
                }
                // Marked as running before the worker starts, so bindings show the connection in
                // progress at once.
                m_Connection = Progress.Running;
            }
            OnPropertyChanged(InstrumentPropertyNames.Connection);
            return Task.Run(() =>
            {
                try
                {
                    IWcfInstrument wcf = m_Directory.Connect(ServerName, Name);
                    XmlSymbolTable table = null;
                    // When the controller sends no symbol table, no online values are applied and
                    // SymbolTable stays null.
                    if (wcf.SymbolTable != null)
                    {
                        table = XmlSymbolTable.Load(wcf.SymbolTable);
                        foreach (KeyValuePair<string, string> value in wcf.OnlineValues)
                        {
                            table.SetOnlineValue(value.Key, value.Value);
                        }
                    }
                    // The fields are assigned only after the table is fully loaded, so readers
                    // never see a half-filled table. m_Wcf must be set before Refresh, because
                    // Refresh reads the audit trail through it.
                    m_Wcf = wcf;
                    m_XmlSymbolTable = table;
                    m_Error = null;
                    Refresh();
                    QueueItemsReady = true;
                    m_Connection = Progress.Completed;
                }
                catch (Exception exception)
                {
                    m_Wcf = null;
                    m_Error = exception.Message;
                    m_Connection = Progress.NotStarted;
                    OnPropertyChanged(InstrumentPropertyNames.Error);
                    OnPropertyChanged(InstrumentPropertyNames.Connection);
                    // Rethrown so the returned task faults with the connection error, after Error
                    // and Connection have been announced.
                    throw;
                }
                // These notices are raised only after a successful connection, and on the worker
                // thread.
                OnPropertyChanged(InstrumentPropertyNames.SymbolTable);
                OnPropertyChanged(InstrumentPropertyNames.UserWithControl);
                OnPropertyChanged(InstrumentPropertyNames.UserCanTakeControl);
                OnPropertyChanged(InstrumentPropertyNames.Connection);
                OnPropertyChanged(QueueControlPropertyNames.QueueItemsReady);
            });
        }

        public Task DisconnectAsync(object owner)
        {
            bool closed;
            lock (m_Owners)
            {
                // Only removing the last owner closes the instrument; an owner that is not in the
                // set changes nothing.
                closed = m_Owners.Remove(owner) && m_Owners.Count == 0;
            }
            if (closed)
            {
                Close();
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// Ends every connection; control is given back.
        /// </summary>
        internal void Close()
        {
            // Clearing the owners lets the next ConnectAsync start a new connection.
            lock (m_Owners)
            {
                m_Owners.Clear();
            }
            // Control is handed back to the controller only if this client took it and is still
            // connected.
            if (Controlled && m_Wcf != null)
            {
                m_Wcf.ReleaseControl(CurrentUser);
            }
            // Notices are raised only when a connection existed or was in progress, so closing an
            // idle instrument stays silent.
            bool wasConnected = m_Connection != Progress.NotStarted;
            Controlled = false;
            m_Wcf = null;
            m_XmlSymbolTable = null;
            QueueItemsReady = false;
            m_Connection = Progress.NotStarted;
            if (wasConnected)
            {
                OnPropertyChanged(InstrumentPropertyNames.Controlled);
                OnPropertyChanged(InstrumentPropertyNames.SymbolTable);
                OnPropertyChanged(InstrumentPropertyNames.Connection);
            }
        }

        public void TakeControl()
        {
            IWcfInstrument wcf = Connected();
            // A refused request names the current holder in the exception and leaves Controlled
            // unchanged.
            if (!wcf.TakeControl(CurrentUser))
            {
                throw new InstrumentException(string.Format("{0} controls the instrument {1}.", wcf.UserWithControl, Name));
            }
            Controlled = true;
            OnPropertyChanged(InstrumentPropertyNames.Controlled);
            OnPropertyChanged(InstrumentPropertyNames.UserWithControl);
            OnPropertyChanged(InstrumentPropertyNames.UserCanTakeControl);
        }

        public void ReleaseControl()
        {
            IWcfInstrument wcf = m_Wcf;
            if (wcf != null)
            {
                // Controlled is cleared even when not connected; in that case nothing is sent to
                // the controller.
                wcf.ReleaseControl(CurrentUser);
            }
            Controlled = false;
            OnPropertyChanged(InstrumentPropertyNames.Controlled);
            OnPropertyChanged(InstrumentPropertyNames.UserWithControl);
            OnPropertyChanged(InstrumentPropertyNames.UserCanTakeControl);
        }

        public ReadyCheckResults ExecuteMethod(IMethod method, bool ignoreWarnings)
        {
            // Not check-only, so the controller both checks and runs the steps.
            return Run(StepsOf(method), false, ignoreWarnings);
        }

        public ReadyCheckResults CheckMethod(IMethod method, MethodCheckOption option)
        {
            // The controller keeps no earlier check, so CheckChanged checks everything as Force does.
            return Run(StepsOf(method), true, false);
        }

        public ReadyCheckResults ExecuteSmartStartup(StartSmartXParameters parameters, bool ignoreWarnings)
        {
            // The controller runs the SmartX startup for the current user; Refresh then reads the
            // state it left.
            var results = new ReadyCheckResults(Connected().RunSmartX(CurrentUser, parameters, ignoreWarnings));
            Refresh();
            return results;
        }

        public string ExecuteExternalDriverCommand(string moduleName, string command)
        {
            string answer = Connected().SendDriverCommand(CurrentUser, moduleName, command);
            Refresh();
            return answer;
        }

        public bool TryGetGenericSymbolValue(string deviceName, string genericName, out IValue value)
        {
            value = null;
            var property = GenericProperty(deviceName, genericName);
            if (property == null)
            {
                return false;
            }
            // A property without an online value yields false, with value null.
            value = property.OnlineSymbolValue;
            return value != null;
        }

        public ReadyCheckResults SetGenericSymbolValue(string deviceName, string genericName, string value, bool ignoreWarnings)
        {
            var property = GenericProperty(deviceName, genericName);
            if (property == null)
            {
                // An unknown device or property is reported as an error result rather than thrown,
                // as Run does for an instrument that is not connected.
                return new ReadyCheckResults(new[] { new ReadyCheckResultItem(string.Format("The device {0} has no property {1}.", deviceName, genericName), AuditLevel.Error, ApplicationUri, deviceName) });
            }
            // The value is sent as a one-step method. It therefore passes through the same check,
            // run and online-value update as ExecuteMethod.
            return Run(new List<MethodStep> { new MethodStep { SymbolPath = property.Path, Value = value } }, false, ignoreWarnings);
        }

        public void SetDxControlOperationMode(bool dxControlOperationMode)
        {
            // Concatenating a bool gives "True" or "False", for example
            // "DxControlOperationMode=True".
            Perform("DxControlOperationMode=" + dxControlOperationMode);
        }

        public void PauseQueueRunAfterEachInjection(bool pauseAfterEachInjection)
        {
            Perform("PauseAfterEachInjection=" + pauseAfterEachInjection);
        }

        public void ContinueToNextStage()
        {
            Perform("ContinueToNextStage");
        }

        public void ContinueToNextInjection()
        {
            Perform("ContinueToNextInjection");
        }

        private void Perform(string operation)
        {
            Connected().Perform(CurrentUser, operation);
            Refresh();
        }

        private IWcfInstrument Connected()
        {
            // m_Wcf is read once into a local, so a Close that runs between the check and the use
            // cannot hand back null.
            IWcfInstrument wcf = m_Wcf;
            if (wcf == null)
            {
                throw new InstrumentException(string.Format("The instrument {0} is not connected.", Name));
            }
            return wcf;
        }

        private IProperty GenericProperty(string deviceName, string genericName)
        {
            ISymbolTable table = SymbolTable;
            // A missing symbol table gives null. A child that is not a device, or not a property,
            // counts as missing.
            var device = table == null ? null : table.Children[deviceName] as IDevice;
            return device == null ? null : device.Children[genericName] as IProperty;
        }

        /// <summary>
        /// The property changes and commands of a method, in the order they stand.
        /// </summary>
        private static IList<MethodStep> StepsOf(IMethod method)
        {
            var steps = new List<MethodStep>();
            // Only property steps and command steps become MethodSteps; other kinds of step node
            // are dropped.
            foreach (ISymbolStepNode step in method.Descendants().OfType<ISymbolStepNode>())
            {
                var property = step as IPropertyStepNode;
                var command = step as ICommandStepNode;
                if (property != null)
                {
                    // A property step carries its value as the text of its formatted expression.
                    steps.Add(new MethodStep { SymbolPath = step.SymbolPath, Value = property.ValueExpression.Format(ExpressionFormatOptions.None) });
                }
                else if (command != null)
                {
                    steps.Add(new MethodStep
                    {
                        SymbolPath = step.SymbolPath,
                        Parameters = command.StepParameters.Count > 0 ? command.ParameterListExpression.Format(ExpressionFormatOptions.None) : null
                    });
                }
            }
            return steps;
        }

        /// <summary>
        /// Has the controller check (and run) the steps; the values it set become the online values here.
        /// </summary>
        private ReadyCheckResults Run(IList<MethodStep> steps, bool checkOnly, bool ignoreWarnings)
        {
            IWcfInstrument wcf = m_Wcf;
            if (wcf == null)
            {
                // Unlike the commands, which throw when not connected, Run reports this case as an
                // error result.
                return new ReadyCheckResults(new[] { new ReadyCheckResultItem(string.Format("The instrument {0} is not connected.", Name), AuditLevel.Error, ApplicationUri) });
            }
            IList<ReadyCheckResultItem> items = wcf.Execute(CurrentUser, steps, checkOnly, ignoreWarnings);
            // Online values change only when the steps ran and no item blocks;
            // ReadyCheckResults.Blocks decides that, given ignoreWarnings. A check-only run never
            // changes them.
            if (!checkOnly && !items.Any(item => ReadyCheckResults.Blocks(item, ignoreWarnings)))
            {
                XmlSymbolTable table = m_XmlSymbolTable;
                // Commands set no value. The table check inside the filter skips every step when
                // no symbol table is loaded.
                foreach (MethodStep step in steps.Where(step => !step.IsCommand && table != null))
                {
                    string value;
                    // The online value the controller reports wins. When it reports none for a
                    // path, the value that was sent is stored: sending "1.5" to a path the
                    // controller does not list stores "1.5".
                    table.SetOnlineValue(step.SymbolPath, wcf.OnlineValues.TryGetValue(step.SymbolPath, out value) ? value : step.Value);
                }
            }
            Refresh();
            return new ReadyCheckResults(items);
        }

        /// <summary>
        /// Reads the run state, the queue and the new audit trail messages from the controller.
        /// </summary>
        public void Refresh()
        {
            // The instrument is looked up in the controller's current report by exact,
            // case-sensitive name. If it is gone, Refresh throws, and so does every command that
            // calls Refresh after running.
            InstrumentReport report = m_Directory.GetInstruments(ServerName).FirstOrDefault(item => item.Name == Name);
            if (report == null)
            {
                throw new InstrumentException(string.Format("The instrument {0} is no longer on {1}.", Name, ServerName));
            }
            // The comparison is made before RunState is overwritten, so the RunState notice is
            // raised only on a real change.
            bool runStateChanged = RunState != report.RunState;
            RunState = report.RunState;
            Queue.Refresh(report);
            IWcfInstrument wcf = m_Wcf;
            if (wcf != null)
            {
                // The known ids are collected and the new items appended under the list's
                // SyncRoot, so the check and the appends form one step for anyone else holding
                // that lock.
                lock (EventLog.SyncRoot)
                {
                    // Audit items are matched by Id, so an item already in the log is never added
                    // twice and the log only grows.
                    var known = new HashSet<string>(EventLog.Select(item => item.Id));
                    foreach (IInstrumentLogItem item in wcf.AuditTrail.Where(item => !known.Contains(item.Id)))
                    {
                        EventLog.Add(item);
                    }
                }
            }
            if (runStateChanged)
            {
                OnPropertyChanged(InstrumentPropertyNames.RunState);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
