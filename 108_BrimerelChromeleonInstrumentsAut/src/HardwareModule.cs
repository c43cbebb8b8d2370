using System.Collections.Generic;

namespace Brimerel.Chromeleon.Instruments.AutoConfiguration
{
    /// <summary>
    /// A HardwareModule is a more general kind of driver instance that could be either individual or shared and contains its driver ID, module ID, and auto configuration ID(s)
    /// </summary>
    internal class HardwareModule
    {
        /// <summary>
        /// All members are private and both constructors are private, so no instance can be made
        /// from outside this class.
        /// </summary>
        private string m_driverID;
        private string m_moduleID;
        private IList<string> m_autoconfigIDs;

        /// <summary>
        /// Constructor to create a hardware module for a non-shared driver instance
        /// </summary>
        /// <param name="driverID">Driver ID</param>
        /// <param name="moduleID">Module ID</param>
        /// <param name="autoConfigID">Auto configuration ID</param>
        private HardwareModule(string driverID, string moduleID, string autoConfigID) : this(driverID, moduleID, new List<string>())
        {
            // Runs after the chained constructor, which has already stored a new list, so the
            // single ID always lands in a fresh list even if it is null.
            m_autoconfigIDs.Add(autoConfigID);
        }

        /// <summary>
        /// Constructor to create a hardware module for a shared driver instance
        /// </summary>
        /// <param name="driverID">Driver ID</param>
        /// <param name="moduleID">Module ID</param>
        /// <param name="autoConfigIDs">Auto configuration IDs</param>
        private HardwareModule(string driverID, string moduleID, IList<string> autoConfigIDs)
        {
            m_driverID = driverID;
            m_moduleID = moduleID;
            if (autoConfigIDs != null)
            {
                // The given list is kept by reference, so later changes by the caller alter
                // IsShared.
                m_autoconfigIDs = autoConfigIDs;
            }
            else
            {
                m_autoconfigIDs = new List<string>();
            }
        }

        /// <summary>
        /// Gets the driver ID
        /// </summary>
        private string DriverID
        {
            get { return m_driverID; }
        }

        /// <summary>
        /// Gets the module ID
        /// </summary>
        private string ModuleID
        {
            get { return m_moduleID; }
        }

        /// <summary>
        /// Gets a list of auto configuration IDs
        /// </summary>
        private IList<string> AutoconfigIDs {
            get { return m_autoconfigIDs; }
        }

        /// <summary>
        /// Gets a value indicating whether this driver instance is shared or not
        /// </summary>
        private bool IsShared
        {
            get
            {
                // Shared means more than one auto configuration ID; an empty list counts as not
                // shared.
                return m_autoconfigIDs.Count > 1;
            }
        }
    }
}
