using System.Linq;
using System.Windows.Forms;

using Brimerel.GCMS.Hermes.Common;

namespace Brimerel.GCMS.Hermes.Controls.Config
{
    /// <summary>
    /// Control for managing GCMS configuration
    /// </summary>
    public partial class ConfigControl : UserControl
    {
        #region Construction

        /// <summary>
        /// Creates an instance of the ConfigControl control
        /// </summary>
        public ConfigControl()
        {
            InitializeComponent();

            // Connection state is passed only to the General page.
            IsConnected = false;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Determines if the instrument is currently connected
        /// </summary>
        /// <remarks>Used by child controls to change behavior if connected/disconnected</remarks>
        public bool IsConnected
        {
            set { ctrlGeneral.IsConnected = value; }
        }

        /// <summary>
        /// Gets the currently selected page
        /// </summary>
        public Page ActivePage
        {
            get
            {
                int selectedIndex = tabControl.SelectedIndex;
                // Tab indices 0-5 map straight onto the Page enum, so reordering tabs needs the
                // enum reordered to match. SelectedIndex is -1 when no tab is selected, and that
                // gives None.
                if (selectedIndex < 0 || selectedIndex > 5) return Page.None;
                return (Page)selectedIndex;
            }
        }

        #endregion
        #region Event handlers

        private void tab_Deselected(object sender, TabControlEventArgs e)
        {
            // Leaving Inlets or Valve Oven copies every page's current edits into a new
            // HermesConfig and loads it into Detectors. This way the Detectors page reflects those
            // changes before it is shown.
            if (e.TabPage == pageInlets || e.TabPage == pageValveOven)
            {
                HermesConfig config = new HermesConfig();
                GetConfig(config);
                ctrlDetectors.SetConfig(config);
            }
        }

        #endregion
        #region Interface to main app

        /// <summary>
        /// Get configuration parameters from HermesConfig object and display them on the control
        /// </summary>
        /// <param name="config"></param>
        public void SetConfig(HermesConfig config)
        {
            foreach (TabPage page in tabControl.TabPages)
            {
                // Only the first control on each page is checked. A page whose first control is
                // not an IConfigEditor is skipped.
                IConfigEditor editor = page.Controls[0] as IConfigEditor;
                if (editor != null)
                    editor.SetConfig(config);
            }
        }

        /// <summary>
        /// Transfer values set on control to HermesConfig object
        /// </summary>
        /// <param name="config"></param>
        public void GetConfig(HermesConfig config)
        {
            // All editors write into the same object in tab order. A field committed by more than
            // one page keeps the last page's value.
            foreach (TabPage page in tabControl.TabPages)
            {
                IConfigEditor editor = page.Controls[0] as IConfigEditor;
                if (editor != null)
                    editor.CommitConfig(config);
            }
        }

        #endregion

        #region Identifiers
        /// <summary>
        /// Identifies a page on the control
        /// </summary>
        public enum Page
        {
            /// <summary>None selected</summary>
            None = -1,
            /// <summary>General page</summary>
            General,
            /// <summary>Inlets page</summary>
            Inlets,
            /// <summary>Detectors page</summary>
            Detectors,
            /// <summary>Valve Oven page</summary>
            ValveOven,
            /// <summary>Aux Control page</summary>
            AuxControl,
            /// <summary>Aux Carrier page</summary>
            AuxCarrier,
        };
        #endregion
    }
}
