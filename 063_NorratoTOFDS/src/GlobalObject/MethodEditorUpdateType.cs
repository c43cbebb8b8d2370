namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Update hint constant for Method editor
    /// </summary>
    public enum MethodEditorUpdateType
    {
        /// <summary>
        /// Add AnalysisInstances
        /// </summary>
        Add,

        /// <summary>
        /// Delete AnalysisInstances
        /// </summary>
        Delete,

        /// <summary>
        /// Update AnalysisInstances
        /// </summary>
        Update,

        /// <summary>
        /// Remove AnalysisInstances handlers for range only
        /// </summary>
        RemoveHandler
    }
}
