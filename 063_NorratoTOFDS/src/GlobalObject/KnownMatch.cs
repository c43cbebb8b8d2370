using System;

namespace Norrato.TOFDS.GlobalObject {
    /// <summary>
    /// Dataobject to catalogue Known Peak Match Results
    /// </summary>
    [Serializable]
    public class KnownMatch {
        /// <summary>Retention Time (secs.)</summary>
        public double dRT;
        /// <summary>Libaries Searched</summary>
        public string sLibs;
        /// <summary>All Matches</summary>
        public LibSearchResult[] arrMatches;
        /// <summary>Peak Area</summary>
        public double Area;
        /// <summary>Peak Height</summary>
        public double Height;
        /// <summary>Peak Width</summary>
        public double Width;


        /// <summary>
        /// Grid cells show ToString, so every row shows "View" instead of the type name.
        /// </summary>
        public override string ToString() {
            // force datagrid to display view button
            return "View";
        }
    }
}
