using System;

namespace Norrato.TOFDS.GlobalObject {
    /// <summary>
    /// Dataobject to catalogue Group Match Identification Results
    /// </summary>
    [Serializable]
    public class GroupMatch {
        /// <summary>Group Name</summary>
        public string GroupName;
        /// <summary>Peak Area</summary>
        public double Area;

        /// <summary>
        /// Grid cells show ToString, so every row shows the "View" button label.
        /// </summary>
        public override string ToString() {
            // force datagrid to display view button
            return "View";
        }
    }
}
