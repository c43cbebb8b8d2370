using System;

namespace Norrato.TOFDS.GlobalObject {
    /// <summary>
    /// Data object containing the results of library searches.
    /// </summary>
    [Serializable]
    public class LibSearchResult {
        /// <summary>
        /// Filled by library search code; this class has no logic or checks.
        /// </summary>
        public string sName;
        public string sLib;
        public NIST_RECLOC iLibPos;
        public int iFMatch;
        public int iRMatch;
        public int iProb;
        public int iScanset;
        public bool bMatch;
    }
}
