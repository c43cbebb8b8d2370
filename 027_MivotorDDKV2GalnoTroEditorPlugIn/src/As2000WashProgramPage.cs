/*
 * Builds a WinForms page for the sampler's wash settings: one flow panel holding a clean cycles
 * control plus pre-wash and post-wash sub-controls. The constructor probes the device symbol for
 * up to four per-solvent cycle properties named by a prefix and a letter from A to D, and creates
 * one SamplerWashControl for each prefix's list. Initialize hands the page and edit method down to
 * those sub-controls and realigns the labels. ActivatePage, driven by the main page, enables or
 * disables the panel, the sub-controls and the hosting page, writes the component's Enabled
 * setting when the method is modified and hides the page in single edit mode; it uses the page and
 * edit method stored by Initialize, so Initialize must come first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using Mivotor.DDK.V2.GalnoTro.EditorPlugIn.Properties;
using static Mivotor.DDK.V2.GalnoTro.EditorPlugIn.Properties.As2000Labels;

namespace Mivotor.DDK.V2.GalnoTro.EditorPlugIn
{
    ///<summary>
    ///  This class represents the sampler wash program page of the Brimerel As2000 Autosampler instrument method editor.
    /// 
    ///  It allows to edit wash settings for the sampler.
    ///</summary>
    public class As2000WashProgramPage : UserControl, IInitPage
    {

        ///<summary>
        ///  Sampler wash property descriptions
        ///</summary>
        internal static class As2000SamplerWash
        {
            /// <summary>
            /// Placed directly in the panel by CreateControls, which reads only PropClass and
            /// PropName from each entry.
            /// </summary>
            internal static PropDef[] Properties = new PropDef[]
            {
                new PropDef(PropertyControlClass.SimpleEdit, "CleanCycles", FlowPanelEnum.SampleWash)
            };
        }

        ///<summary>
        ///  Sampler prewash  property descriptions
        ///</summary>
        internal static class As2000SamplerPreWash
        {
            /// <summary>
            /// Passed to the pre-wash SamplerWashControl along with the per-solvent cycle list.
            /// </summary>
            internal static PropDef[] Properties = new PropDef[]
            {
                new PropDef(PropertyControlClass.SimpleEdit, "PreInjCleanVol", FlowPanelEnum.Sampling)
            };
        }

        ///<summary>
        ///  Sampler postwash  property descriptions
        ///</summary>
        internal static class As2000SamplerPostWash
        {
            internal static PropDef[] Properties = new PropDef[]
            {
                new PropDef(PropertyControlClass.SimpleEdit, "PostInjCleanVol", FlowPanelEnum.Sampling)
            };
        }

        private IEditMethod m_EditMethod;

        private IPage m_Page;

        private readonly IDevice m_Device;

        /// <summary>
        /// Null only when the device is null; otherwise holds zero to four entries, one per solvent
        /// letter whose cycle property exists on the device.
        /// </summary>
        private readonly List<WashSet> m_PreWashSet;

        private readonly List<WashSet> m_PostWashSet;

        /// <summary>
        /// Together with NumberOfSolvents this yields the letters A, B, C and D, as CreateWashSet
        /// increments the char once per solvent.
        /// </summary>
        private const char StartChar = 'A';

        private const int NumberOfSolvents = 4;

        private SamplerWashControl m_PreWashControl;

        private SamplerWashControl m_PostWashControl;

        /// <summary>
        /// Shared by CreateControls and Initialize, which both align the panel's labels.
        /// </summary>
        private readonly AdvancedControlsLayoutManager m_LayoutManager;

        private IContainer components;

        private FlowLayoutPanel flSampleWashParams;

        private SeparatorLine sepLine_SampleWash;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sampler">sampler symbol</param>
        internal As2000WashProgramPage(IDevice sampler)
        {
            // The device must be stored and InitializeComponent run before the wash lists and
            // controls are built, and the lists must exist before CreateControls, which decides
            // from their null state whether to create the sub-controls.
            m_Device = sampler;
            InitializeComponent();
            m_LayoutManager = new AdvancedControlsLayoutManager();
            // create the PreWash collection
            m_PreWashSet = CreatePreWashSetList(sampler);
            m_PostWashSet = CreatePostWashSetList(sampler);
            CreateControls();
        }

        /// <summary>
        /// IInitPage implementation. This page provides no components. It is just a container for property fields and checkboxes.
        /// </summary>
        /// <param name="page"></param>
        /// <param name="editMethod"></param>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_EditMethod = editMethod;
            m_Page = page;
            (page as IPageHelpSupport).TopicId = HelpTopics_FluidManagerPropsEditor.FluidManagerPropsEditor_Autosampler;

            // A non-null list implies the matching sub-control exists, since CreateControls uses
            // the same null test to create it.
            if (m_PreWashSet != null)
            {
                m_PreWashControl.Initialize(page, editMethod);
            }

            if (m_PostWashSet != null)
            {
                m_PostWashControl.Initialize(page, editMethod);
            }

            // Alignment is repeated here after the sub-controls have been initialized with the
            // page and edit method.
            m_LayoutManager.AlignControlsAccordingToLabels(flSampleWashParams);
        }

        private void CreateControls()
        {
            foreach (PropDef pr in As2000SamplerWash.Properties)
            {
                // Stays null for any PropClass the switch does not handle, and then nothing is
                // added.
                Control control = null;
                switch (pr.PropClass)
                {
                    case PropertyControlClass.SimpleEdit:
                        {
                            // The label text is looked up in the As2000Labels resources by the
                            // property name.
                            control = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, pr.PropName,
                                                                                                GalnoTroUtils.GetResourceString(As2000Labels.ResourceManager, pr.PropName));
                            break;
                        }
                    case PropertyControlClass.CheckBox:
                        {
                            control = AdvancedControlFactory.CreateControlledPropertyControl(m_Device, pr.PropName,
                                                                                                 GalnoTroUtils.GetResourceString(As2000Labels.ResourceManager, pr.PropName));
                            break;
                        }
                    case PropertyControlClass.LegalValues:
                        {
                            control = AdvancedControlFactory.CreateLegalValuesPropertyControl(m_Device, pr.PropName,
                                                                                                GalnoTroUtils.GetResourceString(As2000Labels.ResourceManager, pr.PropName));
                            break;
                        }
                }

                if (control != null)
                {
                    flSampleWashParams.Controls.Add(control);
                }
            }


            if (m_PreWashSet != null)
            {
                // Created whenever the list is non-null, even if no solvent property was found and
                // the list is empty.
                m_PreWashControl = new SamplerWashControl(
                    m_PreWashSet,
                    new List<PropDef>(As2000SamplerPreWash.Properties),
                    m_Device,
                    PreWashSettingsCaption)
                { Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
                flSampleWashParams.Controls.Add(m_PreWashControl);
            }

            if (m_PostWashSet != null)
            {
                m_PostWashControl = new SamplerWashControl(
                    m_PostWashSet,
                    new List<PropDef>(As2000SamplerPostWash.Properties),
                    m_Device,
                    PostWashSettingsCaption)
                { Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
                flSampleWashParams.Controls.Add(m_PostWashControl);
            }

            m_LayoutManager.AlignControlsAccordingToLabels(flSampleWashParams);
        }

        /// <summary>
        /// Enables or disables the panel, each existing sub-control and the hosting page; called
        /// from the main page each time the injector selection changes.
        /// </summary>
        internal void ActivatePage(bool activate)
        {
            flSampleWashParams.Enabled = activate;

            if (m_PreWashControl != null)
            {
                m_PreWashControl.ActivatePage(activate);
            }

            if (m_PostWashControl != null)
            {
                m_PostWashControl.ActivatePage(activate);
            }

            // The component's Enabled setting is written only for a modified method; unlike the
            // main page, the UpdateScript flag of the selection event plays no part here.
            if (m_EditMethod != null && m_EditMethod.Modified)
            {
                m_Page.Component.Enabled = activate;
            }

            m_Page.Enabled = activate;

            // m_EditMethod is read without a null check here, so Initialize must have run before
            // this is called.
            if (m_EditMethod.Mode == EditMode.Single)
            {
                m_Page.Visible = activate;
            }
        }

        /// <summary>
        /// Creates a list of prewash items supported by the device
        /// </summary>
        private List<WashSet> CreatePreWashSetList(ISymbol sampler)
        {
            return CreateWashSet(sampler, "PreInjCleanCyc");
        }

        /// <summary>
        /// Creates a list of postwash items supported by the device
        /// </summary>
        private List<WashSet> CreatePostWashSetList(ISymbol sampler)
        {
            return CreateWashSet(sampler, "PostInjCleanCyc");
        }

        /// <summary>
        /// For the prefix PreInjCleanCyc it probes PreInjCleanCycA to PreInjCleanCycD; if the
        /// device has only A and C, the list holds two WashSets named "A" and "C" with those
        /// property names, each labeled with the CleanCycle resource text.
        /// </summary>
        private List<WashSet> CreateWashSet(ISymbol dev, string propertyNamePrefix)
        {
            if (dev == null)
            {
                return null;
            }

            List<WashSet> washs = new List<WashSet>(NumberOfSolvents);
            char ch = StartChar;
            for (int i = 0; i < NumberOfSolvents; i++)
            {
                IProperty def = dev.Child(propertyNamePrefix + ch) as IProperty;
                if (def != null)
                {
                    // ch + string.Empty turns the letter into a one-character string used as the
                    // WashSet name.
                    washs.Add(new WashSet(ch + string.Empty, propertyNamePrefix + ch, PropertyControlClass.SimpleEdit, CleanCycle));
                }
                ch++;
            }
            return washs;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The separator line is added first, so the controls added later by CreateControls flow
        /// below it; layout is suspended until all resources are applied.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(As2000WashProgramPage));
            flSampleWashParams = new FlowLayoutPanel();
            sepLine_SampleWash = new SeparatorLine();
            flSampleWashParams.SuspendLayout();
            SuspendLayout();

            flSampleWashParams.Controls.Add(sepLine_SampleWash);
            resources.ApplyResources(flSampleWashParams, "flSampleWashParams");
            flSampleWashParams.Name = "flSampleWashParams";

            sepLine_SampleWash.BackColor = Color.Transparent;
            sepLine_SampleWash.ForeColor = SystemColors.Desktop;
            sepLine_SampleWash.LineColor = Color.LightGray;
            resources.ApplyResources(sepLine_SampleWash, "sepLine_SampleWash");
            sepLine_SampleWash.Name = "sepLine_SampleWash";
            sepLine_SampleWash.TabStop = false;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(flSampleWashParams);
            Name = "As2000WashProgramPage";
            flSampleWashParams.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
