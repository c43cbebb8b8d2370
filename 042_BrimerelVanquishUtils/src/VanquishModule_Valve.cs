using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Mivotor.Torrerix.Displayables;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.PAT.ChromSvc.Misc;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// This class is a helper class to encapsulate the logic of a Valve module.
    /// </summary>
    public class VanquishModule_Valve : IVanquish_Module
    {
        #region Private members

        /// <summary>
        /// Driver info.
        /// </summary>
        private IDriverInfo m_DriverInfo;

        /// <summary>
        /// Communication object.
        /// </summary>
        private IVanquish_CommunicationLink m_CommLink;

        /// <summary>
        /// DDK device.
        /// </summary>
        private IDevice m_Owner;

        /// <summary>
        /// Prefix for the symbols on DDK device, e.g. InjectValve_
        /// </summary>
        private readonly string m_ValvePrefix;

        /// <summary>
        /// Internal module name, used on observer communication, e.g. Inject
        /// </summary>
        private readonly string m_InternalValveName;

        /// <summary>
        /// Current valve type.
        /// </summary>
        private readonly Vanquish_ValveType m_ValveType;

        /// <summary>
        /// The queue of signals that need an update on OnStatusChange.
        /// </summary>
        private readonly Queue<IVanquish_Property> m_ParameterQueue;

        /// <summary>
        /// The queue of modules that need an update on OnStatusChange.
        /// </summary>
        private readonly Queue<IVanquish_Module> m_ModuleQueue;

        /// <summary>
        /// Flag for when a valve switch is still pending.
        /// </summary>
        private bool m_ValveSwitchPending;

        #region DDK Symbols
        /// <summary>
        /// Holds the current valve type as reported via observer communication.
        /// </summary>
        private Vanquish_PropertyInt m_PropReportedValveType;

        /// <summary>
        /// Holds the type of valve type as expected by DDK log.
        /// </summary>
        private IIntProperty m_PropPositions;

        /// <summary>
        /// Holds the current valve position.
        /// </summary>
        private IIntProperty m_PropValvePosition;

        #endregion
        #endregion

        /// <summary>
        /// Defines the signals that are available on this module.
        /// </summary>
        internal class PropertyName
        {
            /// <summary>
            /// Valve type property.
            /// </summary>
            public static readonly string ValveType = "ValveType";
            /// <summary>
            /// Available positions property.
            /// </summary>
            public static readonly string Positions = "Positions";
            /// <summary>
            /// Current position property.
            /// </summary>
            public static readonly string Position = "CurrentPosition";
        }

        /// <summary>
        /// Gets the valve type.
        /// </summary>
        /// <value>The valve type.</value>
        public Vanquish_ValveType ValveType { get { return m_ValveType; } }

        /// <summary>
        /// This event is called if the position has been changed.
        /// </summary>
        public event ValueUpdatedEventHandler PositionChanged;

        /// <summary>
        /// Returns the currently shown valve position or null if no valve position is shown (e.g. from 1 to 6 for a 2/6) port valve.
        /// </summary>
        /// <value>The current valve position.</value>
        public int? CurrentValvePosition
        {
            get
            {
                // For two-position valves this is the symbol value 0 or 1, not the instrument's 1
                // or 2.
                return m_PropValvePosition.Value;
            }
        }

        /// <summary>
        /// Returns the valve position name of the current valve value (e.g. "Bypass" for a 2/6 port valve at position 1) or unknown position if there is no name
        /// for the current known valve position.
        /// </summary>
        /// <value>The current position name.</value>
        public string CurrentPositionName
        {
            get
            {
                int? valveValue = m_PropValvePosition.Value;
                // Null gives an empty string, not a number.
                if (valveValue == null) { return string.Empty; }

                foreach (INamedInt namedValue in m_PropValvePosition.DataType.NamedValues)
                {
                    if (namedValue.Value == valveValue)
                    {
                        // Blank names come from gap filling in AddNamedValues and fall back to the
                        // number.
                        if (string.IsNullOrEmpty(namedValue.Name))
                        {
                            break;
                        }
                        else
                        {
                            return namedValue.Name;
                        }
                    }
                }

                // e.g. position 3 without a name gives "3", independent of culture.
                return m_PropValvePosition.Value.Value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Reference to a synchronous valve switching object that must be initially set.
        /// In this case this module commands all valve switches synchronously, which is important if the valve switching
        /// duration is measured within the position provider/signal observer.
        /// </summary>
        public SynchronousValveSwitching SynchronousSwitching { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VanquishModule_Valve"/> class.
        /// </summary>
        /// <param name="valvePrefix">The valve prefix.</param>
        /// <param name="intValveName">Name of the int valve.</param>
        /// <param name="valveType">Type of the valve.</param>
        public VanquishModule_Valve(string valvePrefix, string intValveName, Vanquish_ValveType valveType)
        {
            if (string.IsNullOrEmpty(valvePrefix))
            {
                m_ValvePrefix = string.Empty;
            }
            else
            {
                m_ValvePrefix = valvePrefix;
                // The prefix is made to end in '_', e.g. "Inject" becomes "Inject_" and the symbol
                // reads "Inject_CurrentPosition". A null or empty prefix gives unprefixed names.
                if (valvePrefix[valvePrefix.Length - 1] != '_')
                {
                    m_ValvePrefix += "_";
                }
            }

            m_InternalValveName = intValveName;
            m_ValveType         = valveType;
            SynchronousSwitching = null;
            m_DriverInfo = null;
            m_CommLink = null;
            m_Owner = null;
            m_ParameterQueue = new Queue<IVanquish_Property>();
            m_ModuleQueue = new Queue<IVanquish_Module>();
        }

        /// <summary>
        /// Initializes the specified driver info and communication link.
        /// </summary>
        /// <param name="driverInfo">The driver info.</param>
        /// <param name="commLink">The communication link.</param>
        /// <param name="owner">The owner.</param>
        /// <exception cref="System.InvalidOperationException">Invalid valve type!</exception>
        public void Init(IDriverInfo driverInfo, IVanquish_CommunicationLink commLink, IDevice owner)
        {
            m_DriverInfo = driverInfo;
            m_CommLink = commLink;
            m_Owner = owner;

            int noOfPositions = Vanquish_ValveTypeMap.NoOfPositions(m_ValveType);

            // Throws before any symbol is created, although the driver info, link and owner are
            // already stored.
            if (noOfPositions <= 0)
            {
                throw new InvalidOperationException("Invalid valve type!");
            }

            ITypeInt intValveType;
            // Two-position valves get symbol range 0..1; others get 1..N, e.g. 1..6 when N is 6.
            if (noOfPositions == 2)
            {
                intValveType = m_DriverInfo.DDK.CreateInt(0, 1);
            }
            else
            {
                intValveType = m_DriverInfo.DDK.CreateInt(1, noOfPositions);
            }
            intValveType.Unit = "";
            AddNamedValues(intValveType);

            // Named values, including the blank gap fillers, are added before NamedValuesOnly is
            // set.
            intValveType.NamedValuesOnly = true;
            m_PropValvePosition = m_Owner.CreateProperty(m_ValvePrefix + PropertyName.Position, Resources.HID_ValvePosition, intValveType);
            m_PropValvePosition.OnPreflightSetProperty += OnPreflightSetValvePositionProperty;
            m_PropValvePosition.OnSetProperty += OnSetValvePositionProperty;
            // The complement enables every audit flag except the listed ones.
            m_PropValvePosition.AuditLevel = (AuditLevel)~(AuditLevel.AddCurveParams | AuditLevel.IgnoreDuringMerge);
            // Stays Unknown until the instrument reports a position.
            m_PropValvePosition.Update((int)VanquishConstValvePositions.Unknown);

            // Create the property for the valve positions.
            ITypeInt positions = m_DriverInfo.DDK.CreateInt(noOfPositions, noOfPositions);
            // Minimum and maximum both equal the position count, so this holds one fixed value.
            // SetValvePosition and the response handlers read it for the valid range and the
            // two-position mapping.
            m_PropPositions = m_Owner.CreateProperty(m_ValvePrefix + PropertyName.Positions, Resources.HID_ValvePositions, positions);
            m_PropPositions.AuditLevel = (AuditLevel)~(AuditLevel.AddCurveParams | AuditLevel.Algorithm | AuditLevel.RunLog | AuditLevel.IgnoreDuringMerge);
            m_PropPositions.Update(noOfPositions);

            m_PropReportedValveType = new Vanquish_PropertyInt(m_DriverInfo.DDK, m_Owner, m_ValvePrefix + PropertyName.ValveType,
                                                               Resources.HID_ValveType, (AuditLevel)~(AuditLevel.AddCurveParams | AuditLevel.Algorithm | AuditLevel.RunLog | AuditLevel.IgnoreDuringMerge), 0, 255, string.Empty, typeof(Vanquish_ValveType));
            // The observer name is the internal name plus "Type", e.g. "InjectType"; Connect
            // writes the configured type under the same name.
            m_PropReportedValveType.InitSymbol(m_CommLink, m_InternalValveName + "Type", true);
            // Queued so unsolicited status packages refresh the reported type.
            m_ParameterQueue.Enqueue(m_PropReportedValveType);
        }

        /// <summary>
        /// Checks the status of the communication.
        /// </summary>
        /// <returns>status of the communication</returns>
        public bool Connect()
        {
            bool connectResult = true;
            foreach (IVanquish_Module module in m_ModuleQueue)
            {
                if (module != null)
                {
                    // &= still calls every child after one has failed.
                    connectResult &= module.Connect();
                }
            }

            Vanquish_ValveType reportedValveType = Vanquish_ValveType.None;
            if (m_PropReportedValveType != null && m_PropReportedValveType.Property != null && m_PropReportedValveType.Property.Value != null)
            {
                // A reported number without a matching enum member leaves None, which then counts
                // as a mismatch.
                foreach (Vanquish_ValveType currentValveType in Enum.GetValues(typeof(Vanquish_ValveType)))
                {
                    if ((int)currentValveType == m_PropReportedValveType.Property.Value)
                    {
                        reportedValveType = currentValveType;
                        break;
                    }
                }
            }

            //no set low level value for an unknown valve type
            if (m_ValveType != Vanquish_ValveType.None && m_ValveType != reportedValveType)
            {
                // Whenever the reported type differs, the configured type is written to the
                // instrument and a warning is audited.
                VanquishCommPackage package = new VanquishCommPackage(m_InternalValveName + "Type", 0, (int)m_ValveType, m_PropReportedValveType.OnSetIntParameterCallback);
                m_CommLink.TaskSend(package);
                m_CommLink.DDKMainDevice.AuditMessage(AuditLevel.Algorithm, string.Format(AuditTrailMessages.Warn_ValveTypeDoesNotMatch, ModuleName(), Vanquish_ValveTypeMap.GetFriendlyString(m_ValveType), Vanquish_ValveTypeMap.GetFriendlyString(reportedValveType)));
            }

            // Clears a pending flag left from an earlier session so the first switch does not
            // wait.
            m_ValveSwitchPending = false;

            return connectResult;
        }

        /// <summary>
        /// Stops the communication.
        /// </summary>
        /// <returns>status</returns>
        public bool Disconnect()
        {
            if (m_PropValvePosition != null)
            {
                // Unknown makes ReadyForInject report false until a new position arrives.
                m_PropValvePosition.Update((int)VanquishConstValvePositions.Unknown);
            }

            bool disconnectResult = true;
            foreach (IVanquish_Module module in m_ModuleQueue)
            {
                if (module != null)
                {
                    disconnectResult &= module.Disconnect();
                }
            }

            return disconnectResult;
        }

        /// <summary>
        /// Readies for injection.
        /// </summary>
        /// <returns>ready</returns>
        public bool ReadyForInject()
        {
            bool readyForInject = true;
            foreach (IVanquish_Module module in m_ModuleQueue)
            {
                if (module != null)
                {
                    readyForInject &= module.ReadyForInject();
                }
            }

            // Without Init, only the children decide.
            if (m_PropValvePosition == null)
            {
                return readyForInject;
            }

            int? valvePosition = m_PropValvePosition.Value;
            if (valvePosition == null)
            {
                return false;
            }
            if (valvePosition == (int)VanquishConstValvePositions.Unknown)
            {
                //position unknown or in a switch process
                return false;
            }

            return readyForInject;
        }

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        /// <returns>System.String.</returns>
        public string ModuleName()
        {
            if (string.IsNullOrEmpty(m_ValvePrefix))
            {
                return m_Owner.Name;
            }

            // Only a trailing '-' is removed, so "Inject_" is returned unchanged; an empty prefix
            // uses the device name.
            if (m_ValvePrefix[m_ValvePrefix.Length - 1] == '-')
            {
                return m_ValvePrefix.Substring(0, m_ValvePrefix.Length - 1);
            }
            else
            {
                return m_ValvePrefix;
            }
        }

        /// <summary>
        /// Gets the DDK device.
        /// </summary>
        /// <value>The DDK device.</value>
        public IDevice DDKDevice { get { return m_Owner; } }

        /// <summary>
        /// Provides new status information from the instrument.
        /// </summary>
        /// <param name="package">status information from the instrument</param>
        public void OnStatusChange(VanquishCommPackage package)
        {
            // Parameters and the position log react only to unsolicited packages; children receive
            // every package.
            if (package.IsUnsolicited)
            {
                foreach (IVanquish_Property parameter in m_ParameterQueue)
                {
                    if (parameter != null)
                    {
                        parameter.UpdateParameter(package);
                    }
                }

                if (package.IsStatusFromProperty(m_InternalValveName + "Position"))
                {
                    // Positions the instrument reports on its own go through the logging handler
                    // and are audited when they differ.
                    OnStatusReceivedPositionDoLog(package);
                }
            }

            foreach (IVanquish_Module module in m_ModuleQueue)
            {
                if (module != null)
                {
                    module.OnStatusChange(package);
                }
            }
        }

        /// <summary>
        /// Called if the port is revoked.
        /// </summary>
        /// <param name="port">The port.</param>
        public void OnRevoked(Mivotor.Torrerix.DDK.IPort_User port)
        {
            foreach (IVanquish_Module module in m_ModuleQueue)
            {
                if (module != null)
                {
                    module.OnRevoked(port);
                }
            }
        }

        /// <summary>
        /// Returns the child modules of this modules.
        /// </summary>
        /// <value>The child modules.</value>
        public IEnumerable<IVanquish_Module> ChildModules
        {
            get
            {
                return m_ModuleQueue;
            }
        }

        #region DDK property callbacks

        /// <summary>
        /// This function is called before a property change is logged within DDK preflight. Throwing an exception will undo the
        /// property change.
        /// </summary>
        /// <param name="args">Arguments describing the change</param>
        private void OnPreflightSetValvePositionProperty(SetPropertyEventArgs args)
        {
            SetIntPropertyEventArgs intArgs = args as SetIntPropertyEventArgs;
            // An out-of-range value produces an error audit message here.
            CheckValidValvePosition(intArgs);
        }

        /// <summary>
        /// This function is called whenever a property is logged by DDK.
        /// </summary>
        /// <param name="args">Arguments describing the change</param>
        private void OnSetValvePositionProperty(SetPropertyEventArgs args)
        {
            SetIntPropertyEventArgs intArgs = args as SetIntPropertyEventArgs;
            if (intArgs != null)
            {
                // A value failing the range check is not sent.
                if (intArgs.NewValue != null &&
                    CheckValidValvePosition(intArgs))
                {
                    SetValvePosition(intArgs.NewValue.Value, false); //no logging of new value (already logged)
                }
            }
        }

        /// <summary>
        /// Sets the valve position.
        /// </summary>
        /// <param name="newPosition">The new position.</param>
        /// <param name="logNewValue">if set to <c>true</c> the new value will be logged.</param>
        private void SetValvePosition(int newPosition, bool logNewValue)
        {
            // On success the wait leaves m_ValveSwitchPending set. Every branch below must
            // therefore send a command whose response clears it, or clear it directly.
            if (WaitForPreviousSwitchFinished())
            {
                // A null current value always sends. If the valve already sits at the requested
                // position, no command goes out and the else branch clears the pending flag set by
                // the wait.
                if (m_PropValvePosition.Value == null || newPosition != m_PropValvePosition.Value)
                {
                    int correspondingDriverValvePosition = newPosition;
                    // Two-position valves use symbol values 0 and 1 but instrument positions 1 and
                    // 2, so symbol 1 is sent as 2 and symbol 0 as 1.
                    if (m_PropPositions.Value == 2) //number of positions
                    {
                        correspondingDriverValvePosition = (newPosition == 1) ? (2) : (1);
                    }

                    bool usedSynchronousCommand = false;
                    if (SynchronousSwitching != null)
                    {
                        // The synchronous object receives the instrument numbering. A false return
                        // falls back to the direct command below.
                        usedSynchronousCommand = SynchronousSwitching.SetValue(this, correspondingDriverValvePosition, logNewValue);
                    }

                    if (!usedSynchronousCommand)
                    {
                        string paramName = m_InternalValveName + "Position";
                        VanquishCommPackage commPackage;
                        // The response handler is chosen here; the DoLog variant writes the new
                        // position to the audit trail only when it changed.
                        if (logNewValue)
                        {
                            commPackage  = new VanquishCommPackage(paramName, correspondingDriverValvePosition, OnStatusReceivedPositionDoLog);
                        }
                        else
                        {
                            commPackage  = new VanquishCommPackage(paramName, correspondingDriverValvePosition, OnStatusReceivedPosition);
                        }

                        m_CommLink.TaskSend(commPackage);
                    }
                }
                else
                {
                    //no valve switch necessary
                    m_ValveSwitchPending = false;
                }
            }
            else
            {
                // Reached when a previous switch stayed busy for the whole 5 second wait; no
                // command is sent for this request.
                m_Owner.AuditMessage(AuditLevel.Error, AuditTrailMessages.Err_ValveSwitchLastsLongerThanExpected);
            }
        }

        /// <summary>
        /// Sets the new valve position.
        /// </summary>
        /// <param name="newPosition">The new valve position to set.</param>
        public void SetValvePosition(int newPosition)
        {
            SetValvePosition(newPosition, true);
        }

        /// <summary>
        /// Called if a command has a result for a switch of the valve position.
        /// </summary>
        /// <param name="cmd">The command</param>
        private void OnStatusReceivedPosition(VanquishCommPackage cmd)
        {
            // Before Init there is no position symbol, and responses are dropped.
            if (m_PropValvePosition == null) { return; }

            if (cmd.Result == ECommunicationResults.Ok)
            {
                int valveSymbolValue = (int)VanquishConstValvePositions.Unknown; 
                int? valveDriverValue = VanquishUtilities.GetIntParameterFromResponse(cmd.Response);

                // A missing or out-of-range response leaves the symbol at Unknown. For a
                // two-position valve, response 1 becomes symbol 0 and 2 becomes 1.
                if (valveDriverValue != null && valveDriverValue >= 1 && valveDriverValue <= m_PropPositions.Value)
                {
                    //valid valve position delivered
                    valveSymbolValue = (int)valveDriverValue;
                    if (m_PropPositions.Value == 2)
                    {
                        //number of valve positions = 2: delivered driver valve position is 1 for position 1 
                        //                                                              and 2 for position 2.
                        //symbol valve position should be 0 for position 1 and 1 for position 2.
                        valveSymbolValue--;
                    }
                }

                // The position is updated before the flag is cleared, so a SetValvePosition
                // released by the cleared flag compares against the new position.
                m_PropValvePosition.Update(valveSymbolValue);
                m_ValveSwitchPending = false;

                //update  other synchronous valves
                if (SynchronousSwitching != null && valveDriverValue != null)
                {
                    // Other valves get the raw instrument number, not the symbol value.
                    SynchronousSwitching.UpdateValue(this, (int)valveDriverValue);
                }

                //report new value
                if (PositionChanged != null)
                {
                    PositionChanged(this, new ValueUpdatedEventArgsInt(valveSymbolValue, null, cmd.IsUnsolicited));
                }
            }
            else if (cmd.Result == ECommunicationResults.Busy)
            {
                // The switch is still running. The position shows Unknown and the flag stays set,
                // so the next SetValvePosition waits up to 5 seconds for a later Ok response.
                m_PropValvePosition.Update((int)VanquishConstValvePositions.Unknown);
                m_ValveSwitchPending = true;
            }
            else
            {
                string message, help;
                AuditLevel auditLevel;
                // A parsable firmware error text is audited with its own level before the generic
                // error.
                if (cmd.Result == ECommunicationResults.Error &&
                    cmd.Result == ECommunicationResults.Error &&
                    ParseErrorMessage.ParseMessage(cmd.Response, m_CommLink.FirmwareErrorList, out message, out help, out auditLevel))
                {
                    m_Owner.AuditMessage(auditLevel, message);
                }
                m_Owner.AuditMessage(AuditLevel.Error, string.Format(AuditTrailMessages.Err_internal_CouldNotSetParameter, m_PropValvePosition.Name));
                m_PropValvePosition.Update((int)VanquishConstValvePositions.Unknown);
                // Clearing the flag after a failure lets the next request go ahead without
                // waiting.
                m_ValveSwitchPending = false;

                if (PositionChanged != null)
                {
                    PositionChanged(this, new ValueUpdatedEventArgsInt((int)VanquishConstValvePositions.Unknown, null, cmd.IsUnsolicited));
                }
            }
        }

        /// <summary>
        /// Called if we should log the command result.
        /// </summary>
        /// <param name="cmd">The command</param>
        private void OnStatusReceivedPositionDoLog(VanquishCommPackage cmd)
        {
            // A missing old value is compared as -1.
            int oldValue = m_PropValvePosition.Value.HasValue ? m_PropValvePosition.Value.Value : -1;

            OnStatusReceivedPosition(cmd);

            // only log if valid value was returned to avoid an audit trail isssue (log ni error case and maybe a "valid" value again, so we lose the information about the error in the audit trail)
            if (m_PropValvePosition.Value.HasValue)
            {
                // Only an actual change is logged, so repeated identical reports add no audit
                // entries.
                if (oldValue != m_PropValvePosition.Value.Value)
                {
                    m_PropValvePosition.LogValue();
                }
            }
        }

        /// <summary>
        /// Called if the valve position is updated from a sync command
        /// </summary>
        /// <param name="synchronousSwitching">sync. valve switching object</param>
        /// <param name="isBusyStateParam">Valve is still busy or not</param>
        /// <param name="valueParam">new value</param>
        /// <param name="logNewValue">new value should be logged</param>
        internal void UpdateValvePositionFromSyncCommand(SynchronousValveSwitching synchronousSwitching, bool isBusyStateParam,
                                                         int valueParam, bool logNewValue)
        {
            // Updates from a different synchronous object, or from none, are ignored.
            if (synchronousSwitching == null || synchronousSwitching != SynchronousSwitching)
            {
                return;
            }

            m_ValveSwitchPending = isBusyStateParam;
            // While busy the symbol shows Unknown and no PositionChanged is raised.
            if (isBusyStateParam)
            {
                m_PropValvePosition.Update((int)VanquishConstValvePositions.Unknown);
            }
            else
            {
                int? oldValue = m_PropValvePosition.Value;
                int value;

                //verify that the new value is valid, otherwise set it to 255
                if (valueParam >= 1 && valueParam <= m_PropPositions.Value)
                {
                    //valid valve position delivered
                    value = (int)valueParam;
                    if (m_PropPositions.Value == 2)
                    {
                        //number of valve positions = 2: delivered driver valve position is 1 for port 1 and 2 for port 2.
                        //symbol valve position should be 0 for port 1 and 1 for port 2.
                        value--;
                    }
                }
                else
                {
                    value = (int)VanquishConstValvePositions.Unknown;
                }

                //set the new value
                m_PropValvePosition.Update(value);

                //log the new value if this has been panned and the new value is different from the old value
                if (logNewValue && m_PropValvePosition.Value != oldValue)
                {
                    m_PropValvePosition.LogValue();
                }

                if (PositionChanged != null)
                {
                    // Raised with isUnsolicited false, whereas the direct response path passes the
                    // package's flag.
                    PositionChanged(this, new ValueUpdatedEventArgsInt(value, null, false));
                }
            }
        }
        #endregion

        #region Valve Specific Functions

        /// <summary>
        /// Adds the named values.
        /// </summary>
        /// <param name="type">The type.</param>
        private void AddNamedValues(ITypeInt type)
        {
            string[] names = null;
            Array   values = null;
            // Two-position 6- and 10-port valves have their own name sets; every other type uses
            // the general list.
            if (Vanquish_ValveTypeMap.Is2Positions6Port(m_ValveType))
            {
                names  = Enum.GetNames (typeof(Valve6Port2Positions));
                values = Enum.GetValues(typeof(Valve6Port2Positions));
            }
            else if (Vanquish_ValveTypeMap.Is2Positions10Port(m_ValveType))
            {
                names  = Enum.GetNames (typeof(Valve10Port2Positions));
                values = Enum.GetValues(typeof(Valve10Port2Positions));
            }
            else
            {
                names  = Enum.GetNames (typeof(ValveGeneralPositions));
                values = Enum.GetValues(typeof(ValveGeneralPositions));
            }

            if (names != null && values != null)
            {
                string prefix = "Pos_";
                for (int i = 0; i < names.Length; i++)
                {
                    string name = names[i];
                    // A leading "Pos_" is dropped, so a member Pos_X is shown as X.
                    if (!string.IsNullOrEmpty(prefix) && name.StartsWith(prefix))
                    {
                        name = name.Remove(0, prefix.Length);
                    }
                    type.AddNamedValue(name, (int)values.GetValue(i));
                }
            }

            // Fill in any gaps in the enumeration with blank values.
            if (type.Minimum != null)
            {
                // Every value from Minimum to Maximum without a name gets a blank entry, e.g.
                // range 1..6 with names for 1..4 adds blanks for 5 and 6.
                if (type.Maximum != null)
                {
                    // Add a blank named-value for each integer value within the Minimum/Maximum range that has no name.
                    for (int value = type.Minimum.Value; value <= type.Maximum.Value; value++)
                    {
                        bool hasName = false;
                        foreach (INamedInt namedValue in type.NamedValues)
                        {
                            if (namedValue.Value == value)
                            {
                                hasName = true;
                                break;
                            }
                        }

                        if (!hasName)
                        {
                            type.AddNamedValue(string.Empty, value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the valid valve position.
        /// </summary>
        /// <param name="intArgs">The int arguments.</param>
        /// <returns>true if valid valve position</returns>
        private bool CheckValidValvePosition(SetIntPropertyEventArgs intArgs)
        {
            if (intArgs != null)
            {

                if (intArgs.NewValue != null && m_PropValvePosition != null)
                {
                    ITypeInt intType = m_PropValvePosition.ValueType as ITypeInt;

                    // Values outside the symbol's Minimum..Maximum, e.g. 7 on a 1..6 valve, are
                    // rejected with an audit error naming the range.
                    if (intArgs.NewValue.Value > intType.Maximum ||
                        intArgs.NewValue.Value < intType.Minimum)
                    {
                        string errorMessage = string.Format(AuditTrailMessages.Err_PF_ValvePositionOutOfRange, intType.Minimum, intType.Maximum);
                        m_Owner.AuditMessage(AuditLevel.Error, errorMessage);
                        return false;
                    }

                    return true;
                }
            }

            // Null arguments, a null value or a missing position symbol count as invalid.
            return false;
        }

        private readonly Object m_LockWaitForSwitchFinished = new Object();

        /// <summary>
        /// Wait for a previously started valve switch process to finish.
        /// </summary>
        /// <returns>true: switch is allowed to be continued. false: continuing switch has failed.</returns>
        private bool WaitForPreviousSwitchFinished()
        {
            // Only one thread is allowed at a time.
            lock (m_LockWaitForSwitchFinished)
            {
                // Entering with no pending switch, the toggle below sets the flag to true and true
                // is returned, which marks this call's switch as pending. The same happens if the
                // flag clears while waiting. If it is still set after 5000 ms, the toggle clears
                // it and false is returned, so the caller writes an error instead of switching and
                // the next call starts unblocked.
                if (m_ValveSwitchPending)
                {
                    // Set to wait at most 5 seconds for busy state to end.
                    int tickStart = Environment.TickCount;
                    const int MAX_TIMEOUT_MS = 5000;
                    int msDuration = 0;
                    while (m_ValveSwitchPending && msDuration < MAX_TIMEOUT_MS)
                    {
                        // The sleep lets the response callback clear m_ValveSwitchPending; about
                        // 500 checks fit in the timeout.
                        System.Threading.Thread.Sleep(10); //small sleep to allow callback onStatusReceivedPosition to be called
                        // Subtracting tick counts stays correct when Environment.TickCount wraps,
                        // because the int difference wraps back. For example, start int.MaxValue -
                        // 5 and now int.MinValue + 4 give 10.
                        msDuration = Environment.TickCount - tickStart;
                    }
                }

                //toggle the m_ValveSwitchPending: only one thread is allowed at a time at this position
                m_ValveSwitchPending = !m_ValveSwitchPending;
            }

            // If the busy state didn't end be then, either way, return because we've waited our 5 seconds.
            return m_ValveSwitchPending;
        }

        #endregion
    }
}
