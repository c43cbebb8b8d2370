using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// For IC these are the parameters (copied from the instrument configuration) that are used during the preflight checks
    /// </summary>
    public class PreflightSharedParameters
    {
        /// <summary>
        /// Created lazily on first access, so CellControls never returns null.
        /// </summary>
        private IDictionary<ConfigNode, int?> m_CellControls;

        /// <summary>
        /// The configured UV detector cell control mode, null is not yet fetched from the UV detector
        /// </summary>
        public int? Mode { get; set; }

        /// <summary>
        /// Maps each node to its cell control value; a null value means that value has not been
        /// fetched yet.
        /// </summary>
        public IDictionary<ConfigNode, int?> CellControls
        {
            // The first get allocates the dictionary, and later gets return the same instance so
            // additions are kept.
            get { return m_CellControls ?? (m_CellControls = new Dictionary<ConfigNode, int?>()); }
        }

        /// <summary>
        /// The conductivity cell heater set point, null if not yet fetched
        /// </summary>
        public double? CdCellHeaterSetPoint { get; set; }

        /// <summary>
        /// The eluent component heater set point, null if not yet fetched
        /// </summary>
        public double? CompartmentHeaterSetPoint { get; set; }

        /// <summary>
        /// The column component heater set point, null if not yet fetched
        /// </summary>
        public double? ColumnHeaterSetPoint { get; set;}

        /// <summary>
        /// The flow
        /// </summary>
        public double? Flow { get; set; }

        /// <summary>
        /// A preflight message has already been issued, hence do not issue a generic preflight message if that Preflight has detected a warning/error
        /// </summary>
        public bool PreflightMsgAlreadyIssued { get; set; }
    }

    /// <summary>
    /// Extension of the PreflightSharedParameters that supports emulation mode
    /// </summary>
    public class PreflightSharedParametersV2 : PreflightSharedParameters
    {
        /// <summary>
        /// Normally, emulation mode simulates all instruments. However, there are cases where one pump should
        /// be simulated while the other should not.
        ///
        /// Example: IC AXP SymBox. The pump can be emulated, but the column and eluent heater are real and need to
        /// be checked.
        ///
        /// This functions the same as the main emulation switch, but it is specific to pump.
        /// </summary>
        public bool VirtualPump { get; set; }
    }
}
