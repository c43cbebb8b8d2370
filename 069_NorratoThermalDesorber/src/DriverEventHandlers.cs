/*
 * Bridges the thermal desorber driver and the DDK device. SystemPropertyHandler publishes the
 * Ready, inject volume, inject position and module-name properties, forwards inject commands,
 * turns driver report items into audit messages and mirrors state-machine readiness.
 * StatusPropertyHandler polls instrument status and keeps one status property for each digest
 * value. Both handlers write into the PropertyCollection passed to their constructors, so name
 * lookups see entries added by either one. SystemPropertyHandler.Init must run before
 * OnStateChanged or TransferredToRun, since those use the properties it creates. Status polling
 * starts on each Connected event, but StatusReceived ignores status blocks until
 * StatusPropertyHandler.Init has built the digest.
 */
using System;
using System.Globalization;
using System.Linq;
using Mivotor.Torrerix.Symbols;
using CmHelpers;
using CmHelpers.CommunicationUtils;
using GcUtils;
using Defines = GcUtils.Defines;
using Norrato.ThermalDesorber.Properties;
using Norrato.ThermalDesorber.State;
using Norrato.ThermalDesorber.Symbols;
using Norrato.TOFDS.Instrument;

namespace Norrato.ThermalDesorber
{
    /// <summary>
    /// Signature for callbacks that record an audit entry at the given level with the given text.
    /// </summary>
    internal delegate void AuditMessageDelegate(AuditLevel auditLevel, string msg);
}

namespace Norrato.ThermalDesorber.Handlers
{
    /// <summary>
    /// Payload of StatusPropertyHandler.DriverStatusChanged. OldDriverStatus is null on the first
    /// reported change, because the last status starts unset.
    /// </summary>
    internal class DriverStatusEventArgs : EventArgs
    {
        public string NewDriverStatus { get; set; }
        public string OldDriverStatus { get; set; }
    }

    /// <summary>
    /// Owns the device-level Ready property and the DDK inject handler, and relays inject commands,
    /// report items and state changes between the driver and the DDK device.
    /// </summary>
    internal class SystemPropertyHandler
    {
        internal IDevice DDKDevice { get; private set; }
        internal LanroVio Driver { get; private set; }
        internal PropertyCollection Properties { get; private set; }
        public IInjectHandler InjectHandler { get; private set; }
        /// <summary>
        /// Created in Init; OnStateChanged reads and writes it under m_Sync.
        /// </summary>
        private IIntProperty m_ReadyProperty;

        /// <summary>
        /// Raised from OnInjectCommand when the DDK inject command fires; with no subscribers the
        /// command goes nowhere.
        /// </summary>
        public event CommandEventHandler InjectCommand;

        /// <summary>
        /// Serialises OnStateChanged so that the compare-then-update of the Ready value and the
        /// inject notification from two events do not interleave.
        /// </summary>
        private readonly object m_Sync = new object();

        public SystemPropertyHandler(LanroVio driver, IDevice ddkDevice, PropertyCollection properties)
        {
            DDKDevice = ddkDevice;
            Driver = driver;
            Properties = properties;
        }

