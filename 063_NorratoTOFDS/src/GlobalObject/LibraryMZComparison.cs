namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    ///Library MZ Comparison 
    /// </summary>
    public enum LibraryMZComparison
    {
        /// <summary>
        /// Off is zero, so a default value turns the m/z comparison off.
        /// </summary>
        Off = 0,
        EqualTo = 1,
        NeverGreaterThan = 2
    }
}
