namespace ModuleCommunication
{
    /// <summary>
    /// Class to implement any user specific continue command. 
    /// </summary>
    public class ContinueTransaction : CommandTransaction
    {
        /// <summary>
        /// Uses the name-only base constructor, so no ModuleStatus is passed.
        /// </summary>
        public ContinueTransaction(string name)
            : base(name)
        {
        }
    }
}
