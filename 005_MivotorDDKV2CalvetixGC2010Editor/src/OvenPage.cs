using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.Grid.GcRampGrid;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin.Properties;

namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
    /// <summary>
    /// This class defines the GC page.
    /// </summary>
    public class OvenPage : UserControl, IInitPage, IGcPage
    {
        #region Fields / Constructors

        private readonly IDevice m_Device;
        /// <summary>
        /// Created with the page but given its description only in Initialize.
        /// </summary>
        private readonly GcRampComponent m_RampComponent = new GcRampComponent
                                                       {
                                                           Dock = DockStyle.Fill
                                                       };

        private IPage m_Page;
        private bool m_PageEnabled = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="OvenPage"/> class.
        /// </summary>
        /// <param name="device">The device.</param>
        public OvenPage(IDevice device)
        {
            // Must run first: it creates splitContainer1, which CreateControls fills.
            InitializeComponent();
            // Assigned before CreateControls, which reads it to bind the property controls.
            m_Device = device;
            CreateControls();
        }

        #endregion

        #region Private methods

        private void CreateControls()
        {
            var layout = new FlowLayoutPanel
                         {
                             Dock = DockStyle.Fill,
                             FlowDirection = FlowDirection.TopDown
                         };

            splitContainer1.Panel1.Controls.Add(layout);
            layout.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "EquilibrationTime", Resources.EquilibrationTime));
            // The timeout control is only added when the device exposes a PrepRunTimeout symbol,
            // so the page also fits devices without it.
            if (m_Device.Child("PrepRunTimeout") != null)
            {
                layout.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "PrepRunTimeout", Resources.PrepRunTimeout));
            }

            layout.Controls.Add(new PropertyStepCheckBox
                                {
                                    SymbolPath = "CRG",
                                    Text = Resources.CRG
                                });

            splitContainer1.Panel2.Controls.Add(m_RampComponent);
            // Runs after all labelled controls are added, because the widest label is measured
            // over what is present now. A control added later would not be aligned.
            MyAdvancedControlsLayoutManager.AlignControlsAccordingToLabels(this);
        }

        #endregion

        #region Methods / Properties from SuperClass/Interfaces

        /// <summary>
        /// Initializes the Page.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="editMethod">The method.</param>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            // Setting helpId for the whole document
            if (page is IPageHelpSupport)
            {
                (page as IPageHelpSupport).TopicId = HelpTopicIds.ClickHelpTopic_2SRFZE;
            }

            // Kept so that PageEnabled and ShowPageInWizard can act on it. Before Initialize, both
            // setters do nothing.
            m_Page = page;

            // The ramp grid gets exactly one description, built for this device, with its wizard
            // default ramp type set to gas flow.
            GcRampDescription description = GcRampDescription.CreateDefaultTemperatureRampDescription(m_Device);
            description.DefaultWizardRampType = RampTypes.GasFlow;
            m_RampComponent.Initialize(page.Component, new[]
                                                       {
                                                           description
                                                       });
        }

        /// <summary>
        /// Gets the device.
        /// </summary>
        public IDevice Device
        {
            get
            {
                return m_Device;
            }
        }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        public string DeviceName
        {
            get
            {
                // A null device gives an empty name rather than an exception.
                if (m_Device == null)
                {
                    return string.Empty;
                }

                return m_Device.Name;
            }
        }

        /// <summary>
        /// Gets the side to which this page belongs.
        /// If side = null, page is valid for east and west.
        /// </summary>
        /// <value>The side.</value>
        public int? GcSide
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Sets a value indicating whether [page is enabled].
        /// </summary>
        public bool PageEnabled
        {
            set
            {
                if (m_Page != null)
                {
                    m_PageEnabled = value;
                    m_Page.Enabled = value;
                }
            }
        }

        /// <summary>
        /// Sets a value indicating whether [show page in wizard].
        /// This parameter takes effect only for the wizard, otherwise it has no effect.
        /// </summary>
        public bool ShowPageInWizard
        {
            set
            {
                if (m_Page != null)
                {
                    // Hiding the page also disables it, and showing it enables it again,
                    // unless PageEnabled was set to false.
                    m_Page.Enabled = value && m_PageEnabled;
                    m_Page.Visible = value;
                }
            }
        }

        #endregion

        #region From here only necessary for VS / Generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // Runs whether or not disposing is true.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OvenPage));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // OvenPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "OvenPage";
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private IContainer components;
        private SplitContainer splitContainer1;

        #endregion

        #endregion
    }
}
