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
        Abort = 3
    }
}
