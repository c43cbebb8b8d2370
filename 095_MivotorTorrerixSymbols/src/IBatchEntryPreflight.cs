namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This interface supports pre-flighting a batch entry. 
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IBatchEntryPreflight
    {
        /// <summary>
        /// This function returns the run context of a batch entry, if any. 
        /// </summary>
        /// <value>The run context of the batch entry. It may be null, if no run context is specified.</value>
        /// <remarks>This function is called on several places in the dll, including GetFileSuffix(int idx), 
        /// BatchEntryPreflightHasData(int idx) and ProcessBatchEntryPreflight(out string user, out string successCaption,
        /// out string noDataCaption, out string errorMessage), where idx presents the index of every value hold by
        /// <see cref="IBatchPreflight"/>.</remarks>
        IRunContext RunContext { get; }
    }
}
