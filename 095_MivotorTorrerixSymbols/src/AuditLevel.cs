namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This enumeration describes audit trail state messages. 
    /// </summary>           
    public enum AuditLevel
    {
        /// <summary>
        /// Used for debugging.
        /// </summary>
        Debug = -64,
        
        /// <summary>
        /// Used for service related events.
        /// </summary>
        Service = Debug,
        
        /// <summary>
        /// Used for expert related events.
        /// </summary>
        Expert = -48,
        
        /// <summary>
        /// Used for advanced user level events.
        /// </summary>
        Advanced = -32,

        /// <summary>
        /// Used for normal user level events.
        /// </summary>
        Normal = -16,

        /// <summary>
        /// Used for messages.
        /// </summary>
        Message = 0,
        
        /// <summary>
        /// Used for warnings.
        /// </summary>
        Warning = 1,
        
        /// <summary>
        /// Used for an error.
        /// </summary>
        Error = 2,
        
        /// <summary>
        /// Used for aborting an acquisition.
        /// </summary>
        Abort = 3,

        // Further names the drivers and the DDK runtime use for the message levels.
        Info = Message,
        Information = Message,
        AuditNotification = Message,
        AuditError = Error,
        /// <summary>
        /// Errors of the driver kit itself, shown at service level.
        /// </summary>
        CmError = Debug,
        ImportantSingle = Normal,
        ImportantSingleAcquisition = Normal,
        ImportantUi = Normal,

        /// <summary>
        /// Marks a message about a failure of the audit trail itself.
        /// </summary>
        Invalid = -1,

        // When a change of a property is written to the audit trail.
        /// <summary>
        /// When the user asks for it.
        /// </summary>
        OnDemand = 0x100,
        /// <summary>
        /// Once per sample.
        /// </summary>
        OnSample = 0x200,
        /// <summary>
        /// Once per batch.
        /// </summary>
        OnBatch = 0x400,
        /// <summary>
        /// With every data packet.
        /// </summary>
        OnPacket = 0x800,
        /// <summary>
        /// On every occasion; the level a symbol starts with.
        /// </summary>
        SystemFlagAll = OnDemand | OnSample | OnBatch | OnPacket,
        /// <summary>
        /// Messages about data acquisition, written on every occasion.
        /// </summary>
        Acquisition = SystemFlagAll,
        /// <summary>
        /// A parameter of the driver: written when the user sets it.
        /// </summary>
        DriverParameter = OnDemand,
        /// <summary>
        /// A parameter of the running process: written once per sample and batch.
        /// </summary>
        Process = OnSample | OnBatch,
        /// <summary>
        /// Never written.
        /// </summary>
        None = 0x1000,

        // Names the extraction-module driver (091) uses. Message levels:
        Audit = Message,
        INFO = Message,
        Runtime = Message,
        Notice = Normal,
        InstrumentError = Error,
        // When a change of its properties and commands is written:
        All = SystemFlagAll,
        Ignore = None,
        Blackbox = None,
        Alter = OnDemand,
        ChangeOk = OnDemand,
        Critical = OnDemand,
        SensitiveProperty = OnDemand,
        Monthly = OnDemand,
        R = OnDemand,
        CONFIG = OnDemand,
        SEVERE = OnDemand,
        InstrumentAction = OnDemand,
        Level1 = OnDemand,
        Level2 = OnDemand,
        Method = OnSample,
        METHOD = OnSample,
        GENERIC = OnSample,
        MethodIO = OnSample,
        Daily = OnBatch,
        Sequence = OnBatch,
        LOG = OnBatch,
        RESULT = OnPacket,

        // Names the sample-prep driver (003) uses. Message levels:
        AUDIT_INFO = Message,
        Informational = Message,
        Alert = Warning,
        AUDIT_ERR = Error,
        AlError = Error,
        Exception = Error,
        // When a change of its properties and commands is written:
        AUDIT_OFF = None,
        AlNone = None,
        NoAudit = None,
        NoAccessAuditAlertMessage = None,
        InternalAudit = None,
        Hardware = OnDemand,
        Instrument = OnDemand,
        Required = OnDemand,
        SystemSetting = OnDemand,
        SystemEvent = OnDemand,
        Both = OnDemand | OnSample,
        ResultSet = OnSample,
        Session = OnBatch,
        FolderRunAlways = SystemFlagAll,
        // Names the pump (071) and detector (094) drivers use. Message levels:
        InformationalAudit = Normal,
        MessageInformative = Message,
        MessageWarning = Warning,
        MessageError = Error,
        MessageFatal = Abort,
        PseudoError = Warning,
        Verbose = Debug,
        // When a change of their properties and commands is written:
        Spontaneous = OnDemand,
        SQLProtocol = OnSample,
        ConfigData = OnBatch,
        // Names the IC driver (098) uses. Message levels:
        EventMessageError = Error,
        Failure = Error,
        // When a change of its properties and commands is written:
        LogAnyway = OnDemand,
        Configuration = OnDemand,
        File = OnDemand,
        Cod = OnSample,
        Report = OnSample,
        Report2 = OnSample,
        Report3 = OnBatch,
        Report4 = OnBatch,
        CriticalErrorAuditTrail = OnDemand,
        ErrorAuditTrail = OnDemand,
        NonCriticalErrorAuditTrail = OnDemand,
        WarningAuditTrail = OnDemand,
        InfoAuditTrail = OnDemand,
        DetailAuditTrail = OnDemand,
        NoStatAudit = None,
        NoAuditNoCalibration = None,
        NoAuditNoCalibrationNoDailyAudit = None,
        NoService = None,
        SetAll = None,
        RestoreAll = None,
        RequestAll = None,
        Spy = None,

        // Names the GC driver (040) uses. Message levels:
        Always = Message,
        Standard = Message,
        INFORMATION = Message,
        Customized = Message,
        TimeStamp = Message,
        Details = Normal,
        Status = Normal,
        DeviceRaw = Debug,
        MS = Debug,
        Never = Debug,
        WARNING = Warning,
        ERROR = Error,
        Alarm = Error,
        // When a change of its properties and commands is written:
        NONE = None,
        BelowInfo = None,
        BelowMinAudit = None,
        BelowPreflightAudit = None,
        User = OnDemand,
        ErrorManual = OnDemand,
        WarningManual = OnDemand,
        Protocol = OnSample,
        ActualValue = OnSample,
        ActualValueOut = OnBatch,
        Event = OnPacket,
        Device = SystemFlagAll,
        // Name the fraction-collector driver (061) gives the errors of its device.
        ErrorCustomDevice = Error,
        // Names the diode-array detector driver (073) uses. Message levels:
        AL_fatal = Abort,
        AL_warning1 = Warning,
        FatalWarning = Warning,
        kError = Error,
        m_Error = Error,
        kWarning = Warning,
        m_Warning = Warning,
        Administration = Normal,
        AuditRecommended = Normal,
        AL_buffer1 = Normal,
        AL_buffer2 = Normal,
        Qualification = Normal,
        InfoMaint = Message,
        Interactive = Message,
        MESSAGE = Message,
        kAudit = Message,
        kCommandInfo = Message,
        m_Information = Message,
        m_Unknown = Message,
        Exta = Expert,
        Reserved = Expert,
        Trace = Debug,
        DebugTrace = Debug,
        kDebug = Debug,
        INTERNAL = Debug,
        // When a change of its properties and commands is written:
        AuditLevelAudit = OnDemand,
        AuditLevelElectrSign = OnSample,
        Confidential = OnDemand,
        Driver = OnDemand,
        Major = OnDemand,
        Regulatory = OnDemand,
        Remarkable = OnDemand,
        Collection = OnSample,
        Dynamic = OnSample,
        WS_WX = OnDemand | OnSample,
        Standby = OnBatch,
        WS_RS_RX_WX = SystemFlagAll,
        AuditAll = SystemFlagAll,
        AL_none = None,
        Disabled = None,
        NoMethod = None,
        // Names the library of the Vanquish driver family (042) uses. Message levels:
        Action = Message,
        Unsigned = Message,
        AuditInformationOptional = Normal,
        QualificationChemist = Normal,
        AuditWarningCommand = Warning,
        AuditTrailWarning = Warning,
        AuditExceptionCommand = Error,
        Security = Error,
        // names the transport of the Vanquish driver family (090) uses. Message levels:
        Fatal = Abort,
        ErrorInternal_NoHardwareModification = Debug,
        // When a change of its properties and commands is written (masked out as ~(A | B)):
        previous = OnDemand,
        RunLog = OnSample,
        Algorithm = OnBatch,
        AuditorComment = OnBatch,
        AddCurveParams = OnPacket,
        IgnoreDuringMerge = None,
        // Names the thermal-desorber driver (069) uses. Message levels:
        Critical1 = Error,
        Critical2 = Warning,
        InformationDetail = Normal
    }
}
