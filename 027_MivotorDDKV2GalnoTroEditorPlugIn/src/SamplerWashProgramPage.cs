/*
 * Builds a page of device property controls grouped into pre-wash, sample-wash and post-wash
 * panels. The constructor stores the device and, from the static Injector.Properties table,
 * creates a control for each entry according to its control class, then places it in the panel its
 * FlowPanelEnum names. Each panel's labels are then aligned. Initialize, called through IInitPage,
 * stores the page and edit method and sets the help topic. ActivatePage later uses both to show,
 * hide or enable the page.
 */
using System.Windows.Forms;
using Mivotor.DDK.V2.GalnoTro.EditorPlugIn.Properties;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.GalnoTro.EditorPlugIn
{
    public partial class SamplerWashProgramPage : UserControl, IInitPage
    {
        #region Constructor

        public SamplerWashProgramPage(IDevice injector)
        {
            // Set before CreateControls, which passes m_device to every factory call.
            m_device = injector;
            InitializeComponent();
            CreateControls();
        }

        #endregion
        private IDevice m_device;
        private IEditMethod m_editMethod = null;
        private IPage m_page = null;

        #region interface IInitPage
        /// <summary>
        /// The page must implement IPageHelpSupport, because the cast result is dereferenced
        /// directly.
        /// </summary>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            this.m_editMethod = editMethod;
            this.m_page = page;
            // set context sensitive help topic
            (page as IPageHelpSupport).TopicId = HelpTopicId.TCS_AS2000_2channel_intel_EM_Program_Inj_Page;
        }

        #endregion

        #region Creation

        /// <summary>
        /// Immutable description of one control; PropName is both the device property name and the
        /// resource key for its label.
        /// </summary>
        internal struct PropDef
        {
            PropertyControlClass m_propClass;
            string m_propName;
            FlowPanelEnum m_belongsTo;

            internal PropDef(PropertyControlClass propClass, string propName, FlowPanelEnum belongsTo)
            {
                m_propClass = propClass;
                m_propName = propName;
                m_belongsTo = belongsTo;
            }

            internal PropertyControlClass PropClass
            {
                get { return m_propClass; }
            }

            internal string PropName
            {
                get { return m_propName; }
            }

            internal FlowPanelEnum BelongsTo
            {
                get { return m_belongsTo; }
            }
        }

        /// <summary>
        /// Chooses which AdvancedControlFactory method builds the control.
        /// </summary>
        internal enum PropertyControlClass
        {
            SimpleEdit,
            CheckBox,
            LegalValues,
        }

        /// <summary>
        /// Chooses which of the three flow panels receives the control.
        /// </summary>
        internal enum FlowPanelEnum
        {
            PreWash,
            SampleWash,
            PostWash
        }

        internal static class Injector //AS2000
        {
            public const string InjectCmd = "Inject";

            /// <summary>
            /// Table order sets the order within each panel: for example, the pre-wash panel gets
            /// the PreWash numeric edit first, then the PreWashVial legal-values list.
            /// </summary>
            internal static PropDef[] Properties =
            {                
                new PropDef(PropertyControlClass.SimpleEdit,"PreWash", FlowPanelEnum.PreWash),
                new PropDef(PropertyControlClass.LegalValues,"PreWashVial", FlowPanelEnum.PreWash),
                new PropDef(PropertyControlClass.SimpleEdit,"PostWash", FlowPanelEnum.PostWash),
                new PropDef(PropertyControlClass.LegalValues,"PostWashVial", FlowPanelEnum.PostWash),
                new PropDef(PropertyControlClass.SimpleEdit,"SampleWash", FlowPanelEnum.SampleWash)
            };
        }

        /// <summary>
        /// Entries whose control class or panel matches no case are skipped, because both the
        /// control and the panel must be non-null before adding.
        /// </summary>
        private void CreateControls()
        {
            foreach (PropDef elem in Injector.Properties)
            {
                Control externalControl = null;
                switch (elem.PropClass)
                {
                    case PropertyControlClass.SimpleEdit:
                        externalControl = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_device, elem.PropName, GalnoTroUtils.GetResourceString(Resources.ResourceManager, elem.PropName));
                        break;
                    case PropertyControlClass.CheckBox:
                        externalControl = AdvancedControlFactory.CreateControlledPropertyControl(m_device, elem.PropName, GalnoTroUtils.GetResourceString(Resources.ResourceManager, elem.PropName));
                        break;
                    case PropertyControlClass.LegalValues:
                        externalControl = AdvancedControlFactory.CreateLegalValuesPropertyControl(m_device, elem.PropName, GalnoTroUtils.GetResourceString(Resources.ResourceManager, elem.PropName));
                        break;
                    default:
                        break;
                }
                FlowLayoutPanel flPan = null;
                switch (elem.BelongsTo)
                {
                    case FlowPanelEnum.PreWash:
                        flPan = flPreWashParams;
                        break;
                    case FlowPanelEnum.PostWash:
                        flPan = flPostWashParams;
                        break;
                    case FlowPanelEnum.SampleWash:
                        flPan = flSampleWashParams;
                        break;
                    default:
                        break;
                }
                if (externalControl != null && flPan != null)
                    flPan.Controls.Add(externalControl);
            }
            // Each panel is aligned separately, after all its controls exist, so label widths line
            // up within a panel but not across panels.
            var layoutManager = new AdvancedControlsLayoutManager();
            layoutManager.AlignControlsAccordingToLabels(flPreWashParams);
            layoutManager.AlignControlsAccordingToLabels(flPostWashParams);
            layoutManager.AlignControlsAccordingToLabels(flSampleWashParams);
        }
        #endregion

        #region methods

        /// <summary>
        /// Requires Initialize first, since m_editMethod and m_page are dereferenced. Visibility
        /// follows activate only in wizard mode, and the page component is toggled only for a
        /// modified method. The page and all three panels are always toggled.
        /// </summary>
        internal void ActivatePage(bool activate)
        {
            if (m_editMethod.Mode == EditMode.Wizard)
                m_page.Visible = activate;
            if (m_editMethod != null && m_editMethod.Modified)
                m_page.Component.Enabled = activate;
            m_page.Enabled = activate;

            this.flPreWashParams.Enabled = activate;
            this.flPostWashParams.Enabled = activate;
            this.flSampleWashParams.Enabled = activate;
        }
        #endregion
    }
}
