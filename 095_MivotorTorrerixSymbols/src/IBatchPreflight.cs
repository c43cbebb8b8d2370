namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This interface supports sequencing a batch. 
    /// </summary> 
    [System.CLSCompliant(true)]
    public interface IBatchPreflight
    {
        /// <summary>
        /// All entries.
        /// </summary>
        IBatchEntryPreflightList Entries { get; }

        /// <summary>
        /// This function returns the device's emergency program.
        /// </summary>
        /// <value>The emergency program of the device.</value>
        IBatchEntryPreflight EmergencyProgramPreflight { get; }

        /// <summary>
        /// This function returns the device's power failure program.
        /// </summary>
        /// <value>The power failure program of the device.</value>
        IBatchEntryPreflight PowerFailureProgramPreflight { get; }

        /// <summary>
        /// Gets or sets if automatic updates are wanted (by the gradient diagram e.g.)
        /// </summary>
        bool UpdatesWanted { get; set; }

        /// <summary>
        /// Gets the instrument ID.
        /// </summary>
        RunContext_InstrumentID InstrumentID { get; }
        
        /// <summary>
        /// Gets or sets custom data that is associated with the preflight.
        /// Additionally, you may subscribe to BrBatchDisposedByUI to break circular dependencies through
        /// object referencing.
        /// </summary>
        object CustomData { get; set; }
    }
}
