namespace Mivotor.CouloChemIII.Config
{
    /// <summary>
    /// Represents the browse state.
    /// </summary>
    public enum BrowseState
    {
        /// <summary>
        /// Begin browsing.
        /// </summary>
        Begin = 0,
        /// <summary>
        /// Get next results.
        /// </summary>
        Poll,
    }
}
