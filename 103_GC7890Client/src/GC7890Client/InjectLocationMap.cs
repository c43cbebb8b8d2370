using System;


namespace GC7890Client
{
    /// <summary>
    /// this class is a simple container for the friendly name to 
    /// be displayed in the GUI vs. The value used by the hardware.
    /// </summary>
    public class InjectLocationMap
    {
        /// <summary>
        /// Side number sent to the hardware: -1 means unknown, 0 front and 1 back, as set in
        /// InjectLocationHelper.
        /// </summary>
        private int m_GCSide;
        private string m_FriendlyName;

        /// <summary>
        /// constructor for this class
        /// </summary>
		public InjectLocationMap(int gcSide, string friendlyName)
            
        {
            m_GCSide = gcSide;
            m_FriendlyName = friendlyName;
        }

        /// <summary>
        /// get/set for the value used by the hardware
        /// </summary>
        public int GUI_GCSide
        {
            get { return m_GCSide; }
            set { m_GCSide = value; }
        }

        /// <summary>
        /// get/set for the friendly name used by the GUI
        /// </summary>
        public string GUI_FriendlyName
        {
            get { return m_FriendlyName; }
            set { m_FriendlyName = value; }
        }
    }

    /// <summary>
    /// this class contains an array of InjectLocationMaps.
    /// It is a singleton, created at initialization time and
    /// independent of the GUI/GC.
    /// </summary>
    public static class InjectLocationHelper
    {
        // array of InjectLocationMap
        private static InjectLocationMap[] m_InjectLocationMap;

        /// <summary>
        /// Get method for the InjectLocationMap array
        /// </summary>
        public static InjectLocationMap[] InjectLocationMap
        {
            get { return m_InjectLocationMap; }
        }

        /// <summary>
        /// Class constructor, initializes the InjectLocationMap with the
        /// mappings and stores it away in a static variable.
        /// </summary>
        static InjectLocationHelper()
        {
            // Display names come from project resources, so the text follows whatever culture
            // those resources resolve to.
            m_InjectLocationMap = new InjectLocationMap[3];

            m_InjectLocationMap[0] = new InjectLocationMap(-1, GC7890Client.Properties.Resources.GASVALVE_LOCATION_UNKNOWN);
            m_InjectLocationMap[1] = new InjectLocationMap(0, GC7890Client.Properties.Resources.GASVALVE_LOCATION_FRONT);
            m_InjectLocationMap[2] = new InjectLocationMap(1, GC7890Client.Properties.Resources.GASVALVE_LOCATION_BACK);
        } // end static constructor 

        /// <summary>
        /// Translate a location number to a GUI string
        /// </summary>
        public static string GetTranslation(int location)
        {
            // A side number with no entry, for example 2, returns an empty string instead of
            // throwing.
            string retval = string.Empty;
            // Linear search that returns the first match, so the side numbers in the table must
            // stay unique.
            foreach (InjectLocationMap check in m_InjectLocationMap)
            {
                if (check.GUI_GCSide == location)
                {
                    retval = check.GUI_FriendlyName;
                    break;
                }
            }
            return retval;
        }

    } // end class

} // end namespace
