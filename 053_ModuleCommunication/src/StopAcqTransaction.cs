/*
 * Stop command carrying the identifier of the data package stream it concerns, fixed at
 * construction.
 */
namespace ModuleCommunication
{
    /// <summary>
    /// Class to implement any user specific stop command. 
    /// </summary>
    public class StopAcqTransaction : CommandTransaction
    {
        private string m_dataPackageIdentifier;
        public string DataPackageIdentifier
        {
            get { return m_dataPackageIdentifier; }
        }

        public StopAcqTransaction(string name, ModuleStatus value, string dataPackageIdentifier)
            : base(name, value)
        {
            m_dataPackageIdentifier = dataPackageIdentifier;
        }
    }
}
