namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Method type
    /// </summary>
    public enum MethodType
    {
        /// <summary>
        /// Implicit values 0 to 3; inserting a member shifts every later value.
        /// </summary>
        GlobalMethod,
        IntegMethod,
        IdentMethod,
        CalibMethod
    }
}
