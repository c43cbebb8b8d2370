/*
 * Hosts the DDK's gradient editing component for one pump and registers it as a method-editor
 * page. The full constructor creates a pump description from the plug-in's pump subsystem and adds
 * it to that subsystem's pump list. It then wraps the description in the gradient component and
 * registers the page with the wizard and the editor view, where it becomes the default page.
 * Initialize hands the page and edit method to the gradient component and subscribes to page-enter
 * events, which decide whether empty gradient cells are accepted.
 */
using System;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.Bravino.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.Bravino.EditorPlugIn
{
    public class PumpGradientPage : UserControl, IInitPage
    {
        private readonly Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PumpGradientPage m_GradientPageControl;
        private IPage m_Page;
        private bool m_PageEnabled;
        #region Control Initialization

        /// <summary>
        /// Builds only the designer layout: the gradient component stays null and no page is
        /// registered.
        /// </summary>
        public PumpGradientPage()
        {
            InitializeComponent();
        }

        public PumpGradientPage(IEditorPlugIn plugIn, IDeviceModel deviceModel, IDevice pumpDevice, IEditorDeviceView editorView)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            if (plugIn == null)
                throw (new ArgumentNullException("plugIn"));
            if (pumpDevice == null)
                throw (new ArgumentNullException("pumpDevice"));
            if (deviceModel == null)
                throw (new ArgumentNullException("deviceModel"));
            if (editorView == null)
                throw (new ArgumentNullException("editorView"));

            // The description is added to the subsystem's pump list and is also passed to the
            // gradient component below.
            IPumpDescription pumpDescription = plugIn.System.PumpSubsystem.CreatePumpDescription(pumpDevice);
            plugIn.System.PumpSubsystem.Pumps.Add(pumpDescription);

            m_GradientPageControl = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PumpGradientPage(pumpDescription);
            m_PageEnabled = true;

            m_GradientPageControl.TabIndex = 0;
            // Docked to fill, so the gradient component takes this control's whole client area.
            m_GradientPageControl.Dock = DockStyle.Fill;

            Controls.Add(m_GradientPageControl);

            IPage dialogPage = deviceModel.CreatePage(this, Resources.PumpGadientPageCaption, pumpDevice);
            deviceModel.WizardPages.Add(dialogPage, WizardPageOrder.Early);
            editorView.Pages.Add(dialogPage);
            // Makes this page the one the editor view shows by default.
            editorView.DefaultPage = dialogPage;
        }

        

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_Page = page;
            m_Page.Enabled = m_PageEnabled;
            // the gradient control hosted on this page edits the page's steps
            m_GradientPageControl.Initialize(page, editMethod);

            m_Page.Component.PageEnterEvent += OnPageEnterEvent;
        }

        private void OnPageEnterEvent(object sender, PageEnterArgs e)
        {
            // Empty gradient cells are allowed only when the page is entered in the Submit
            // context. Entering in any other context turns the allowance off again.
            m_GradientPageControl.AllowEmptyGradientCells = (e.Context == PageEventContext.Submit);
        }

        public bool PageEnabled { set { m_PageEnabled = value; if (m_Page != null) m_Page.Enabled = m_PageEnabled; } }


        #endregion

        #region Control Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // component initializer adds  components
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PumpGradientPage));
            this.SuspendLayout();
            // 
            // PumpGradientPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PumpGradientPage";
            this.ResumeLayout(false);

        }

        #endregion
   }
}
