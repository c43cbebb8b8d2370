namespace ModuleCommunication
{
    /// <summary>
    /// Class to implement any user specific hold command. 
    /// </summary>
    public class HoldTransaction : CommandTransaction
    {
        /// <summary>
        /// Uses the name-only base constructor, so no ModuleStatus is passed.
        /// </summary>
        public HoldTransaction(string name)
            : base(name)
        {
        }
    }
}
