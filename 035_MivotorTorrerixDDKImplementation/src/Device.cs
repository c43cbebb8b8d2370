/*
 * Models a driver's device, or a struct nested in one, as a tree of properties, commands and
 * sub-structs. A driver builds this tree before submission, and Submit then writes it into an XML
 * device description. Every creation method appends the new symbol both to its own list and to
 * m_Symbols. Submit walks m_Symbols in that order and gives each property a running offset into
 * one property block shared with nested structs. The main device (index 0, not a struct) also
 * creates framework properties and commands at construction and stores several of them on the DDK
 * object. At run time the Handle* methods raise the driver's events and report handler exceptions
 * instead of letting them escape, while the audit and tray/tube methods send FIFO entries through
 * the DDK.
 */
namespace Mivotor.Torrerix.DDK.Implementation
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using System.Xml;
    using Mivotor.Torrerix.Symbols;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.DDK.Implementation.Properties;
    using SharedFifoAPI;

    /// <summary>
    /// The basic class for systems, modules and structs.
    /// </summary>
    public class Device : Symbol, IDevice, IStruct
    {
        /// <summary>
        /// Starting value of m_ImmediateNotReadyHysteresis. Submit writes it as the
        /// ImmediateNotReadyHysteresis attribute unless the property setter changed it before
        /// submission.
        /// </summary>
        private const int Default_ImmediateNotReadyHysteresis = 5000;
        /// <summary>
        /// Starting value of m_TerminationTimeout. It reaches the reply FIFO only when the
        /// TerminationTimeout setter changes it or SendTerminationTimeOut is called.
        /// </summary>
        private const int Default_TerminationTimeout = 10;

        /// <summary>
        /// Audit level given to framework-internal properties such as queue levels, latencies,
        /// trace level and log level. The cast is unchecked because the value is negative.
        /// </summary>
        private const AuditLevel InternalPropertyAuditLevel = unchecked((AuditLevel)(-64));
        /// <summary>
        /// Audit level given to read-only informational properties such as DriverID, DriverVersion
        /// and ModuleManufacturer, and to the string standard property that CreateStandardProperty
        /// makes non-writeable.
        /// </summary>
        private const AuditLevel ReadOnlyPropertyAuditLevel = unchecked((AuditLevel)(-48));
        /// <summary>
        /// Level that AbortSample passes with its message, together with RuntimeStringTableID.
        /// </summary>
        private const AuditLevel AbortSampleAuditLevel = (AuditLevel)2;
        /// <summary>
        /// Passed unchanged to the DDK with every AbortSample message.
        /// </summary>
        private const uint RuntimeStringTableID = 0xC1300012u;
        /// <summary>
        /// Standard ID that the string overload of CreateStandardProperty makes non-writeable and
        /// gives ReadOnlyPropertyAuditLevel. The int and double overloads do not treat it
        /// specially.
        /// </summary>
        private const StandardPropertyID ReadOnlyStandardPropertyID = (StandardPropertyID)1;
        /// <summary>
        /// The only standard ID that CheckCreateStandardProperty rejects. Drivers cannot create it
        /// through any CreateStandardProperty overload.
        /// </summary>
        private const StandardPropertyID FrameworkStandardPropertyID = (StandardPropertyID)2;
        /// <summary>
        /// Its ToString() gives the name of the Skip/Inject parameter that CreateInjectHandler adds
        /// to the Inject command.
        /// </summary>
        private const StandardPropertyID InjectParameterID = (StandardPropertyID)46;

        /// <summary>
        /// Properties of this device only, in creation order. Each property's constructor index is
        /// the list's Count at the moment it is created.
        /// </summary>
        private ArrayList m_Properties = new ArrayList();
        /// <summary>
        /// Commands of this device in creation order. FindCommand(int) counts only the ones that
        /// are not excluded.
        /// </summary>
        private ArrayList m_Commands = new ArrayList();
        /// <summary>
        /// Direct child structs. FindProperty(int) and InitialUpdate recurse through them.
        /// </summary>
        private ArrayList m_Structs = new ArrayList();
        /// <summary>
        /// Every property, command and struct in creation order. Submit walks this list, so its
        /// order sets the XML order and the property offsets.
        /// </summary>
        private ArrayList m_Symbols = new ArrayList();
        /// <summary>
        /// Set only by the private constructor that CreateStruct uses. It decides Type, DevType and
        /// whether audit or abort calls are allowed.
        /// </summary>
        private bool m_IsStruct;
        /// <summary>
        /// Running property-block size during Submit. For a struct, the parent sets it to its own
        /// running total before submitting the struct, so the struct continues the parent's
        /// numbering.
        /// </summary>
        private int m_devPropSize;
        /// <summary>
        /// At most one writer per device, shared by CreateSpectrumWriter and
        /// CreateSpectrumWriterExt. When it is non-null, Submit writes the spectrum attributes.
        /// </summary>
        private ISpectrumWriter m_spectrumWriter;
        private IProperty m_DefaultSetProperty;
        private IProperty m_DefaultGetProperty;
        /// <summary>
        /// Set by CreateInjectHandler. When non-null, Submit lets it write its own XML.
        /// </summary>
        private InjectHandler m_InjectHandler;
        /// <summary>
        /// Set by CreateFlowHandler. equateProperty_OnSetProperty reads its
        /// NoAutoUpdateForEquateProperties flag.
        /// </summary>
        private FlowHandler m_FlowHandler;
        /// <summary>
        /// Set by CreateMsRawDataSupportHandler. UseMSRawFilePath does nothing while it is null.
        /// </summary>
        private MsRawDataSupportHandler m_MsRawDataSupportHandler;
        private int m_ImmediateNotReadyHysteresis = Default_ImmediateNotReadyHysteresis;
        private int m_TerminationTimeout = Default_TerminationTimeout;
        private bool m_DelayTermination = false;
        /// <summary>
        /// Set only by the internal constructor. It stays null for structs and for devices built by
        /// the private constructor, and the InstrumentMap getter then throws.
        /// </summary>
        private long? m_instrumentMap = null;
        /// <summary>
        /// Set by either RegisterLicenseFeature method. Submit writes it as the Lic_3DAcq
        /// attribute.
        /// </summary>
        private bool m_b3DLicense = false;
        /// <summary>
        /// Set by either RegisterLicenseFeature method. Submit writes it as the Lic_ICS2000Grad
        /// attribute.
        /// </summary>
        private bool m_bICS2000GradLicense = false;
        /// <summary>
        /// Sub-feature value from RegisterLicenseFeatureEx. Submit writes it in hexadecimal as
        /// Lic_BrimerelMS, and it stays 0 if never registered.
        /// </summary>
        private long m_lBrimerelMSLicense = 0;
        /// <summary>
        /// Null until RegisterLicenseFeatureEx records a class change on device index 0. Submit
        /// adds the InstrumentClassUpdate attribute only when it is non-null.
        /// </summary>
        private long? m_instrumentClassUpdate = null;


        /// <summary>
        /// Same as the three-argument overload with a null resource ID.
        /// </summary>
        public void AuditMessage(AuditLevel auditLevel, string messageText)
        {
            AuditMessage(auditLevel, messageText, null);
        }

        /// <summary>
        /// Devices excluded from the symbol table have no valid index, so they use the DDK overload
        /// that takes no device index. Every other device passes its own Index.
        /// </summary>
        public void AuditMessage(AuditLevel auditLevel, string messageText, string resourceId)
        {
            // Structs cannot send audit messages; only their owning device can.
            if (IsStruct)
                throw new NotSupportedException(Resources.StructAuditMessageError);

            if (ExcludeFromSymbolTable)
            { // special case of not submitted subsystems
                MyDDKImpl.AuditMessage(auditLevel, messageText, resourceId);
                return;
            }
            MyDDKImpl.AuditMessage(Index, auditLevel, messageText, resourceId);
        }

        /// <summary>
        /// Sends an abort request as an audit message at AbortSampleAuditLevel. Excluded devices
        /// send it with index -1 instead of their own index.
        /// </summary>
        public void AbortSample(string messageText)
        {
            if (IsStruct)
                throw new NotSupportedException(Resources.StructAbortSampleError);

            int index = Index;
            if (ExcludeFromSymbolTable)
                index = -1;

            MyDDKImpl.AuditMessage(index, RuntimeStringTableID, AbortSampleAuditLevel, messageText, null);
        }

        /// <summary>
        /// Adds a nested struct that shares this device's Index and has this device as its owner.
        /// The name is checked only against existing structs, not against properties or commands.
        /// Creating a second "Flow" struct, for example, throws ArgumentException.
        /// </summary>
        public IStruct CreateStruct(string name, string helpText)
        {
            ThrowErrorIfSubmitted();

            if (FindStruct(name) != null)
                throw new System.ArgumentException(Resources.SymbolNameAlreadyExists, "name");

            // The isStruct flag makes the private constructor skip CreateStandardProps, even
            // though a struct of the main device gets index 0.
            Device newStruct = new Device(Index, name, helpText, this, MyDDKImpl, true);
            // Adding to both lists places the struct in Submit's order and also in the recursive
            // property searches.
            m_Structs.Add(newStruct);
            m_Symbols.Add(newStruct);

            return newStruct;
        }

        public void SetOwner(IDevice owner)
        {
            // An owner that is not a Symbol is passed on as null.
            Symbol ownerSymbol = owner as Symbol;
            InternalSetOwner(ownerSymbol);
        }

        /// <summary>
        /// Called by Submit only for a device without an owner. It adds a DriverID property only
        /// when the driver class carries a DriverIDAttribute with a non-empty ID.
        /// </summary>
        internal void CreateDriverIDProperty()
        {
            string driverID = ParseDriverIDAttribute(MyDDKImpl.MyDriver.GetType());
            if (driverID != string.Empty)
            {
                // The string type is sized to the ID itself. An 8-character ID, for example, gives
                // a type of length 8.
                ITypeString type = MyDDKImpl.CreateString(driverID.Length);
                IStringProperty prop = CreateStandardProperty(StandardPropertyID.DriverID, type);
                prop.AuditLevel = ReadOnlyPropertyAuditLevel;
                prop.Update(driverID);
            }
        }

        /// <summary>
        /// Rejects names that match a standard property name or an existing property or command of
        /// this device, then appends the new property.
        /// </summary>
        public IIntProperty CreateProperty(string name, string helpText, ITypeInt symType)
        {
            ThrowErrorIfSubmitted();
            CheckPropertyName(name);

            return InternalCreateProperty(name, helpText, symType);
        }

        /// <summary>
        /// Builds a 0..1 int type whose value 0 is named text0 and value 1 is named text1. The
        /// MsRawData properties, for example, use "No" and "Yes".
        /// </summary>
        public IIntProperty CreateBooleanProperty(string name, string helpText, string text0, string text1)
        {
            ThrowErrorIfSubmitted();
            CheckPropertyName(name);

            ITypeInt symType = MyDDKImpl.CreateInt(0, 1);

            symType.AddNamedValue(text0, 0);
            symType.AddNamedValue(text1, 1);

            return InternalCreateProperty(name, helpText, symType);
        }

        public IDoubleProperty CreateProperty(string name, string helpText, ITypeDouble symType)
        {
            ThrowErrorIfSubmitted();
            CheckPropertyName(name);

            return InternalCreateProperty(name, helpText, symType);
        }

        public IStringProperty CreateProperty(string name, string helpText, ITypeString symType)
        {
            ThrowErrorIfSubmitted();
            CheckPropertyName(name);

            return InternalCreateProperty(name, helpText, symType);
        }

        /// <summary>
        /// Rejects names equal to any standard command name before the duplicate check that
        /// InternalCreateCommand also runs.
        /// </summary>
        public ICommand CreateCommand(string name, string helpText)
        {
            ThrowErrorIfSubmitted();

            // Walks the enum values 0..NumCmds-1 and compares each value's ToString() with name.
            // The comparison is exact and case-sensitive.
            for (int i = 0; i < (int)StandardCommandID.NumCmds; ++i)
            {
                if (((StandardCommandID)i).ToString() == name)
                {
                    StringBuilder msg = new StringBuilder("\"");
                    msg.Append(name);
                    msg.Append("\" ");
                    msg.Append(Resources.Reserved_For_Standard_Command_Error);
                    // Trace.Fail reports to the trace listeners before the exception is thrown, so
                    // the message appears in both places.
                    Trace.Fail(msg.ToString());
                    throw new ArgumentException(msg.ToString(), "name");
                }
            }
            return InternalCreateCommand(name, helpText);
        }

        /// <summary>
        /// Skips the reserved-name check, which lets CreateStandardCommand and CreateStandardProps
        /// create commands with standard or framework names. Duplicates are still rejected.
        /// </summary>
        internal ICommand InternalCreateCommand(string name, string helpText)
        {
            ThrowErrorIfSubmitted();
            CheckDuplicateName(name);

            // The command's index is its position in m_Commands, counting excluded commands too.
            Command command = new Command(m_Commands.Count, name, helpText, this);
            m_Commands.Add(command);
            m_Symbols.Add(command);

            return command;
        }

        /// <summary>
        /// Rejects a name that equals the ToString() of any standard property enum value from 0 to
        /// NumProps-1. Names such as "_CommandQueueLevel" pass because no enum name matches them.
        /// </summary>
        internal void CheckPropertyName(string name)
        {
            // Test if name is equal to any standard property name
            for (int i = 0; i < (int)StandardPropertyID.NumProps; ++i)
            {
                if (((StandardPropertyID)i).ToString() == name)
                {
                    StringBuilder msg = new StringBuilder("\"");
                    msg.Append(name);
                    msg.Append("\" ");
                    msg.Append(Resources.Reserved_For_Standard_Property_Error);
                    Trace.Fail(msg.ToString());
                    throw new ArgumentException(msg.ToString(), "name");
                }
            }
        }

        /// <summary>
        /// Only FrameworkStandardPropertyID is refused. Every other standard ID passes on to the
        /// duplicate-name check.
        /// </summary>
        internal void CheckCreateStandardProperty(StandardPropertyID id)
        {
            if (id == FrameworkStandardPropertyID)
            {
                StringBuilder msg = new StringBuilder("\"");
                msg.Append(id.ToString());
                msg.Append("\" ");
                msg.Append(Resources.Handled_By_Framework_Error);
                Trace.Fail(msg.ToString());
                throw new ArgumentException(msg.ToString(), "id");
            }
        }

        /// <summary>
        /// Does no reserved-name check, so standard properties and framework properties such as
        /// "Connected" can be created here. The property's offset is assigned later, in Submit.
        /// </summary>
        internal IntProperty InternalCreateProperty(string name, string helpText, ITypeInt symType)
        {
            CheckDuplicateName(name);

            IntProperty prop = new IntProperty(m_Properties.Count, name, helpText, this, symType);
            m_Properties.Add(prop);
            m_Symbols.Add(prop);

            return prop;
        }

        internal DoubleProperty InternalCreateProperty(string name, string helpText, ITypeDouble symType)
        {
            CheckDuplicateName(name);

            DoubleProperty prop = new DoubleProperty(m_Properties.Count, name, helpText, this, symType);
            m_Properties.Add(prop);
            m_Symbols.Add(prop);

            return prop;
        }

        internal StringProperty InternalCreateProperty(string name, string helpText, ITypeString symType)
        {
            CheckDuplicateName(name);

            StringProperty prop = new StringProperty(m_Properties.Count, name, helpText, this, symType);
            m_Properties.Add(prop);
            m_Symbols.Add(prop);

            return prop;
        }

        #region IDevice methods

        /// <summary>
        /// Creates a standard int property. Its name comes from StandardPropertyNames.Of(id), and
        /// its help text is empty.
        /// </summary>
        public IIntProperty CreateStandardProperty(StandardPropertyID id, ITypeInt symType)
        {
            ThrowErrorIfSubmitted();
            CheckCreateStandardProperty(id);

            // TrayInfo is stored under a different name from its enum name. Every other standard
            // ID uses its first enum name as the property name.
            return InternalCreateProperty(
                (id == StandardPropertyID.TrayInfo ? "_TrayDescription" : StandardPropertyNames.Of(id)),
                "",
                symType);
        }

        /// <summary>
        /// Double variant of the standard-property creation. It applies the same name mapping and
        /// empty help text.
        /// </summary>
        public IDoubleProperty CreateStandardProperty(StandardPropertyID id, ITypeDouble symType)
        {
            ThrowErrorIfSubmitted();
            CheckCreateStandardProperty(id);

            return InternalCreateProperty(
                (id == StandardPropertyID.TrayInfo ? "_TrayDescription" : StandardPropertyNames.Of(id)),
                "",
                symType);
        }

        /// <summary>
        /// String variant. It additionally makes the ReadOnlyStandardPropertyID property
        /// non-writeable and read-only audited.
        /// </summary>
        public IStringProperty CreateStandardProperty(StandardPropertyID id, ITypeString symType)
        {
            ThrowErrorIfSubmitted();
            CheckCreateStandardProperty(id);

            IStringProperty prop = InternalCreateProperty(
                (id == StandardPropertyID.TrayInfo ? "_TrayDescription" : StandardPropertyNames.Of(id)),
                "",
                symType);

            // This applies only to the string overload, so the read-only rule does not follow an
            // int or double property with that ID.
            if (id == ReadOnlyStandardPropertyID)
            {
                prop.Writeable = false;
                prop.AuditLevel = ReadOnlyPropertyAuditLevel;
            }

            return prop;
        }

        /// <summary>
        /// Names the command id.ToString(). Because the duplicate check still runs, each standard
        /// command can be created only once per device. A second CreateInjectHandler call, for
        /// example, fails on "Inject".
        /// </summary>
        public ICommand CreateStandardCommand(StandardCommandID id)
        {
            ThrowErrorIfSubmitted();

            return InternalCreateCommand(id.ToString(), "");
        }

        #endregion IDevice methods

        /// <summary>
        /// Structs cannot carry additional information; only devices can.
        /// </summary>
        public override bool UpdateAdditionalInformation(string information)
        {
            if (IsStruct)
                throw new NotSupportedException("UpdateAdditionalInformation() is not supported on Struct symbols.");

            return base.UpdateAdditionalInformation(information);
        }

        /// <summary>
        /// Looks up a property by its offset, which is meaningful only after Submit has assigned
        /// offsets. It searches this device's own properties first, then each non-excluded struct
        /// recursively, skipping excluded properties, and returns the first match or null.
        /// </summary>
        internal IProperty FindProperty(int propOffset)
        {
            foreach (Property prop in m_Properties)
            {
                if (!prop.ExcludeFromSymbolTable && prop.Offset == propOffset)
                {
                    return prop;
                }
            }

            foreach (Device subStruct in m_Structs)
            {
                if (!subStruct.ExcludeFromSymbolTable)
                {
                    IProperty prop = subStruct.FindProperty(propOffset);
                    if (prop != null)
                        return prop;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches only this device's own properties, not its structs. Two structs can therefore
        /// each hold a property with the same name, as the eluent structs do with ActFlow.
        /// </summary>
        internal IProperty FindProperty(string name)
        {
            foreach (Property prop in m_Properties)
            {
                if (prop.Name == name)
                    return prop;
            }
            return null;
        }

        /// <summary>
        /// The index counts only non-excluded commands. With commands [A, B excluded, C], for
        /// example, index 0 returns A, index 1 returns C and index 2 returns null.
        /// </summary>
        internal ICommand FindCommand(int index)
        {
            int curIndex = -1;
            foreach (Command cmd in m_Commands)
            {
                if (!cmd.ExcludeFromSymbolTable)
                {
                    ++curIndex;
                    if (curIndex == index)
                        return cmd;
                }
            }
            return null;
        }

        /// <summary>
        /// Exact-name lookup over all commands, including excluded ones. CheckDuplicateName uses
        /// it.
        /// </summary>
        internal ICommand FindCommand(string name)
        {
            foreach (Command cmd in m_Commands)
            {
                if (cmd.Name == name)
                    return cmd;
            }
            return null;
        }


        /// <summary>
        /// Records features that need no sub-value. The features that do need one are refused here,
        /// and unlisted features are ignored.
        /// </summary>
        public void RegisterLicenseFeature(LicenseFeature feature)
        {
            ThrowErrorIfSubmitted();

            switch (feature)
            {
                case LicenseFeature.Acquire3D:
                    m_b3DLicense = true;
                    break;
                case LicenseFeature.ICS2000Grad:
                    m_bICS2000GradLicense = true;
                    break;
                // This feature carries a sub-value, so only RegisterLicenseFeatureEx accepts it.
                case LicenseFeature.Brimerel_TSQ_Quantum:
                    throw new NotSupportedException(Resources.Register_License_Not_Supported);
                case LicenseFeature.InstrumentClassUpdate:
                    throw new NotSupportedException("LicenseFeature.InstrumentClassUpdate can only be used with IDevice.RegisterLicenseFeatureEx.");
                default:
                    break;
            }
        }

        /// <summary>
        /// Same as RegisterLicenseFeature but with a sub-value. The Brimerel value is stored as
        /// given, and the instrument class change is accepted only on device index 0 within ±1..±3.
        /// </summary>
        public void RegisterLicenseFeatureEx(LicenseFeature feature, long subFeature)
        {
            ThrowErrorIfSubmitted();
            switch (feature)
            {
                case LicenseFeature.Acquire3D:
                    m_b3DLicense = true;
                    break;
                case LicenseFeature.ICS2000Grad:
                    m_bICS2000GradLicense = true;
                    break;
                case LicenseFeature.Brimerel_TSQ_Quantum:
                    m_lBrimerelMSLicense = subFeature;
                    break;
                case LicenseFeature.InstrumentClassUpdate:
                    if (Index == 0)  // only on the Main device
                    {
                        // subFeature:
                        // 0: no changes
                        // +1: Analytical->Micro
                        // -1: Micro->Analytical
                        // +2: Analytical->NextGen
                        // -2: NextGen->Analytical
                        // +3: Micro->NextGen
                        // -3: NextGen->Micro

                        if (subFeature<-3 || subFeature>3 || subFeature==0)
                            throw new ArgumentOutOfRangeException("Instrument Class License: Absolute value must be between 1 and 3.");

                        // Stores the signed change. Registering -2, for example, makes Submit
                        // write InstrumentClassUpdate="-2".
                        m_instrumentClassUpdate = 0 + subFeature;
                    }
                    else
                        throw new IndexOutOfRangeException("Only use the main device to update instrument class license information.");

                    break;       
                default:
                    break;
            }
        }

        /// <summary>
        /// The "OnLatch" runtime broadcast occurs when a latch times
        /// Out. "OnLatch" will be called every internal sample time (10Hz)
        /// Until the "OnSync" event is received by the driver.
        ///
        /// This event should only be sent to 'IO' (systems that send external
        /// signals) devices that must synchronize the sending of their signals
        /// to the OnSync broadcast.
        /// </summary>
        public event RuntimeEventHandler OnLatch;

        /// <summary>
        /// The "OnSync" runtime broadcast occurs when the timing and synchronization
        /// system is ready to signal devices that have previously indicated they are in
        /// the latch state. This event is only sent after an "OnLatch" event and
        /// should only be sent to io devices that need to synchronize their outputs.
        /// </summary>
        public event RuntimeEventHandler OnSync;

        /// <summary>
        /// This action occurs for each runtime broadcast sent by the supervisor.
        /// </summary>
        public event BroadcastEventHandler OnBroadcast;

        /// <summary>
        /// This action occurs for each preflight broadcast sent by the supervisor.
        /// </summary>
        public event BroadcastEventHandler OnPreflightBroadcast;

        /// <summary>
        /// This action occurs if the device supports a preflight run. The user
        /// selected to start a preflight. If the user cancels the preflight before it
        /// completes the OnPreflightEnd action will not occur. OnPreflightBegin will
        /// occur before any other preflight action occurs. Any preflight broadcast will
        /// also occur before this action.
        /// </summary>
        public event PreflightEventHandler OnPreflightBegin;

        /// <summary>
        /// This action occurs if the device supports a preflight BlobAdded. The user
        /// used the BlobAdded command. OnPreflightBlobAdded will
        /// occur after an preflight OnPreflightBegin, some send commands and including
        /// commands that occur between the setting of properties.
        /// </summary>
        public event PreflightEventHandler OnPreflightBlobAdded;

        /// <summary>
        /// This action occurs if the device supports a preflight run. The user
        /// selected to start a preflight and the preflight did not end early with a
        /// cancel event. OnPreflightEnd will occur after an preflight OnPreflightBegin,
        /// some send commands/properties and a least one preflight sync/latch. Any preflight
        /// broadcast will also occur before this action and should handle any left over
        /// device buffering when the preflight ends. Any points being held for double latching
        /// should be posted prior to return from this event.
        /// </summary>
        public event PreflightEventHandler OnPreflightEnd;

        /// <summary>
        /// This event is generated right after OnPreflightEnd in the same chromatogram.
        /// It informs the device that the preflight events were "transfered" to the
        /// real run. No user event will occur during this latch boundary. The device
        /// can use this information to prepare itself for the real run.
        /// </summary>
        public event PreflightEventHandler OnTransferPreflightToRun;

        /// <summary>
        /// This field controls the generation of the OnSync processing. Unless set by
        /// a driver using the SupportDoubleLatching method double latching if enabled
        /// will guarentee an additional 0.1 seconds after the specified sync time has
        /// occurred. Without double latching OnSync will occur aproximately 0.05 seconds
        /// after the specified sync time. This field is automatically updated when the
        /// default SupportDoubleLatching procedure gets called or the default
        /// OnTransferPreflightToRun event occurs.
        /// </summary>
        public bool DelayTermination
        {
            // Returns the cached flag that the setter and HandleBroadcast keep in step with the
            // value last written to the FIFO.
            get
            {
                return m_DelayTermination;
            }
            set
            {
                // A FIFO entry is written only on an actual change. Setting the same value twice
                // sends nothing the second time.
                if (m_DelayTermination != value)
                {
                    m_DelayTermination = value;
                    // The flag is sent as an integer, 1 for true and 0 for false, tagged with this
                    // device's Index.
                    SetInternalIntFE fe = new SetInternalIntFE(m_DelayTermination ? 1 : 0, InternalProperty.DelayTermination, Index);
                    MyDDKImpl.ReplyFifoWrite(fe);
                }
            }
        }

        /// <summary>
        /// Timeout sent to the reply FIFO whenever the value changes.
        /// </summary>
        public int TerminationTimeout
        {
            get
            {
                return m_TerminationTimeout;
            }
            set
            {
                // Assigning the current value sends nothing. Call SendTerminationTimeOut to resend
                // the value unconditionally.
                if (m_TerminationTimeout != value)
                {
                    m_TerminationTimeout = value;
                    SendTerminationTimeOut();
                }
            }
        }

        /// <summary>
        /// Writes the current timeout as an internal int entry tagged with this device's Index.
        /// </summary>
        internal void SendTerminationTimeOut()
        {
            SetInternalIntFE fe = new SetInternalIntFE(m_TerminationTimeout, InternalProperty.TerminationTimeout, Index);
            MyDDKImpl.ReplyFifoWrite(fe);
        }

        /// <summary>
        /// This action occurs if the device supports a preflight run. The user
        /// selected to start a preflight. Any preflight broadcast will also occur before
        /// this action. PreflightSync will also occur if the device has a pending sync
        /// time to report. Devices that have a sync time are those that can setup an important
        /// condition at a known time for example IO type systems can setup the analog outputs
        /// and external outputs on PreflightSync and then flip the outputs on PreflightLatch.
        /// Or a detector might read the current peripheral value on PreflightSync and then act
        /// on it at PreflightLatch time. A timing system could call PreflightSync to calculate
        /// for example an actual device hardware time that a matching regular hardware time
        /// will occur with and then finally perform the actions on PreflightLatch.
        /// </summary>
        public event PreflightEventHandler OnPreflightSync;

        /// <summary>
        /// This action occur if the device supports a preflight run. The user
        /// selected to start a preflight. Any preflight broadcast will also occur before
        /// this action. PreflightLatch will only occur if the device reported it had a
        /// pending sync. PreflightSync will occur before PreflightLatch.
        /// </summary>
        public event PreflightEventHandler OnPreflightLatch;

        /// <summary>
        /// This action occurs if the device supports timed events. This action can
        /// occur in modes for example for reprocessing the chromatogram or user changes
        /// to the timed event table.
        /// </summary>
        public event SetTimeTableEventHandler OnSetTimeTable;

        /// <summary>
        /// This action occurs similar to the OnSetTimeTable but is used during a
        /// preflight mode.
        /// </summary>
        public event SetTimeTableEventHandler OnPreflightSetTimeTable;

        /// <summary>
        /// This first event in a Batch Preflight.
        /// </summary>
        public event BatchPreflightEventHandler OnBatchPreflightBegin;

        /// <summary>
        /// This event occurs before each Sample group or autosampler command
        /// </summary>
        public event SamplePreflightEventHandler OnBatchPreflightSample;

        /// <summary>
        /// This event occurs for each Standalone program group
        /// </summary>
        public event BatchEntryPreflightEventHandler OnBatchPreflightStandAloneProgram; 
        
        /// <summary>
        /// This event occurs for Emergency programs
        /// </summary>
        public event BatchEntryPreflightEventHandler OnBatchPreflightEmergencyProgram;

        /// <summary>
        /// This event occurs for Power Failure Override programs
        /// </summary>
        public event BatchEntryPreflightEventHandler OnBatchPreflightPowerFailureProgram;


        /// <summary>
        /// This last event in a Batch Preflight.
        /// </summary>
        public event BatchPreflightEventHandler OnBatchPreflightEnd;

        /// <summary>
        /// This event occurs when a sequence (.spf or .seq file) starts executing.
        /// This event will never occur during a Batch Preflight.
        /// Note that the OnPreflightBegin event still occurs even though this event
        /// will occur before that event.
        /// </summary>
        public event SequencePreflightEventHandler OnSequenceStart;

        /// <summary>
        /// This event occurs when a sequence (.spf or .seq file) ends executing.
        /// This event will never occur during a Batch Preflight.
        /// Note that the OnPreflightEnd event still occurs even though this event
        /// will occur after that event.
        /// </summary>
        public event SequencePreflightEventHandler OnSequenceEnd;

        /// <summary>
        /// This event occurs when a sequences changes. See SequencePreflightEventArgs
        /// for more details.
        /// Note that the OnPreflightEnd event still occurs even though this event
        /// will occur after that event.
        /// </summary>
        public event SequenceChangeEventHandler OnSequenceChange;

        /// <summary>
        /// Obtains a new spectrum writer. Note this method has a few special cases and
        /// should not be called after IDevice.Submit is called.
        /// </summary>
        public ISpectrumWriter CreateSpectrumWriter()
        {
            // One writer per device across both creation methods. Calling either method a second
            // time throws InvalidOperationException.
            if (m_spectrumWriter != null)
                throw new InvalidOperationException(Resources.SpectrumWriterExists);

            string detectorClass = string.Empty;
            // The detector class comes from this device's own DetType property, if one exists.
            // Otherwise it stays empty.
            IProperty prop = FindProperty(StandardPropertyID.DetType.ToString());
            if (prop != null)
                detectorClass = (prop as IStringProperty).Value;

            // The writer receives the driver assembly's simple name, this device's name and the
            // detector class.
            m_spectrumWriter = new SpectrumWriter(this, MyDDKImpl.MyDriver.GetType().Assembly.GetName().Name, Name, detectorClass);

            return m_spectrumWriter;
        }

        /// <summary>
        /// Obtains a new spectrum writer. Note this method has a few special cases and
        /// should not be called after IDevice.Submit is called.
        /// </summary>
        public ISpectrumWriterExt CreateSpectrumWriterExt()
        {
            // Shares m_spectrumWriter with CreateSpectrumWriter, so only one of the two methods
            // can succeed per device.
            if (m_spectrumWriter != null)
                throw new InvalidOperationException(Resources.SpectrumWriterExists);

            string detectorClass = string.Empty;
            IProperty prop = FindProperty(StandardPropertyID.DetType.ToString());
            if (prop != null)
                detectorClass = (prop as IStringProperty).Value;

            // Stored as the base writer interface. The return below casts it back to the extended
            // interface.
            m_spectrumWriter = new SpectrumWriterEx(this, MyDDKImpl.MyDriver.GetType().Assembly.GetName().Name, Name, detectorClass);

            return m_spectrumWriter as ISpectrumWriterExt;
        }

        /// <summary>
        /// Creates an inject handler.
        /// </summary>
        /// <param name="tInjectionVolume">Type of the inject volume to create.</param>
        /// <param name="tInjectionPosition">Type of the inject position to create.</param>
        public IInjectHandler CreateInjectHandler(ITypeDouble tInjectionVolume, ITypeInt tInjectionPosition)
        {
            // Creates the standard Inject command and the InjVol and InjPosNum properties, adds
            // matching parameters to the command, then wraps all of them in an InjectHandler. A
            // second call fails because those names already exist.
            ThrowErrorIfSubmitted();

            ICommand injCmd = CreateStandardCommand(StandardCommandID.Inject);

            IDoubleProperty injVolumeProp = CreateStandardProperty(StandardPropertyID.InjVol, tInjectionVolume);
            IIntProperty injPositionProp = CreateStandardProperty(StandardPropertyID.InjPosNum, tInjectionPosition);

            // named Position, as UpdateDataTypes and the drivers find it (InjPosNum names the same value, and Mono's
            // ToString of that value gives InjPosNum)
            injCmd.AddParameter(nameof(StandardPropertyID.Position), "", tInjectionPosition);
            injCmd.AddParameter(StandardPropertyID.InjVol.ToString(), "", tInjectionVolume);
            // Extra 0..1 parameter whose value 0 is named "Skip" and value 1 is named "Inject".
            ITypeInt inject = MyDDKImpl.CreateInt(0, 1);
            inject.AddNamedValue("Skip", 0);
            inject.AddNamedValue("Inject", 1);
            IParameter injectParam = injCmd.AddParameter(InjectParameterID.ToString(), "", inject);
            injectParam.ByName = true;

            // Kept so that Submit can let the handler write its XML onto this device's node.
            m_InjectHandler = new InjectHandler(injCmd, injPositionProp, injVolumeProp, this, MyDDKImpl);
            return m_InjectHandler;
        }

        /// <summary>
        /// Uses an equate string length of 64, the smallest length the full overload accepts.
        /// </summary>
        public IFlowHandler CreateFlowHandler(ITypeDouble tFlow, int numberOfComponents, int percentDigits)
        {
            return CreateFlowHandler(tFlow, numberOfComponents, percentDigits, 64);
        }

        /// <summary>
        /// Builds a "Flow" struct with nominal and actual flow, plus one struct per eluent
        /// component holding a percentage and an equate name. The pieces are passed to a
        /// FlowHandler.
        /// </summary>
        public IFlowHandler CreateFlowHandler(ITypeDouble tFlow, int numberOfComponents, int percentDigits, int equateStringLength)
        {
            ThrowErrorIfSubmitted();

            // Four is the limit because eluentIDs below has exactly four entries. A count of 0 or
            // less creates no eluent structs and leaves both arrays null.
            if (numberOfComponents > 4)
                throw new ArgumentException(Resources.FlowHandlerEluentComponentsExceeded, "numberOfComponents");

            // The equate length must lie in 64..1024 inclusive. 1024 is accepted, for example, and
            // 1025 throws.
            if ((equateStringLength < 64)  || (equateStringLength > 1024))
                throw new ArgumentException(Resources.FlowHandlerEquateStringLengthExceeded, "equateStringLength");

            // Shared 0..100 % type for all eluent percentages, with percentDigits decimals.
            ITypeDouble tPercentage = MyDDKImpl.CreateDouble(0.0, 100.0, percentDigits);
            tPercentage.Unit = "%";

            // CreateStruct throws if this device already has a "Flow" struct, so the handler can
            // be created only once.
            IStruct flowStruct = CreateStruct("Flow", Resources.FlowThruPump);
            IDoubleProperty nominalProp = flowStruct.CreateStandardProperty(StandardPropertyID.Flow, tFlow);
            nominalProp.Writeable = true;
            nominalProp.RampSyntax = true;
            nominalProp.HelpText = Resources.NominalValue;

            IDoubleProperty actualProp = flowStruct.CreateStandardProperty(StandardPropertyID.ActFlow, tFlow);
            actualProp.RampSyntax = true;
            actualProp.HelpText = Resources.ActualValue;

            // The nominal flow is the struct's default set target and the actual flow its default
            // get target. Submit marks them as such.
            flowStruct.DefaultSetProperty = nominalProp;
            flowStruct.DefaultGetProperty = actualProp;
            string[] eluentIDs = new string[] { "%A", "%B", "%C", "%D" };

            IDoubleProperty[] eluentProps = null;
            IStringProperty[] equateProps = null;
            if (numberOfComponents > 0)
            {
                eluentProps = new IDoubleProperty[numberOfComponents];
                equateProps = new IStringProperty[numberOfComponents];
                for (int i = 0; i < numberOfComponents; ++i)
                {
                    // Component i gets struct eluentIDs[i]. Three components, for example, create
                    // "%A", "%B" and "%C".
                    IStruct eluentStruct = CreateStruct(eluentIDs[i], Resources.PartialFlowInPercent);
                    eluentProps[i] = eluentStruct.CreateStandardProperty(StandardPropertyID.ActFlow, tPercentage);
                    eluentProps[i].HelpText = Resources.PartialFlowInPercent;

                    equateProps[i] = eluentStruct.CreateStandardProperty(StandardPropertyID.Equate, MyDDKImpl.CreateString(equateStringLength));
                    equateProps[i].HelpText = Resources.EquateIdentifier;
                    equateProps[i].Writeable = true;
                    // Without this handler an assignment to the equate property would not change
                    // its value. See equateProperty_OnSetProperty.
                    equateProps[i].OnSetProperty += new SetPropertyEventHandler(equateProperty_OnSetProperty);
                    // The equate name starts out equal to the struct's own ID, "%B" for example.
                    equateProps[i].Update(eluentIDs[i]);

                    eluentStruct.DefaultGetProperty = eluentProps[i];

                    // The first component's percentage is read-only and has no default set
                    // property. Every later component's percentage is writable, ramp-capable and
                    // its struct's default set target.
                    if (i == 0)
                    {
                        eluentProps[i].Writeable = false;
                    }
                    else
                    {
                        eluentProps[i].Writeable = true;
                        eluentProps[i].RampSyntax = true;
                        eluentStruct.DefaultSetProperty = eluentProps[i];
                    }
                }
            }

            m_FlowHandler = new FlowHandler(this, nominalProp, actualProp, eluentProps, equateProps);
            return m_FlowHandler;
        }

        /// <summary>
        /// Echoes a requested equate value back through Update so that it takes effect. The echo is
        /// skipped when the flow handler has NoAutoUpdateForEquateProperties set, leaving the
        /// driver to update the value itself.
        /// </summary>
        void equateProperty_OnSetProperty(SetPropertyEventArgs args)
        {
            if (m_FlowHandler.NoAutoUpdateForEquateProperties)
                return;

            SetStringPropertyEventArgs eventArgs = args as SetStringPropertyEventArgs;
            (args.Property as IStringProperty).Update(eventArgs.NewValue);
        }

        /// <summary>
        /// Value written as the ImmediateNotReadyHysteresis attribute at Submit. It can be changed
        /// only before submission.
        /// </summary>
        public int ImmediateNotReadyHysteresis
        {
            get
            {
                return m_ImmediateNotReadyHysteresis;
            }
            set
            {
                ThrowErrorIfSubmitted();
                m_ImmediateNotReadyHysteresis = value;
            }
        }

        /// <summary>
        /// Adds two internal boolean properties, both set to 1 ("Yes"), and creates the handler
        /// used by UseMSRawFilePath. A second call fails on the duplicate property names.
        /// </summary>
        public IMsRawDataSupportHandler CreateMsRawDataSupportHandler()
        {
            ThrowErrorIfSubmitted();

            var property = CreateBooleanProperty("MayGenerateFoundationRawDataFile", "See CM7-20928", "No", "Yes");
            property.AuditLevel = InternalPropertyAuditLevel;
            property.Update(1);

            property = CreateBooleanProperty("IsControllingAMassSpectrometer", "See CM7-20928", "No", "Yes");
            property.AuditLevel = InternalPropertyAuditLevel;
            property.Update(1);
            
            m_MsRawDataSupportHandler = new MsRawDataSupportHandler(MyDDKImpl, this);
            return m_MsRawDataSupportHandler;
        }

        /// <summary>
        /// Submit sets SetDefault on the property that is the same object as this value. A property
        /// belonging to another device or struct is therefore never flagged here.
        /// </summary>
        public IProperty DefaultSetProperty
        {
            get
            {
                return m_DefaultSetProperty;
            }
            set
            {
                ThrowErrorIfSubmitted();
                m_DefaultSetProperty = value;
            }
        }

        /// <summary>
        /// Submit sets GetDefault on the property that is the same object as this value. Changes
        /// are refused after submission.
        /// </summary>
        public IProperty DefaultGetProperty
        {
            get
            {
                return m_DefaultGetProperty;
            }
            set
            {
                ThrowErrorIfSubmitted();
                m_DefaultGetProperty = value;
            }
        }

        /// <summary>
        /// Structs report SymbolType.Struct, which is how Submit's switch tells them apart from
        /// properties and commands.
        /// </summary>
        public override SymbolType Type
        {
            get
            {
                if (IsStruct)
                    return SymbolType.Struct;
                return SymbolType.Device;
            }
        }

        /// <summary>
        /// Constructor used for devices that know their instrument map. Only index 0 gets the
        /// standard framework properties and commands.
        /// </summary>
        internal Device(int index, string name, string helpText,
                        Symbol owner, DDK myDDK, long instrumentMap)
            : base(index, name, helpText, owner, myDDK)
        {
            m_instrumentMap = instrumentMap;
            if (index == 0)
                CreateStandardProps();
        }

        /// <summary>
        /// Used by CreateStruct. A struct of the main device also has index 0, but the isStruct
        /// flag stops it from creating standard properties a second time.
        /// </summary>
        private Device(int index, string name, string helpText,
                       Symbol owner, DDK myDDK, bool isStruct)
            : base(index, name, helpText, owner, myDDK)
        {
            m_IsStruct = isStruct;
            if (!m_IsStruct && index == 0)
                CreateStandardProps();
        }

        /// <summary>
        /// The actual submission of this device to the supervisor.
        /// This method is internal to avoid breaking instantiations of subclassed devices.
        /// </summary>
        internal override int Submit(XmlDocument doc, XmlNode parentNode)
        {
            // An excluded device gets index -1, and all its symbols are marked excluded. It
            // returns the incoming running size unchanged, so its parent's offsets do not move.
            if (ExcludeFromSymbolTable)
            {
                SetIndex(-1);
                foreach (Symbol sym in m_Symbols)
                {
                    sym.ExcludeFromSymbolTable = true;
                }
                return m_devPropSize;
            }

            // Add device properties to the properties table.
            if (Owner == null)
                CreateDriverIDProperty();

            // Create Device sub tree item in the device file
            Submit(doc, parentNode, DevType);

            // Iterate through all the symbols (commands, props, and structs)
            // in the order they were added by the user.
            foreach (Symbol symbol in m_Symbols)
            {
                // Symbol types not listed here are skipped, and commands do not add to the
                // property size.
                switch (symbol.Type)
                {
                    case SymbolType.Command:
                        (symbol as Command).Submit(doc, m_xmlNode);
                        break;

                    case SymbolType.Property:
                    case SymbolType.Int64Property:
                    case SymbolType.DoubleProperty:
                        Property prop = symbol as Property;
                        if (prop.ExcludeFromSymbolTable)
                        {
                            // An excluded property gets offset -1. Its Submit result is still
                            // added to the running size below.
                            prop.SetOffset(-1);
                        }
                        else
                        {
                            // Offsets are the running total so far. Properties of sizes 4 and 8,
                            // for example, get offsets 0 and 4, and the total becomes 12.
                            prop.SetOffset(m_devPropSize);
                        }

                        // Identity comparison with the default set property chosen by the driver.
                        if (prop == DefaultSetProperty)
                            prop.SetDefault = true;

                        if (prop == DefaultGetProperty)
                            prop.GetDefault = true;

                        m_devPropSize += prop.Submit(doc, m_xmlNode);
                        break;

                    case SymbolType.Struct:
                        Device subStruct = symbol as Device;
                        // The struct continues from the parent's total. With the parent at 12 and
                        // a struct holding one 8-byte property, for example, the property gets
                        // offset 12 and the parent's total becomes 20.
                        subStruct.DevPropSize = m_devPropSize;
                        m_devPropSize = subStruct.Submit(doc, m_xmlNode);
                        break;
                }
            }

            // Create the Lic_3DAcq attribute in the XML DOM
            XmlAttribute mdlLicAttrib;
            // License attributes are written on every non-excluded device and struct, with "false"
            // when the feature was not registered.
            mdlLicAttrib = doc.CreateAttribute("Lic_3DAcq");
            mdlLicAttrib.InnerText = m_b3DLicense ? "true" : "false";
            m_xmlNode.Attributes.Append(mdlLicAttrib);

            mdlLicAttrib = doc.CreateAttribute("Lic_ICS2000Grad");
            mdlLicAttrib.InnerText = m_bICS2000GradLicense ? "true" : "false";
            m_xmlNode.Attributes.Append(mdlLicAttrib);

            mdlLicAttrib = doc.CreateAttribute("Lic_BrimerelMS");
            // The Brimerel MS sub-feature is written as uppercase hexadecimal with no prefix. For
            // example, 255 becomes "FF" and 0 becomes "0".
            mdlLicAttrib.InnerText = string.Format("{0:X}", m_lBrimerelMSLicense);
            m_xmlNode.Attributes.Append(mdlLicAttrib);

            if (m_instrumentClassUpdate != null)
            {
                mdlLicAttrib = doc.CreateAttribute("InstrumentClassUpdate");
                // Decimal with sign, so a stored -3 is written as "-3".
                mdlLicAttrib.InnerText = string.Format("{0:d}", m_instrumentClassUpdate.Value);
                m_xmlNode.Attributes.Append(mdlLicAttrib);
            }

            // Write the device property size attribute in the XML DOM
            XmlAttribute devPropSizeAttrib = doc.CreateAttribute("DevPropSize");
            // For a struct this is the running total including the parent's earlier properties,
            // not just the struct's own size.
            devPropSizeAttrib.InnerText = m_devPropSize.ToString();
            m_xmlNode.Attributes.Append(devPropSizeAttrib);

            // The timebase attribute appears only for devices created with an instrument map.
            if (m_instrumentMap != null)
            {
                XmlAttribute instrumentMapAttrib = doc.CreateAttribute("timebase");
                instrumentMapAttrib.InnerText = m_instrumentMap.Value.ToString();
                m_xmlNode.Attributes.Append(instrumentMapAttrib);
            }
            // Identify the system associated with this module, if any
            XmlAttribute OwnerAttrib = doc.CreateAttribute("Owner");
            // Owner name, or an empty attribute when there is no owner.
            if (Owner != null)
                OwnerAttrib.InnerText = Owner.Name;
            else
                OwnerAttrib.InnerText = string.Empty;

            m_xmlNode.Attributes.Append(OwnerAttrib);

            // Write the UsesSpectrum attribute in the XML DOM
            XmlAttribute usesSpectrumAttrib = doc.CreateAttribute("UsesSpectrum");
            // Spectrum details are written only after CreateSpectrumWriter or
            // CreateSpectrumWriterExt has been called.
            if (m_spectrumWriter != null)
            {
                usesSpectrumAttrib.InnerText = "true";

                XmlAttribute typeAttrib = doc.CreateAttribute("DetectionType");
                // The detection principle is written as its integer enum value.
                typeAttrib.InnerText = ((int)m_spectrumWriter.DetectionPrinciple).ToString();
                m_xmlNode.Attributes.Append(typeAttrib);

                XmlAttribute specFieldAttrib = doc.CreateAttribute("SpectralFieldName");
                specFieldAttrib.InnerText = m_spectrumWriter.SpectralFieldName;
                m_xmlNode.Attributes.Append(specFieldAttrib);
            }
            else
            {
                usesSpectrumAttrib.InnerText = "false";
            }
            m_xmlNode.Attributes.Append(usesSpectrumAttrib);

            if (m_InjectHandler != null)
                m_InjectHandler.Submit(doc, m_xmlNode);

            // Write the ImmediateNotReadyHysteresis attribute in the XML DOM
            XmlAttribute immediateNotReadyHysteresisAttrib = doc.CreateAttribute("ImmediateNotReadyHysteresis");
            immediateNotReadyHysteresisAttrib.InnerText = m_ImmediateNotReadyHysteresis.ToString();
            m_xmlNode.Attributes.Append(immediateNotReadyHysteresisAttrib);

            return m_devPropSize;
        }

        /// <summary>
        /// Writes the Type attribute from Subtype, which is "general" unless a derived class
        /// overrides it.
        /// </summary>
        internal override void SubmitSubtype(XmlDocument doc, XmlNode parentNode)
        {
            // Write the type attribute in the XML DOM (derived classes might use a different identification)
            XmlAttribute typeAttrib = doc.CreateAttribute("Type");
            typeAttrib.InnerText = Subtype;
            m_xmlNode.Attributes.Append(typeAttrib);
        }

        /// <summary>
        /// Element kind passed to the base Submit. Structs use "Struct" and everything else uses
        /// "Device".
        /// </summary>
        internal virtual string DevType
        {
            get
            {
                if (IsStruct)
                    return "Struct";
                return "Device";
            }
        }

        internal virtual string Subtype
        {
            get
            {
                return "general";
            }
        }

        /// <summary>
        /// Creates the main device's framework symbols and stores many of them on the DDK object.
        /// The order here fixes their place at the start of m_Symbols and of the property offsets,
        /// ahead of any driver symbols.
        /// </summary>
        internal void CreateStandardProps()
        {
            ITypeInt type;

            // The Connected property specifies that the system is Connected or Disconnected
            type = MyDDKImpl.CreateInt(0, 1);
            type.AddNamedValue("Disconnected", 0);
            type.AddNamedValue("Connected", 1);

            // Created through InternalCreateProperty so that the reserved-name check is skipped.
            // The DDK handles both assignment and preflight assignment of this property.
            MyDDKImpl.PropConnected = InternalCreateProperty("Connected", "", type);
            MyDDKImpl.PropConnected.OnSetProperty += new SetPropertyEventHandler(MyDDKImpl.StandardPropertyHandler);
            MyDDKImpl.PropConnected.OnPreflightSetProperty += MyDDKImpl.OnPreflightDisconnectedInternal;

            // The range runs from Error to Service. NamedValuesOnly limits it to the four named
            // levels.
            ITypeInt loggingType = MyDDKImpl.CreateInt( (int)LogLevel.Error, (int)LogLevel.Service);
            loggingType.AddNamedValue("Error", (int)LogLevel.Error);
            loggingType.AddNamedValue("Warning", (int)LogLevel.Warning);
            loggingType.AddNamedValue("Info", (int)LogLevel.Info);
            loggingType.AddNamedValue("Service", (int)LogLevel.Service);
            loggingType.NamedValuesOnly = true;

            MyDDKImpl.PropLoggingLevel = CreateStandardProperty(StandardPropertyID.LogLevel, loggingType);
            MyDDKImpl.PropLoggingLevel.AuditLevel = InternalPropertyAuditLevel;
            MyDDKImpl.PropLoggingLevel.Writeable = true;
            MyDDKImpl.PropLoggingLevel.OnSetProperty += PropLoggingLevel_OnSetProperty;
            // Logging starts at Error until someone assigns a new level.
            MyDDKImpl.PropLoggingLevel.Update((int)LogLevel.Error);

            // the command tells the driver that Chromeleon wants it connected
            MyDDKImpl.CommandConnect = InternalCreateCommand("Connect", "");
            MyDDKImpl.CommandConnect.OnCommand += new CommandEventHandler(MyDDKImpl.StandardCommandHandler);

            // the command tells the driver that Chromeleon wants it disconnected
            MyDDKImpl.CommandDisconnect = InternalCreateCommand("Disconnect", "");
            MyDDKImpl.CommandDisconnect.OnCommand += new CommandEventHandler(MyDDKImpl.StandardCommandHandler);
            MyDDKImpl.CommandDisconnect.OnPreflightCommand += MyDDKImpl.OnPreflightDisconnectInternal;

            // The queue level report the number of commands remain to be executed in the queue
            ITypeInt queueProp = MyDDKImpl.CreateInt(0, 1024);
            MyDDKImpl.CommandQueueLevel = CreateProperty("_CommandQueueLevel", Resources.NumberCommandQueueEntries, queueProp);
            MyDDKImpl.CommandQueueLevel.AuditLevel = InternalPropertyAuditLevel;

            // The get config queue level report the number of configs remain to be executed in the get configs queue
            MyDDKImpl.GetConfigQueueLevel = CreateProperty("_GetConfigQueueLevel", Resources.NumberGetConfigQueueEntries, queueProp);
            MyDDKImpl.GetConfigQueueLevel.AuditLevel = InternalPropertyAuditLevel;

            MyDDKImpl.PortQueueLevel = CreateProperty("_PortQueueLevel", Resources.NumberPortQueueEntries, queueProp);
            MyDDKImpl.PortQueueLevel.AuditLevel = InternalPropertyAuditLevel;

            IIntProperty prop;

            prop = CreateProperty("_ReplyQueueLevel", Resources.NumberReplyQueueEntries, queueProp);
            prop.AuditLevel = InternalPropertyAuditLevel;

            prop = CreateProperty("_AuditQueueLevel", Resources.NumberAuditQueueEntries, queueProp);
            prop.AuditLevel = InternalPropertyAuditLevel;

            // One 0..10000 ms type is shared by the four latency properties.
            ITypeInt latencyProp = MyDDKImpl.CreateInt(0, 10000);
            latencyProp.Unit = "ms";

            MyDDKImpl.MaxLatencyToDriver = CreateProperty("_MaxLatencyToDriver", Resources.PropertyAssignmentLatency, latencyProp);
            MyDDKImpl.MaxLatencyToDriver.AuditLevel = InternalPropertyAuditLevel;

            prop = CreateProperty("_MaxLatencyFromDriver", Resources.PropertyUpdateLatency, latencyProp);
            prop.AuditLevel = InternalPropertyAuditLevel;

            prop = CreateProperty("_AverageLatencyToDriver", Resources.PropertyAssignmentAverageLatency, latencyProp);
            prop.AuditLevel = InternalPropertyAuditLevel;

            prop = CreateProperty("_AverageLatencyFromDriver", Resources.PropertyUpdateAverageLatency, latencyProp);
            prop.AuditLevel = InternalPropertyAuditLevel;

            IIntProperty processIdProp = CreateProperty("_ProcessID", Resources.PropertyProcessID, MyDDKImpl.CreateInt(0, int.MaxValue));
            processIdProp.AuditLevel = InternalPropertyAuditLevel;
            // Filled once with the current process ID at construction.
            processIdProp.Update(Process.GetCurrentProcess().Id);

            // Uses the System.Diagnostics TraceLevel values Off=0 through Verbose=4, named by
            // their enum names. The property starts at Off.
            ITypeInt trcLvl = MyDDKImpl.CreateInt(0, 4);
            trcLvl.AddNamedValue(TraceLevel.Off.ToString(),     (int)TraceLevel.Off);
            trcLvl.AddNamedValue(TraceLevel.Error.ToString(),   (int)TraceLevel.Error);
            trcLvl.AddNamedValue(TraceLevel.Warning.ToString(), (int)TraceLevel.Warning);
            trcLvl.AddNamedValue(TraceLevel.Info.ToString(),    (int)TraceLevel.Info);
            trcLvl.AddNamedValue(TraceLevel.Verbose.ToString(), (int)TraceLevel.Verbose);

            MyDDKImpl.TraceLevelProperty = CreateProperty("_TraceLevel", Resources.TraceLevelConfiguration, trcLvl);
            MyDDKImpl.TraceLevelProperty.AuditLevel = InternalPropertyAuditLevel;
            MyDDKImpl.TraceLevelProperty.Update((int)TraceLevel.Off);

            // These helpers follow the standard properties in offset order.
            // CreateManufacturerProperties can throw, which aborts construction of the main
            // device.
            CreateGcCollectionCountProperties();
            CreateManufacturerProperties();
            CreateVersionProperty();
        }

        /// <summary>
        /// Accepts the assignment by echoing it into the property, then applies the new level to
        /// the DDK logger.
        /// </summary>
        private void PropLoggingLevel_OnSetProperty(SetPropertyEventArgs args)
        {
            int? newLogLevel = (args as SetIntPropertyEventArgs).NewValue;
            MyDDKImpl.PropLoggingLevel.Update(newLogLevel);
            MyDDKImpl.LoggerImpl.UpdateLogLevel((LogLevel)newLogLevel.Value);
        }

        /// <summary>
        /// Creates one counter property per GC generation. When GC.MaxGeneration is 2, for example,
        /// three properties named _GcCollectionCount0 to _GcCollectionCount2 are created. Their
        /// values are not set here.
        /// </summary>
        private void CreateGcCollectionCountProperties()
        {
            MyDDKImpl.GcCollectionCountProperties = new IIntProperty[GC.MaxGeneration + 1];
            ITypeInt gcCollectionCountProp = MyDDKImpl.CreateInt(0, int.MaxValue);

            for (int i = 0; i < MyDDKImpl.GcCollectionCountProperties.Length; ++i)
            {
                MyDDKImpl.GcCollectionCountProperties[i] = CreateProperty("_GcCollectionCount" + i.ToString(), Resources.GcCollectionCount, gcCollectionCountProp);
                MyDDKImpl.GcCollectionCountProperties[i].AuditLevel = InternalPropertyAuditLevel;
            }
        }

        /// <summary>
        /// Creates ModuleManufacturer only when the driver assembly has a non-empty
        /// ModuleManufacturerAttribute. The AssemblyCompanyAttribute is required, and its absence
        /// throws.
        /// </summary>
        private void CreateManufacturerProperties()
        {
            if (MyDDKImpl.MyDriver.GetType().Assembly.GetCustomAttributes(typeof(ModuleManufacturerAttribute), false).Length > 0)
            {
                ModuleManufacturerAttribute moduleManufacturer = MyDDKImpl.MyDriver.GetType().Assembly.GetCustomAttributes(typeof(ModuleManufacturerAttribute), false)[0] as ModuleManufacturerAttribute;
                // A missing or empty manufacturer is skipped silently rather than treated as an
                // error.
                if (moduleManufacturer != null && !string.IsNullOrEmpty(moduleManufacturer.Manufacturer))
                {
                    ITypeString stringType = MyDDKImpl.CreateString(moduleManufacturer.Manufacturer.Length);
                    StringProperty stringProperty = InternalCreateProperty("ModuleManufacturer", Resources.ModuleManufacturer, stringType);
                    stringProperty.Writeable = false;
                    stringProperty.AuditLevel = ReadOnlyPropertyAuditLevel;
                    stringProperty.SetValue(moduleManufacturer.Manufacturer);
                }
            }

            if (MyDDKImpl.MyDriver.GetType().Assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false).Length > 0)
            {
                AssemblyCompanyAttribute assemblyCompanyAttribute = MyDDKImpl.MyDriver.GetType().Assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false)[0] as AssemblyCompanyAttribute;
                // Both company properties share one string type sized to the company name.
                ITypeString stringType = MyDDKImpl.CreateString(assemblyCompanyAttribute.Company.Length);

                // The same company text is stored twice. "Manufacturer" uses the internal audit
                // level, and "DriverManufacturer" uses the read-only level.
                StringProperty stringProperty = InternalCreateProperty("Manufacturer", Resources.DriverManufacturer, stringType);
                stringProperty.Writeable = false;
                stringProperty.AuditLevel = InternalPropertyAuditLevel;
                stringProperty.SetValue(assemblyCompanyAttribute.Company);

                // CM7-22556 keep legacy system control property
                stringProperty = InternalCreateProperty("DriverManufacturer", Resources.DriverManufacturer, stringType);
                stringProperty.Writeable = false;
                stringProperty.AuditLevel = ReadOnlyPropertyAuditLevel;
                stringProperty.SetValue(assemblyCompanyAttribute.Company);
            }
            else
            {
                // Without AssemblyCompanyAttribute the main device cannot be constructed.
                throw new Exception(Resources.AssemblyCompanyAttributeMissing);
            }
        }

        /// <summary>
        /// Stores the DDK's DriverVersion as a read-only property. Any failure, including reading
        /// the version, is rethrown as an exception about the missing version attribute with the
        /// original as its inner exception.
        /// </summary>
        private void CreateVersionProperty()
        {
            try
            {
                string version = MyDDKImpl.DriverVersion;
                ITypeString stringType = MyDDKImpl.CreateString(version.Length);

                StringProperty stringProperty = InternalCreateProperty("DriverVersion", Resources.DriverVersion, stringType);
                stringProperty.Writeable = false;
                stringProperty.AuditLevel = ReadOnlyPropertyAuditLevel;
                stringProperty.SetValue(version);
            }
            catch (Exception e)
            {
                throw new Exception(Resources.AssemblyVersionAttributeMissing, e);
            }
        }

        internal ArrayList MyProperties
        {
            get { return m_Properties; }
        }

        internal ArrayList Commands
        {
            get { return m_Commands; }
        }

        /// <summary>
        /// Audits errorString, then the exception message if there is one, then a contact line
        /// formatted with the driver manufacturer, all at Error level. It also logs the exception.
        /// Because it goes through AuditMessage, it throws NotSupportedException on a struct.
        /// </summary>
        internal void ReportErrorString(string errorString, System.Exception e)
        {
            // 255 is only the initial capacity. Longer messages still grow the builder.
            StringBuilder sb = new StringBuilder(errorString, 255);
            sb.Append("\n");
            if (e != null)
            {
                sb.Append(e.Message);
                sb.Append("\n");
            }

            string txt = Resources.Please_Contact;
            sb.Append(String.Format(txt, MyDDKImpl.DriverManufacturer));
            AuditMessage(AuditLevel.Error, sb.ToString());

            if (e != null)
                MyDDKImpl.LoggerImpl.LogDDKException("DDK:ReportError", e);
        }

        internal bool IsStruct
        {
            get { return m_IsStruct; }
        }

        /// <summary>
        /// Checks names across both properties and commands of this device only, so a property and
        /// a command cannot share a name. The exception's parameter name is the offending name, or
        /// empty for null.
        /// </summary>
        private void CheckDuplicateName(string name)
        {
            if ((FindProperty(name) != null) || (FindCommand(name) != null))
                throw new System.ArgumentException(Resources.PropertyNameAlreadyExists,
                    (name == null) ? "" : name);
        }

        internal ArrayList Structs
        {
            get
            {
                return m_Structs;
            }
            set
            {
                m_Structs = value;
            }
        }

        /// <summary>
        /// Exact-name match among direct child structs only. Returns null if none matches.
        /// </summary>
        internal IStruct FindStruct(string name)
        {
            foreach (IStruct aStruct in Structs)
            {
                if (aStruct.Name == name)
                {
                    return aStruct;
                }
            }
            return null;
        }

        /// <summary>
        /// Lets a parent seed a struct's running total before calling its Submit.
        /// </summary>
        protected int DevPropSize
        {
            get { return m_devPropSize; }
            set { m_devPropSize = value; }
        }


        /// <summary>
        /// Sends every property flagged MustUpdate, first for this device and then recursively for
        /// each struct.
        /// </summary>
        internal void InitialUpdate()
        {
            foreach (Property prop in MyProperties)
            {
                if (prop.MustUpdate)
                    prop.Update();
            }

            foreach (Device aStruct in Structs)
            {
                aStruct.InitialUpdate();
            }
        }

        /// <summary>
        /// Reads only a DriverIDAttribute declared directly on the class, not an inherited one, and
        /// uses the first one found. Returns "" when there is none.
        /// </summary>
        private string ParseDriverIDAttribute(System.Type driverClass)
        {
            string driverID = "";
            if (driverClass.GetCustomAttributes(typeof(DriverIDAttribute), false).Length > 0)
            {
                driverID = (driverClass.GetCustomAttributes(typeof(DriverIDAttribute), false)[0] as DriverIDAttribute).DriverID;
            }
            return driverID;
        }

        // The user provided events
        internal void HandleLatch(RuntimeEventArgs args)
        {
            if (OnLatch != null)
            {
                try
                {
                    OnLatch(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportHandlerError(OnLatch.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnSync. Handler exceptions are reported through the runtime reporting path.
        /// </summary>
        internal void HandleSync(RuntimeEventArgs args)
        {
            if (OnSync != null)
            {
                try
                {
                    OnSync(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportHandlerError(OnSync.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnTransferPreflightToRun. Handler exceptions are reported through the preflight
        /// reporting path.
        /// </summary>
        internal void HandleTransferPreflightToRun(PreflightEventArgs args)
        {
            if (OnTransferPreflightToRun != null)
            {
                try
                {
                    OnTransferPreflightToRun(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnTransferPreflightToRun.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnPreflightSync and reports handler exceptions through the preflight path.
        /// </summary>
        internal void HandlePreflightSync(PreflightEventArgs args)
        {
            if (OnPreflightSync != null)
            {
                try
                {
                    OnPreflightSync(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnPreflightSync.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// At RuntimePreflightEnd the flag is cleared before the handlers run, and it is resent
        /// afterwards if it ended different from where it began. Starting from false with a handler
        /// that sets true, for example, the setter writes 1 and the final check writes 1 again.
        /// Starting from true with a handler that sets true, the flag resets to 0 and then returns
        /// to 1, and no extra entry is sent.
        /// </summary>
        internal void HandleBroadcast(BroadcastEventArgs args)
        {
            bool oldDelayTermination = DelayTermination;
            if (args.Broadcast == Broadcast.RuntimePreflightEnd)
                DelayTermination = false;

            if (OnBroadcast != null)
            {
                try
                {
                    OnBroadcast(args);
                }
                catch (Exception e)
                {
                    // Unlike the other handlers, this one reports under the fixed name
                    // "OnBroadcast".
                    MyDDKImpl.ReportHandlerError("OnBroadcast", e);
                }
            }

            // Report the change in the delay termination flag
            if (args.Broadcast == Broadcast.RuntimePreflightEnd && oldDelayTermination != DelayTermination)
            {
                SetInternalIntFE fe = new SetInternalIntFE(DelayTermination ? 1 : 0, InternalProperty.DelayTermination, Index);
                MyDDKImpl.ReplyFifoWrite(fe);
            }
        }

        /// <summary>
        /// Raises OnPreflightBroadcast and reports handler exceptions through the preflight path.
        /// </summary>
        internal void HandlePreflightBroadcast(BroadcastEventArgs args)
        {
            if (OnPreflightBroadcast != null)
            {
                try
                {
                    OnPreflightBroadcast(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnPreflightBroadcast.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnPreflightLatch and reports handler exceptions through the preflight path.
        /// </summary>
        internal void HandlePreflightLatch(PreflightEventArgs args)
        {
            if (OnPreflightLatch != null)
            {
                try
                {
                    OnPreflightLatch(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnPreflightLatch.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnPreflightEnd and reports handler exceptions through the preflight path.
        /// </summary>
        internal void HandlePreflightEnd(PreflightEventArgs args)
        {
            if (OnPreflightEnd != null)
            {
                try
                {
                    OnPreflightEnd(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnPreflightEnd.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnPreflightBegin and reports handler exceptions through the preflight path.
        /// </summary>
        internal void HandlePreflightBegin(PreflightEventArgs args)
        {
            if (OnPreflightBegin != null)
            {
                try
                {
                    OnPreflightBegin(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnPreflightBegin.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnPreflightBlobAdded and reports handler exceptions through the preflight path.
        /// </summary>
        internal void HandlePreflightBlobAdded(PreflightEventArgs args)
        {
            if (OnPreflightBlobAdded != null)
            {
                try
                {
                    OnPreflightBlobAdded(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnPreflightBlobAdded.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnBatchPreflightBegin and reports handler exceptions through the preflight path.
        /// </summary>
        internal void HandleBatchPreflightBegin(BatchPreflightEventArgs args)
        {
            if (OnBatchPreflightBegin != null)
            {
                try
                {
                    OnBatchPreflightBegin(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnBatchPreflightBegin.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// The non-preflight time table event, so exceptions go through ReportHandlerError.
        /// </summary>
        internal void HandleSetTimeTable(SetTimeTableEventArgs args)
        {
            if (OnSetTimeTable != null)
            {
                try
                {
                    OnSetTimeTable(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportHandlerError(OnSetTimeTable.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnPreflightSetTimeTable and reports handler exceptions through the preflight
        /// path.
        /// </summary>
        internal void HandlePreflightSetTimeTable(SetTimeTableEventArgs args)
        {
            if (OnPreflightSetTimeTable != null)
            {
                try
                {
                    OnPreflightSetTimeTable(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnPreflightSetTimeTable.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnBatchPreflightSample and reports handler exceptions through the preflight path.
        /// </summary>
        internal void HandleBatchPreflightSample(SamplePreflightEventArgs args)
        {
            if (OnBatchPreflightSample != null)
            {
                try
                {
                    OnBatchPreflightSample(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnBatchPreflightSample.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnBatchPreflightStandAloneProgram and reports handler exceptions through the
        /// preflight path.
        /// </summary>
        internal void HandleBatchPreflightStandAloneProgram(BatchEntryPreflightEventArgs args)
        {
            if (OnBatchPreflightStandAloneProgram != null)
            {
                try
                {
                    OnBatchPreflightStandAloneProgram(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnBatchPreflightStandAloneProgram.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnBatchPreflightEmergencyProgram and reports handler exceptions through the
        /// preflight path.
        /// </summary>
        internal void HandleBatchPreflightEmergencyProgram(BatchEntryPreflightEventArgs args)
        {
            if (OnBatchPreflightEmergencyProgram != null)
            {
                try
                {
                    OnBatchPreflightEmergencyProgram(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnBatchPreflightEmergencyProgram.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnBatchPreflightEnd and reports handler exceptions through the preflight path.
        /// </summary>
        internal void HandleBatchPreflightEnd(BatchPreflightEventArgs args)
        {
            if (OnBatchPreflightEnd != null)
            {
                try
                {
                    OnBatchPreflightEnd(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnBatchPreflightEnd.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnSequenceStart and reports handler exceptions through the preflight path.
        /// </summary>
        internal void HandleSequenceStart(SequencePreflightEventArgs args)
        {
            if (OnSequenceStart != null)
            {
                try
                {
                    OnSequenceStart(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnSequenceStart.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Raises OnSequenceEnd and reports handler exceptions through the preflight path.
        /// </summary>
        internal void HandleSequenceEnd(SequencePreflightEventArgs args)
        {
            if (OnSequenceEnd != null)
            {
                try
                {
                    OnSequenceEnd(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnSequenceEnd.Method.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Passes both the old and the new sequence arguments to the handlers in a single call.
        /// </summary>
        internal void HandleSequenceChange(SequencePreflightEventArgs oldSequenceArgs, SequencePreflightEventArgs newSequenceArgs)
        {
            if (OnSequenceChange != null)
            {
                try
                {
                    OnSequenceChange(oldSequenceArgs, newSequenceArgs);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnSequenceChange.Method.ToString(), e);
                }
            }
        }

        #region Scheduling

        /// <summary>
        /// This method returns the bit mask that represents the ACQ dev timebase.
        /// This is only needed by controllers.
        /// </summary>
        public long InstrumentMap
        {
            get
            {
                // A missing map throws ArgumentException. The message distinguishes structs, which
                // never have a map, from devices that were created without one.
                if (m_instrumentMap.HasValue == false)
                {
                    if (m_IsStruct)
                        throw new System.ArgumentException(Resources.NotExistingForStructs, "InstrumentMap");
                    else
                        throw new System.ArgumentException(Resources.NotYetInitialized, "InstrumentMap");
                }
                else
                    return m_instrumentMap.Value;
            }
        }

        /// <summary>
        /// Forwards the sample index to the DDK together with this device's Index.
        /// </summary>
        public void SetAuditContextSample(int sampleIndex)
        {
            MyDDKImpl.SetAuditContextSample(sampleIndex, Index);
        }

        /// <summary>
        /// Packs a gradient audit into a FIFO entry. Times and durations are stored as
        /// RetentionTime.HundredthSeconds, and the audit level and curve as their integer enum
        /// values. The text part is passed alongside for the DDK's FIFO write.
        /// </summary>
        public void AuditGradientStart(
            RetentionTime time, AuditLevel auditLevel, string propertyName,
            RetentionTime duration, double start, double end,
            string unit, int digits, GradientCurve curve)
        {
            AuditGradientStartFE fe = new AuditGradientStartFE(Index);
            fe.Time = time.HundredthSeconds;
            fe.AuditLevel = (int)auditLevel;
            fe.PropertyName = propertyName;
            fe.Duration = duration.HundredthSeconds;
            fe.StartValue = start;
            fe.EndValue = end;
            fe.Unit = unit;
            fe.Digits = digits;
            fe.Curve = (int)curve;
            MyDDKImpl.WriteToReplyFifo(fe, fe.TextPart, Index);
        }

        public void AuditSetProperty(RetentionTime time, AuditLevel auditLevel, string propertyName, string value)
        {
            // String-valued audit of a property assignment at a given retention time.
            AuditSetPropertyStringFE fe = new AuditSetPropertyStringFE(Index);
            fe.Time = time.HundredthSeconds;
            fe.AuditLevel = (int)auditLevel;
            fe.PropertyName = propertyName;
            fe.Value = value;
            MyDDKImpl.WriteToReplyFifo(fe, fe.TextPart, Index);
        }

        public void AuditSetProperty(RetentionTime time, AuditLevel auditLevel, string propertyName, int value)
        {
            // Integer-valued variant of the property-assignment audit.
            AuditSetPropertyIntFE fe = new AuditSetPropertyIntFE(Index);
            fe.Time = time.HundredthSeconds;
            fe.AuditLevel = (int)auditLevel;
            fe.PropertyName = propertyName;
            fe.Value = value;
            MyDDKImpl.WriteToReplyFifo(fe, fe.TextPart, Index);
        }

        public void AuditSetProperty(
            RetentionTime time, AuditLevel auditLevel, string propertyName,
            double value, string unit, int digits)
        {
            // Double-valued variant, which carries unit and digits for formatting.
            AuditSetPropertyDoubleFE fe = new AuditSetPropertyDoubleFE(Index);
            fe.Time = time.HundredthSeconds;
            fe.AuditLevel = (int)auditLevel;
            fe.PropertyName = propertyName;
            fe.Value = value;
            fe.Unit = unit;
            fe.Digits = digits;
            MyDDKImpl.WriteToReplyFifo(fe, fe.TextPart, Index);
        }

        /// <summary>
        /// The ID combines the driver's DriverIDAttribute value ("" when absent), this device's
        /// name and a required data type ID. Null or empty data type IDs throw.
        /// </summary>
        public IBlobDataID CreateBlobId(string dataTypeId)
        {
            if (string.IsNullOrEmpty(dataTypeId))
                throw new ArgumentNullException("dataTypeId");

            return new BlobDataId(ParseDriverIDAttribute(MyDDKImpl.MyDriver.GetType()), Name, dataTypeId);
        }

        public IBlobDataID CreateBlobId()
        {
            // Same as the overload above but with an empty data type ID.
            return new BlobDataId(ParseDriverIDAttribute(MyDDKImpl.MyDriver.GetType()), Name, string.Empty);
        }

        public IBlobDataID CreateBlobId(string modelNumber, string dataTypeId)
        {
            if (string.IsNullOrEmpty(modelNumber))
                throw new ArgumentNullException("modelNumber");

            // Uses the given model number in place of the driver ID. Here dataTypeId may be empty
            // or null, but modelNumber may not.
            return new BlobDataId(modelNumber, Name, dataTypeId);
        }

        #endregion

        public void UseMSRawFilePath(string path)
        {
            // Does nothing unless CreateMsRawDataSupportHandler has been called.
            if (m_MsRawDataSupportHandler!=null)
                m_MsRawDataSupportHandler.UseMSRawFilePath(path);
        }



        public void WriteFractionTrayDescription(string fractionTrayDescription)
        {
            // A null description is sent as an empty string, both in the entry and as the FIFO
            // text.
            if (fractionTrayDescription == null)
                fractionTrayDescription = string.Empty;

            WriteFractionTrayDescriptionFE fe = new WriteFractionTrayDescriptionFE(fractionTrayDescription, Index);
            MyDDKImpl.ReplyFifoWrite(fe, fractionTrayDescription);
        }

        public void WriteInjectionTrayDescription(string injectionTrayDescription)
        {
            // A null description is sent as an empty string, both in the entry and as the FIFO
            // text.
            if (injectionTrayDescription == null)
                injectionTrayDescription = string.Empty;

            WriteInjectionTrayDescriptionFE fe = new WriteInjectionTrayDescriptionFE(injectionTrayDescription, Index);
            MyDDKImpl.ReplyFifoWrite(fe, injectionTrayDescription);
        }

        public void WriteTubeInformation(int? fractionID, string fractionPosition, double? fractionVolume, double? maximumVolume, double? fractionStartTime, double? fractionEndTime, FractionTriggerReason fractionStartReason, FractionTriggerReason fractionEndReason, PeakDetectorFractionInfo[] peakDetectorInfos)
        {
            // The text part is the fraction position followed directly by the serialized detector
            // entries. Position "RA1" with one entry for detector "UV", delay 0.25 and a detected
            // peak, for example, gives "RA1#UV\0.250\true". A null position contributes nothing.
            string serializedPeakDetectorInfos = Serialize(peakDetectorInfos);
            string txtPart = string.Format("{0}{1}", fractionPosition, serializedPeakDetectorInfos);

            WriteTubeInformationFE fe = new WriteTubeInformationFE(fractionID, txtPart, fractionVolume, maximumVolume, fractionStartTime, fractionEndTime, fractionStartReason, fractionEndReason, Index);
            MyDDKImpl.ReplyFifoWrite(fe, txtPart);
        }


        /// <summary>
        /// Pattern : #DeviceName\DelayTimeInMinutes\PeakDetected
        /// </summary>
        /// <param name="peakDetectorInfos"></param>
        /// <returns></returns>
        private string Serialize(PeakDetectorFractionInfo[] peakDetectorInfos)
        {
            // Each entry becomes "#name\delay\flag". The delay uses invariant culture with three
            // decimals, so 1.5 becomes "1.500". A null or empty array yields "".
            var sb = new StringBuilder();

            if (peakDetectorInfos != null)
            {
                foreach (var entry in peakDetectorInfos)
                {
                    sb.AppendFormat("#{0}\\{1}\\{2}", entry.PeakDetectorDeviceName, entry.DelayTime.ToString("0.000", CultureInfo.InvariantCulture), (entry.PeakDetected?"true":"false"));
                }
            }

            return sb.ToString();
        }

    }

}