        /// <summary>
        /// Creates and registers the DDK properties and hooks their handlers. Call it once after
        /// construction, before state changes or run transfers are routed here.
        /// </summary>
        public void Init()
        {
            //Create Ready Int as Chromeleon Standard Property
            ITypeInt readyPropertyType = Driver.DDK.CreateInt(-1, 1);
            // Ready is an int limited to the range -1..1, with a name for each of the three
            // values.
            readyPropertyType.AddNamedValue("Unknown", -1);
            readyPropertyType.AddNamedValue("NotReady", 0);
            readyPropertyType.AddNamedValue("Ready", 1);
            m_ReadyProperty = DDKDevice.CreateStandardProperty(StandardPropertyID.Ready, readyPropertyType);

            //Set initial value
            m_ReadyProperty.Update(0);
            //Add to base collection
            Properties.AddOrUpdate(new PropertyEntry(m_ReadyProperty));

            //Build MaxVolume on the basis of configured Traps' MaxVolume
            double volume = 10;
            // The volume limit is the largest SampleVolume maximum times 1000, with a floor of 10.
            // For example, maxima of 0.02 and 0.05 give 20 and then 50, so the limit is 50. With
            // no matching entries it stays 10.
            foreach (var entry in Properties.MethodPropertyEntries.Where(e => e.ChromeleonName == "SampleVolume"))
            {
                if (entry.Max*1000 > volume)
                    volume = entry.Max*1000;
            }

            //Create DDK InjectHandler
            ITypeDouble injectVolumeType = Driver.DDK.CreateDouble(0, volume, 1);
            injectVolumeType.Unit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MicroLiter); //not really used
            ITypeInt positionMaximum = Driver.DDK.CreateInt(1, 155); //also, not really used
            InjectHandler = DDKDevice.CreateInjectHandler(injectVolumeType, positionMaximum); //also, not really used
            InjectHandler.VolumeProperty.Update(1); //So that it is always defined to something
            InjectHandler.VolumeProperty.Writeable = true; //Set up that it can be replaced by a "Volume" Custom Variable in the Method Editor
            InjectHandler.PositionProperty.Update(0); //Doesn't really mean anything
            InjectHandler.PositionProperty.Writeable = true;
            InjectHandler.PositionProperty.ImmediateNotReady = true; //Used to reset the Ready property to NotReady as soon as the event occurs
            InjectHandler.InjectCommand.OnCommand += OnInjectCommand;
            InjectHandler.VolumeProperty.OnSetProperty += OnVolumePropertySetProperty;
            InjectHandler.PositionProperty.OnSetProperty += OnPositionPropertySetProperty;

            Properties.AddOrUpdate(new PropertyEntry(InjectHandler.VolumeProperty));
            Properties.AddOrUpdate(new PropertyEntry(InjectHandler.PositionProperty));

            //Set up listener for Driver AddReportItemEvents
            Driver.AddReportItem += OnDriverAddReportItem;

            //Initialize a string to reflect the installed TD Module
            ITypeString tdModulePropType = Driver.DDK.CreateString(Driver.MainTDModule.Length);
            // The module-name string type is sized to the current MainTDModule length, so it fits
            // exactly that text.
            IStringProperty tdModuleProp = DDKDevice.CreateStandardProperty(StandardPropertyID.ModuleName, tdModulePropType);
            tdModuleProp.Update(Driver.MainTDModule);
        }

        /// <summary>
        /// Passes the DDK inject command through to this class's InjectCommand subscribers.
        /// </summary>
        private void OnInjectCommand(CommandEventArgs args)
        {
            if (InjectCommand != null)
                InjectCommand(args);
        }

        /// <summary>
        /// Stores a requested position unchanged when the arguments carry an int; requests with any
        /// other argument type are ignored.
        /// </summary>
        private void OnPositionPropertySetProperty(SetPropertyEventArgs args)
        {
            SetIntPropertyEventArgs iNew = args as SetIntPropertyEventArgs;
            if (iNew != null)
                InjectHandler.PositionProperty.Update(iNew.NewValue);
        }

        /// <summary>
        /// Stores a requested volume unchanged when the arguments carry a double; requests with any
        /// other argument type are ignored.
        /// </summary>
        private void OnVolumePropertySetProperty(SetPropertyEventArgs args)
        {
            SetDoublePropertyEventArgs dNew = args as SetDoublePropertyEventArgs;
            if (dNew != null)
                InjectHandler.VolumeProperty.Update(dNew.NewValue);
        }
        
        /// <summary>
        /// Routes driver report items. The stop-sequence marker paired with the immediate value
        /// asks the state machine to abort; every other item becomes an audit message whose level
        /// depends on the item name.
        /// </summary>
        private void OnDriverAddReportItem(object sender, TOFDS.AddReportItemEventArgs e)
        {
            if (e.Item == @"$$STOP_SEQ$$" && e.Value == @"$$IMMEDIATE$$")
                Driver.MainDevice.StateMachine.InstrumentRequestsAbort();
            else if (e.Item == "Message") //Configured in FullConfig/ReportItems (Cfg_Text)
                Driver.MainDevice.AuditMessage(AuditLevel.Audit, e.Value);
            else if (e.Item.EndsWith("deviation", StringComparison.OrdinalIgnoreCase)) //Configured in MainLabel
                Driver.MainDevice.AuditMessage(AuditLevel.Information,
                    String.Format(Resources.AddReportItemDefault, e.Item, e.Value));
            else
                Driver.MainDevice.AuditMessage(AuditLevel.InformationDetail, String.Format(Resources.AddReportItemDefault, e.Item, e.Value));
        }

