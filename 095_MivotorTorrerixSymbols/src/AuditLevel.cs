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
        None = 0x1000
    }
}
