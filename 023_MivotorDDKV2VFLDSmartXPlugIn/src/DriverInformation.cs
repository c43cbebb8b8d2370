/*
 * String constants for the driver identifier used in the plug-in's attribute and the child symbol
 * names looked up on the device and flow cell.
 */
namespace Mivotor.DDK.V2.VFLD.SmartXPlugIn
{
    static class DriverID
    {
        public const string VFLD = "Brimerel.Vanquish.FLD";
    }

    static class SymbolName
    {
        /// <summary>
        /// Joined after the device name and an underscore to name the flow cell child.
        /// </summary>
        public const string FlowCellPostfix = "FlowCell";
        public const string Temperature = "Temperature";
        public const string NominalTemp = "Temperature.Nominal";
        public const string TempCtrl = "TempCtrl";
        public const string ScanMode = "ScanMode";
        public const string EmWavelength = "EmWavelength";
        public const string AcqOn = "AcqOn";
    }
}