        /// <summary>
        /// Mirrors a StateMachine sender onto the DDK: Ready becomes 1 or 0, and every call made
        /// while Injected is true sends an inject response. Senders of other types are ignored.
        /// </summary>
        internal void OnStateChanged(object sender, EventArgs e)
        {
            StateMachine state = sender as StateMachine;
            if (state != null)
            {
                lock (m_Sync)
                {
                    int ready = state.Ready ? 1 : 0;
                    // Updates and logs only when the value is unset or differs, so repeated state
                    // events with unchanged readiness add no log entries.
                    if (!m_ReadyProperty.Value.HasValue || m_ReadyProperty.Value.Value != ready)
                    {
                        m_ReadyProperty.Update(ready);
                        m_ReadyProperty.LogValue();
                    }

                    if (state.Injected)
                        InjectHandler.NotifyInjectResponse();
                }
            }
        }

        /// <summary>
        /// Copies position and volume from the run's NorratoTDCustomData onto the inject handler
        /// properties. Values left null keep their current settings.
        /// </summary>
        public void TransferredToRun(PreflightEventArgs args)
        {
            // For a sample whose ID matches the last method sent, the sequence handler's last sent
            // run context replaces the one in the event args before the custom data is read.
            IRunContext rc = args.RunContext;
            //if during a sequence, check if this is what we were sending
            if (rc.IsSample && Driver.MainDevice.SequenceHandler.LastMethodSent == Driver.MainDevice.SequenceHandler.RunningSampleID)
                rc = Driver.MainDevice.SequenceHandler.LastRunContextSent; //correct to use what we just sent

            // A null context, or custom data of another type, leaves both properties unchanged.
            if (rc != null && rc.CustomData is NorratoTDCustomData)
            {
                var customData = (NorratoTDCustomData)rc.CustomData;
                if (customData.Position.HasValue)
                    InjectHandler.PositionProperty.Update(customData.Position);
                if (customData.Volume.HasValue)
                    InjectHandler.VolumeProperty.Update(customData.Volume);
            }
        }
    }

    /// <summary>
    /// Keeps one DDK status property for each value in the instrument status digest, refreshes them
    /// from a timed poll, and reports changes of the DriverStatus value.
    /// </summary>
    internal class StatusPropertyHandler : IDisposable
    {
        /// <summary>
        /// Interval of the timed status request.
        /// </summary>
        private const int StatusUpdateIntervalMilliSec = 1000;
        internal IDevice DDKDevice { get; private set; }
        internal LanroVio Driver { get; private set; }
        internal PropertyCollection Properties { get; private set; }

        /// <summary>
        /// Guards m_StatusDigest and the status properties across Init, the poll callback and
        /// Dispose.
        /// </summary>
        private readonly object m_StatusDigestSync = new object();
        /// <summary>
        /// Last non-empty DriverStatus seen; StatusReceived compares against it to detect changes.
        /// </summary>
        private string m_LastDriverStatus;
        private BonanzaTDInstrument.TDStatusDigest m_StatusDigest;

        public event EventHandler<DriverStatusEventArgs> DriverStatusChanged;
        private bool m_Disposed;

        public StatusPropertyHandler(LanroVio driver, IDevice ddkDevice, PropertyCollection properties)
        {
            DDKDevice = ddkDevice;
            Driver = driver;
            Properties = properties;
            // Every Connected event after construction schedules polling, even before Init;
            // StatusReceived skips the blocks until the digest exists.
            Driver.Connected += OnDriverConnected;
        }

        private void OnDriverConnected(object sender, EventArgs e)
        {
            // RequestStatus produces the status block and StatusReceived consumes it, on a 1000 ms
            // interval.
            TimedRequest request = new TimedRequest(RequestStatus, StatusReceived, null,
                new TimeSpan(0, 0, 0, 0, StatusUpdateIntervalMilliSec), true);
            // Each Connected event adds another request to the dispatcher's storage.
            Driver.RequestDispatcher.AddPackageToStorage(request);
        }

        /// <summary>
        /// Builds the digest from a direct status poll and adds an entry for each digest key not
        /// already in Properties. It then creates a typed DDK property for every status entry and
        /// seeds it with the current value.
        /// </summary>
        public void Init()
        {
            lock (m_StatusDigestSync)
            {
                //Build the Digester from the PollInstrumentStatus return
                m_StatusDigest = new BonanzaTDInstrument.TDStatusDigest(Driver.Config.BonanzaInstrumentConfig,
                    Driver.PollInstrumentStatus());

                //Build out the StatusPropertyEntries from the Digest keys
                foreach (string statusName in m_StatusDigest.StatusValues.Keys)
                {
                    // A key that already has an entry keeps that entry instead of getting a
                    // generated one.
                    if (Properties.GetByBonanzaName(null, statusName) == null)
                    {
                        var entry = new StatusPropertyEntry(statusName, m_StatusDigest,
                            Driver.Config.SelectedPressureUnit);
                        Properties.AddOrUpdate(entry);
                    }
                }

                //Go through StatusPropertyEntries and their Values from the digest,
                //  to create/update the Chromeleon StatusProperties
                foreach (StatusPropertyEntry entry in Properties.StatusPropertyEntries.ToList())
                {
                    // Iterates a ToList snapshot because AddOrUpdate inside the loop can change
                    // the collection. Entries of type Enum match no case and get no property here.
                    switch (entry.Type)
                    {
                        case PropertyType.String:
                            var strProperty = PropertyHelpers.CreateStringProperty(Driver.DDK, DDKDevice,
                                                                     entry.ChromeleonName,
                                                                     entry.HelpText, AuditLevel.Report, 100, false);
                            entry.Property = strProperty;
                            Properties.AddOrUpdate(entry);
                            // String statuses are stored exactly as the digest returns them.
                            strProperty.Update(m_StatusDigest.StatusValues[entry.BonanzaName]);
                            break;
                        case PropertyType.Double:
                            var dblProperty = PropertyHelpers.CreateDoubleProperty(Driver.DDK, DDKDevice,
                                                                     entry.ChromeleonName,
                                                                     entry.HelpText, AuditLevel.Report,
                                                                     entry.Min, entry.Max, entry.Digits,
                                                                     entry.UnitName, false);
                            entry.Property = dblProperty;
                            Properties.AddOrUpdate(entry);
                            double dblResult;
                            // Numbers are parsed with the invariant culture, so "12.5" reads as
                            // 12.5 on any machine, and the entry then converts the result. Text
                            // that does not parse sets the value to null.
                            if (
                                Double.TryParse(m_StatusDigest.StatusValues[entry.BonanzaName],
                                                NumberStyles.Any, CultureInfo.InvariantCulture, out dblResult))
                                dblProperty.Update(entry.ConvertToChromeleon(dblResult));
                            else
                                dblProperty.Update(null);
                            break;
                        case PropertyType.Bool:
                            var intProperty = PropertyHelpers.CreateIntProperty(Driver.DDK, DDKDevice,
                                                                  entry.ChromeleonName,
                                                                  entry.HelpText, AuditLevel.Report,
                                                                  typeof (Defines.OnOff), false);
                            entry.Property = intProperty;
                            Properties.AddOrUpdate(entry);
                            int intResult;
                            // Numeric text such as "1" is used as parsed, "On" gives 1 and "Off"
                            // gives 0. Anything else, including "on" because the match is
                            // case-sensitive, gives null.
                            if (
                                Int32.TryParse(m_StatusDigest.StatusValues[entry.BonanzaName],
                                               NumberStyles.Any, CultureInfo.InvariantCulture, out intResult))
                                intProperty.Update(intResult);
                            else
                            {
                                switch (m_StatusDigest.StatusValues[entry.BonanzaName])
                                {
                                    case "On":
                                        intProperty.Update(1);
                                        break;
                                    case "Off":
                                        intProperty.Update(0);
                                        break;
                                    default:
                                        intProperty.Update(null);
                                        break;
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the poll for the timed request. Any exception leaves Result null, which
        /// StatusReceived treats as no data.
        /// </summary>
        private void RequestStatus(IRequest request)
        {
            if (request != null)
            {
                try
                {
                    request.Result = Driver.PollInstrumentStatus();
                }
                catch (Exception)
                {
                    request.Result = null;
                    //Do nothing, callback handler takes care of null
                }
            }
        }

        /// <summary>
        /// Applies a polled block to the digest and refreshes each status property that has an
        /// entry. It raises DriverStatusChanged when the DriverStatus text differs from the last
        /// one seen.
        /// </summary>
        private void StatusReceived(IRequest response)
        {
            lock (m_StatusDigestSync)
            {
                // A null response, a result that is not a byte array, or a digest not yet built
                // skips the whole update.
                byte[] statusBlock = response == null ? null : response.Result as byte[];

                if (m_StatusDigest != null && statusBlock != null)
                {
                    m_StatusDigest.UpdateStatusBlock(statusBlock);

                    string newDriverStatus = null;
                    //Iterate over the Digest's statuses
                    foreach (string bonanzaName in m_StatusDigest.StatusValues.Keys)
                    {
                        //Get the Entry from Bonanza name
                        var entry = Properties.GetByBonanzaName(null, bonanzaName);
                        // Digest keys with no entry in Properties are skipped.
                        if (entry != null)
                        {
                            //Update the corresponding Chromeleon Property with appropriate value type
                            switch (entry.Type)
                            {
                                case PropertyType.String:
                                    var strProperty = entry.Property as IStringProperty;
                                    if (strProperty != null)
                                    {
                                        strProperty.Update(m_StatusDigest.StatusValues[bonanzaName]);
                                        if (bonanzaName == "DriverStatus")
                                            newDriverStatus = strProperty.Value; //use Chromeleon's "parsing"
                                    }
                                    break;
                                case PropertyType.Double:
                                    var dblProperty = entry.Property as IDoubleProperty;
                                    if (dblProperty != null)
                                    {
                                        double dblResult;
                                        if (
                                            Double.TryParse(m_StatusDigest.StatusValues[bonanzaName],
                                                            NumberStyles.Any, CultureInfo.InvariantCulture, out dblResult))
                                            dblProperty.Update(entry.ConvertToChromeleon(dblResult));
                                        else
                                            dblProperty.Update(null);
                                    }
                                    break;
                                case PropertyType.Bool:
                                    var intProperty = entry.Property as IIntProperty;
                                    if (intProperty != null)
                                    {
                                        int intResult;
                                        // Uses the same numeric, On and Off mapping as Init, so
                                        // both paths produce the same value for the same text.
                                        if (
                                            Int32.TryParse(m_StatusDigest.StatusValues[bonanzaName],
                                                           NumberStyles.Any, CultureInfo.InvariantCulture, out intResult))
                                            intProperty.Update(intResult);
                                        else
                                        {
                                            switch (m_StatusDigest.StatusValues[entry.BonanzaName])
                                            {
                                                case "On":
                                                    intProperty.Update(1);
                                                    break;
                                                case "Off":
                                                    intProperty.Update(0);
                                                    break;
                                                default:
                                                    intProperty.Update(null);
                                                    break;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    // Null or empty statuses are ignored and do not reset m_LastDriverStatus. So a
                    // change from "Running" to empty and back to "Running" raises no event.
                    if (!string.IsNullOrEmpty(newDriverStatus) && m_LastDriverStatus != newDriverStatus)
                    {
                        Driver.MainDevice.AuditMessage(AuditLevel.Report, String.Format(Resources.DriverStatus, newDriverStatus));
                        Driver.DumpWithTime(Resources.DriverStatus, newDriverStatus);

                        var eventArgs = new DriverStatusEventArgs
                                            {
                                                NewDriverStatus = newDriverStatus,
                                                OldDriverStatus = m_LastDriverStatus
                                            };
                        // The last status is updated before the event is raised, and subscribers
                        // run while m_StatusDigestSync is still held.
                        m_LastDriverStatus = newDriverStatus;
                        if (DriverStatusChanged != null)
                            DriverStatusChanged(this, eventArgs);
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the digest under the lock, so it is not disposed in the middle of an update;
        /// later calls return at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_Disposed)
                return;

            if (disposing)
            {
                lock (m_StatusDigestSync)
                {
                    if (m_StatusDigest != null)
                        m_StatusDigest.Dispose();
                }
            }
            m_Disposed = true;
        }
    }
}
