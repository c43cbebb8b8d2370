/*
 * Callback type for communication packages, plus two plain field bags that configure performance
 * interval and wear-part counter entries.
 */
using System;
using System.Windows.Forms;
using Mivotor.Torrerix.Symbols;
using CmHelpManager;
using CmSymbols;

namespace Brimerel.Vanquish.Utils
{
    public delegate void VanquishCommandCallback(VanquishCommPackage cmd);

    #region PerfCounter_HelpStructs

    public struct PerformanceIntervalConfig
    {
        /// <summary>
        /// In a default instance, every string field here is null.
        /// </summary>
        public string serviceIdentifier, resetCmdName, resetCmdHelp, resetCmdInternalName;
        public string structName, structHelp, structInternalName;
        /// <summary>
        /// In a default instance, factor is 0.
        /// </summary>
        public double factor;
        public bool canUpdateLimits;
        public string additionalMessage;
    }

    public struct PerformanceCounterConfig
    {
        public string wearPart, resetCmdName, resetCmdHelp, resetCmdInternalName;
        public string structName, structHelp, structInternalName, lastDateName, lastDateHelp;
        public string checkedPropertyInternalName;
        public double factor;
        /// <summary>
        /// The attribute covers only the following field, keeping the non-CLS-compliant counter
        /// type off the rest of the struct.
        /// </summary>
        [CLSCompliant(false)]
        public CmHelpers.PredPerfCounterType type;
    }

    #endregion
}
