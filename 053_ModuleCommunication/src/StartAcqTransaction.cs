/*
 * Start command carrying the identifier of the data package stream it concerns and a file name
 * that can be changed after construction. It is the only transaction type for which
 * DataPackageOperator.SupressTimeout takes effect.
 */
namespace ModuleCommunication
{
    /// <summary>
    /// Class to implement any user specific start command. 
    /// </summary>
    public class StartAcqTransaction : CommandTransaction
    {
        private string m_dataPackageIdentifier;
        private string m_filename;

        public string Filename
        {
            get { return m_filename; }
            set { m_filename = value; }
        }

        public string DataPackageIdentifier
        {
            get { return m_dataPackageIdentifier; }
        }

        public StartAcqTransaction(string name, ModuleStatus value, string dataPackageIdentifier, string filename)
            : base(name, value)
        {
            m_dataPackageIdentifier = dataPackageIdentifier;
            m_filename = filename;
        }
    }
}
