namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Identification parameter type
    /// </summary>
    public enum IdentificationParameterType
    {
        /// <summary>
        /// Values are explicit because they may be stored; keep them unchanged.
        /// </summary>
        Unknown = 0,
        IonRatio = 1,
        Known = 2,
        Group = 3,
        None = Unknown,
    }
}
