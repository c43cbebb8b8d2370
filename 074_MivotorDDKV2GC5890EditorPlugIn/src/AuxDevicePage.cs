/*
 * Builds a settings page for an auxiliary device. The page shows a controlled nominal temperature
 * setting, or a nominal pressure setting when that cannot be made, and hides itself when the
 * device offers neither. The constructor that takes a device makes this choice once. Initialize,
 * called later by the host, stores the host page and applies the result. ShowPageInWizard and
 * PageEnabled change the host page only when the page was not deactivated during construction, and
 * both rely on Initialize having stored the page.
 */
namespace Mivotor.DDK.V2.GC5890.EditorPlugIn {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Mivotor.Torrerix.Help;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
    using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    public class AuxDevicePage : UserControl, IInitPage, IGcPage {

        #region Private member
        /// <summary>
        /// Set only by the constructor that takes a device; with the parameterless constructor it
        /// stays null, and DeviceName returns an empty string in that case.
        /// </summary>
        private readonly IDevice m_Device;
        private IPage m_Page;
        /// <summary>
        /// True when neither control could be created. Initialize then hides and disables the page,
        /// and both wizard setters ignore later requests.
        /// </summary>
        private bool m_DeactivatePage;
        /// <summary>
        /// True only when the temperature control was created; IsAuxHeater reports it.
        /// </summary>
        private bool m_IsAuxHeaterPage;
        private System.ComponentModel.IContainer components;
        #endregion  

        #region Constructors

        public AuxDevicePage() {
            InitializeComponent();
        }
        /// <summary>
        /// Initializes a new instance of the AuxDevicePage class.
        /// </summary>
        /// <param name="device">The device</param>
        public AuxDevicePage(IDevice device) {
            InitializeComponent();
            m_Device = device;
            CreateControls();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Toggles both the page's component and the page itself, so m_Page must already be set by
        /// Initialize.
        /// </summary>
        private void ActivateDeactivatePage(bool state) {
            m_Page.Component.Enabled = state;
            m_Page.Enabled = state;
        }
        internal bool IsAuxHeater {
            get {
                return m_IsAuxHeaterPage;
            }
        }
        /// <summary>
        /// The factory returns null when the device lacks the needed symbols, which is what drives
        /// the fallback. For example, a device with Pressure.Nominal but no TempCtrl gets the
        /// pressure control, IsAuxHeater is false and the page stays active. With neither symbol,
        /// nothing is added and the page is marked for deactivation.
        /// </summary>
        private void CreateControls() {
            var auxHeaterControl = AdvancedControlFactory.CreateControlledPropertyControl(m_Device,
                "TempCtrl",
                "Temperature.Nominal",
                Properties.Resources.Temperature,
                Properties.Resources.TempNominal);
            if (auxHeaterControl != null) {
                Controls.Add(auxHeaterControl);
                m_IsAuxHeaterPage = true;
            } else {
                var auxPressoureControl = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device,
                    "Pressure.Nominal",
                    Properties.Resources.PressureNominal);
                if (auxPressoureControl != null) {
                        Controls.Add(auxPressoureControl);
                } else {
                        m_DeactivatePage = true;
                }
            }
        }

        #region IInitPage Members

        /// <summary>
        /// Applies the deactivation decision made in CreateControls, so a page without controls is
        /// hidden and disabled as soon as the host initializes it.
        /// </summary>
        void IInitPage.Initialize(IPage page, IEditMethod editMethod) {
            var helpSupport = page as IPageHelpSupport;
            if (helpSupport != null)
                helpSupport.TopicId = HelpTopicId.AuxDevicePage;
            m_Page = page;
            page.Visible = !m_DeactivatePage;
            page.Enabled = !m_DeactivatePage;
        }

        #endregion

        #region IGcPage Members

        [Browsable(false)]
        public string DeviceName {
            get {
                if (m_Device == null)
                    return string.Empty;
                return m_Device.Name;
            }
        }

        [Browsable(false)]
        public int? GcSide {
            get { return m_Device.GetGcSideAttributeValue(); }
        }

        [Browsable(false)]
        public bool ShowPageInWizard {
            // Does nothing before Initialize or on a deactivated page; otherwise it enables and
            // shows, or disables and hides, the page together.
            set {
                if (!m_DeactivatePage) {
                    if(m_Page != null) {
                        ActivateDeactivatePage(value);
                        m_Page.Visible = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the device
        /// </summary>
        [Browsable(false)]
        public IDevice Device {
            get {
                return m_Device;
            }
        }

        [Browsable(false), Obsolete()]
        public bool PageEnabled {
            // Unlike ShowPageInWizard, this changes only enablement and leaves visibility as it
            // is.
            set {
                if (!m_DeactivatePage) {
                    ActivateDeactivatePage(value);
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AuxDevicePage));
            this.SuspendLayout();
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AuxDevicePage";
            this.ResumeLayout(false);
        }
        #endregion

        #endregion  
    }
}
