using System;

namespace ModuleCommunication
{
    /// <summary>
    /// Class to implement any user specific spectrum definition command. 
    /// </summary>
    public class SpectrumTransaction : CommandTransaction
    {
        private string m_dataPackageIdentifier;
        public string DataPackageIdentifier
        {
            get { return m_dataPackageIdentifier; }
        }

        private string m_filename;

        public string Filename
        {
            get { return m_filename; }
            set { m_filename = value; }
        }

        /// <summary>
        /// The base constructor runs first, so the SimulationBehaviour set here replaces any value
        /// the base assigned. Filename can change later, the identifier cannot.
        /// </summary>
        public SpectrumTransaction(string name, ModuleStatus value, string dataPackageIdentifier, string filename)
            : base(name, value)
        {
            m_dataPackageIdentifier = dataPackageIdentifier;
            m_filename = filename;

            // default of 1ms simulation start duration, wait up to 10s for all simulation data to arrive
            this.SimulationBehaviour = new SimulationBehaviour(new TimeSpan(0, 0, 0, 0, 1), new TimeSpan(0, 0, 10), null);
        }
    }
}
