namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Scaling type
    /// </summary>
    public enum ScaleType
    {
        /// <summary>
        /// Absolute is zero and is the default scaling.
        /// </summary>
        Absolute = 0,
        Logarithm = 1,
        Relative = 2
    }
}
