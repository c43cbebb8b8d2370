using System;

namespace GC7890Client
{
    /// <summary>
    /// Detector Info
    /// </summary>
    public static class GC789DetectorInfo
    {
        /// <summary>
        /// LocationList
        /// </summary>
        public static string[] LocationList
        {
            get
            {
                return m_location;
            }
        }

        /// <summary>
        /// Number of Detector Locations in Static Table
        /// </summary>
        public static int DetectorLocations
        {
            get
            {
                return m_location.Length;
            }
        }

        /// <summary>
        /// Return Detector Location according to index
        /// </summary>
        /// <param name="index">detector index</param>
        /// <returns>Detector loaction</returns>
        public static string LocationStrOf(int index)
        {
            // Valid indexes are 0 to 3, matching the four entries of the table.
            if (index >= 0 && index < m_location.Length)
                return m_location[index];

            throw new Exception("This detector index does not exist, index must be 0<=index<=3");
        }

        /// <summary>
        /// IndexFromLocationStr
        /// </summary>
        /// <param name="locationStr">locationStr</param>
        /// <returns>Index</returns>
        public static int? IndexFromLocationStr(string locationStr)
        {
            // Starts at 0, so text matching no location yields 0 (Front), never null; a null
            // argument throws.
            int? index = 0;
            for (int i = 0; i < m_location.Length; i++)
            {
                // Prefix match, so "Aux1_Detector" maps to index 2; order matters if one entry
                // ever becomes a prefix of another.
                if (locationStr.StartsWith(m_location[i]))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        private static string[] m_location = { "Front", 
                                 "Back", 
                                 "Aux1", 
                                 "Aux2" };

    }
}
