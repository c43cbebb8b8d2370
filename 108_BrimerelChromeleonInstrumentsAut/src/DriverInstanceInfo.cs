using System.Collections.Generic;
using System.Linq;

namespace Brimerel.Chromeleon.Instruments.AutoConfiguration
{
    /// <summary>
    /// The DriverInstanceInfo provides all relevant information of a CDS driver instance configured in the Chromeleon configuration tree
    /// </summary>
    public class DriverInstanceInfo
    {
        /// <summary>
        /// Keys must be unique, so one instrument appears at most once per driver instance.
        /// </summary>
        private IDictionary<string, string> m_autoconfigIDs; // key -> instrument name, value -> auto configuration ID where the key refers to the instruments that belong to a driver instance

        /// <summary>
        /// Constructor to create a driver instance info for a non-shared driver instance
        /// </summary>
        /// <param name="driverID">Driver ID</param>
        /// <param name="moduleID">Module ID</param>
        /// <param name="autoConfigID">Auto configuration ID</param>
        /// <param name="instrumentName">Instrument name</param>
        /// <param name="isInitialized">Driver instance is initialized (true) or not</param>
        public DriverInstanceInfo(string driverID, string moduleID, string autoConfigID, string instrumentName, bool isInitialized)
        {
            this.DriverID = driverID;
            this.ModuleID = moduleID;
            this.IsInitialized = isInitialized;
            this.m_autoconfigIDs = new Dictionary<string, string>();
            // Add throws on a null instrumentName.
            this.m_autoconfigIDs.Add(instrumentName, autoConfigID);
        }

        /// <summary>
        /// Constructor to create a driver instance info for a shared driver instance
        /// </summary>
        /// <param name="driverID">Driver ID</param>
        /// <param name="moduleID">Module ID</param>
        /// <param name="autoconfigIDs">Auto configuration IDs</param>
        /// <param name="isInitialized">Driver instance is initialized (true) or not</param>
        public DriverInstanceInfo(string driverID, string moduleID, IDictionary<string, string>autoconfigIDs, bool isInitialized)
        {
            this.DriverID = driverID;
            this.ModuleID = moduleID;
            this.IsInitialized = isInitialized;
            if (autoconfigIDs != null)
            {
                // The caller's dictionary is kept by reference, so later changes to it alter
                // AutoconfigIDs, InstrumentNames and IsShared.
                m_autoconfigIDs = autoconfigIDs;
            }
            else
            {
                // A null dictionary gives an instance with no instruments, which counts as not
                // shared.
                m_autoconfigIDs = new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Gets the driver ID
        /// </summary>
        public string DriverID { get; }

        /// <summary>
        /// Gets the module ID
        /// </summary>
        public string ModuleID { get; }

        /// <summary>
        /// Gets a value indicating whether this driver instance is initialized or not
        /// </summary>
        public bool IsInitialized { get; }

        /// <summary>
        /// Gets a list of all auto configuration IDs. Depending on whether it's shared or not this list might contain more than one entry
        /// </summary>
        public IList<string> AutoconfigIDs
        {
            // Returns a fresh copy on each call; changing it does not touch the instance.
            get
            {
                // Return only the values of the dictionaries
                return this.m_autoconfigIDs.Values.ToList();
            }
        }

        /// <summary>
        /// Gets a list with all instrument names of a driver instance. Depending on whether it's shared or not this list might contain more than one entry
        /// </summary>
        public IList<string> InstrumentNames
        {
            get
            {
                // Return only the keys of the dictionaries
                return this.m_autoconfigIDs.Keys.ToList();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this driver instance is shared or not
        /// </summary>
        public bool IsShared
        {
            get
            {
                // Shared means more than one instrument; zero or one entry counts as not shared.
                return m_autoconfigIDs.Count > 1;
            }
        }
    }
}
