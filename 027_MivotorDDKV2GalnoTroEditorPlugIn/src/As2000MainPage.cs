/*
 * Builds a WinForms page with two flow panels of autosampler settings, sampling and injection,
 * each filled with controls generated from a static list of property definitions against the
 * device symbol taken from the plug-in. The page subscribes to the injector component's device
 * selection event and enables or disables itself, both panels and a linked wash program page
 * according to whether the injector is selected. The handler relies on the page and edit method
 * stored by Initialize, and SetWashProgramPage links the wash page so its state follows this one.
 * In single edit mode the page is also hidden while the injector is deselected.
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

namespace Mivotor.DDK.V2.GalnoTro.EditorPlugIn
{
    ///<summary>
    ///  This class represents the main page of the Brimerel As2000 Autosampler instrument method editor. 
    ///  It allows to edit autosampler specific settings for the different instrument methods.
    ///</summary>
    public class As2000MainPage : UserControl, IInitPage
    {
        ///<summary>
        ///  Property name constants for the Brimerel As2000 Autosampler.
        ///</summary>
        internal static class As2000Sampler
        {
            /// <summary>
            /// Property name constants; InjectMethod, InternalStdVol and IntStdVial repeat names
            /// that also appear as literals in InjectProperties below.
            /// </summary>
            public const string InjectCmd = "Inject";

            public const string InjectMethod = "InjectMethod";

            public const string InternalStdVol = "InternalStdVol";

            public const string IntStdVial = "IntStdVial";

            ///<summary>
            ///  Sampling properties to build advanced property controls.
            ///</summary>
            internal static List<AdvancedPropertyControlDefinition> SamplingProperties = new List<AdvancedPropertyControlDefinition>
            {
                new AdvancedPropertyControlDefinition("AirAspirationMode", As2000Labels.AirAspirationMode, ControlType.StandardComboBox),
                new AdvancedPropertyControlDefinition("AirVolume", As2000Labels.AirVolume, ControlType.PhysicalQuantitiesEdit),
                new AdvancedPropertyControlDefinition("AspirationSpeed", As2000Labels.AspirationSpeed, ControlType.PhysicalQuantitiesEdit),
                new AdvancedPropertyControlDefinition("FillingVolume", As2000Labels.FillingVolume, ControlType.PhysicalQuantitiesEdit),
                new AdvancedPropertyControlDefinition("RelAirVol", As2000Labels.RelAirVol, ControlType.PhysicalQuantitiesEdit)
            };

            ///<summary>
            ///  Inject properties to build advanced property controls.
            ///</summary>
            internal static List<AdvancedPropertyControlDefinition> InjectProperties = new List<AdvancedPropertyControlDefinition>
            {
                new AdvancedPropertyControlDefinition("PreInjDelayTime", As2000Labels.PreInjDelayTime, ControlType.PhysicalQuantitiesEdit),
                new AdvancedPropertyControlDefinition("PostInjDelayTime", As2000Labels.PostInjDelayTime, ControlType.PhysicalQuantitiesEdit),
                new AdvancedPropertyControlDefinition("InjectionSpeed", As2000Labels.InjectionSpeed, ControlType.PhysicalQuantitiesEdit),
                new AdvancedPropertyControlDefinition("InjectMethod", As2000Labels.InjectMethod, ControlType.StandardComboBox),
                new AdvancedPropertyControlDefinition("InternalStdVol", As2000Labels.InternalStdVol, ControlType.PhysicalQuantitiesEdit),
                new AdvancedPropertyControlDefinition("IntStdVial", As2000Labels.IntStdVial, ControlType.PhysicalQuantitiesEdit),
                new AdvancedPropertyControlDefinition("Injector", As2000Labels.Injector, ControlType.StandardComboBox),
                new AdvancedPropertyControlDefinition("PullUpCount", As2000Labels.PullUpCount, ControlType.PhysicalQuantitiesEdit),
                new AdvancedPropertyControlDefinition("PullUpDelayTime", As2000Labels.PullUpDelayTime, ControlType.PhysicalQuantitiesEdit),
                new AdvancedPropertyControlDefinition("InjectSync", As2000Labels.InjectSync, ControlType.StandardComboBox)
            };
        }

        /// <summary>
        /// The plug-in's symbol cast to IDevice, so it is null when that symbol is not a device;
        /// the selection handler checks for null before choosing to write the script.
        /// </summary>
        private readonly IDevice m_Device;

        private IEditMethod m_EditMethod;

        private IPage m_Page;

        private As2000WashProgramPage m_WashProgramPage;

        /// <summary>
        /// Tracks whether the injector device is selected and raises the selection event this page
        /// reacts to.
        /// </summary>
        private readonly BasicInjectorComponent m_BasicInjectorComponent;

        private IContainer components;

        private FlowLayoutPanel flInjectionParams;

        private FlowLayoutPanel flSamplingParams;

        private SeparatorLine sepLine_Injecting;

        private SeparatorLine sepLine_Sampling;

        /// <summary>
        /// The handler is attached before the panels exist, and CreateControls must follow
        /// InitializeComponent because it adds to the flow panels created there.
        /// </summary>
        public As2000MainPage(IEditorPlugIn plugIn, IDeviceModel deviceModel)
        {
            m_Device = plugIn.Symbol as IDevice;
            m_BasicInjectorComponent = new BasicInjectorComponent(deviceModel, m_Device);
            m_BasicInjectorComponent.InjectorDevice.OnApplyDeviceSelection += InjectorDevices_OnApplyInjectorSelection;

            InitializeComponent();

            // Stays null until SetWashProgramPage is called, so ActivatePage changes only this
            // page until then.
            m_WashProgramPage = null;

            CreateControls();
        }

        /// <summary>
        /// This page provides no components. It is just a container for property fields and checkboxes.
        /// </summary>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            // Kept for ActivatePage and the selection handler, which use m_Page without a null
            // check, so this must run before any selection change is handled.
            m_Page = page;
            m_EditMethod = editMethod;
            (page as IPageHelpSupport).TopicId = HelpTopics_FluidManagerPropsEditor.FluidManagerPropsEditor_AS2000;
        }

        /// <summary>
        /// Links the wash page so ActivatePage forwards every enable or disable to it.
        /// </summary>
        internal void SetWashProgramPage(As2000WashProgramPage page)
        {
            m_WashProgramPage = page;
        }

        private void CreateControls()
        {
            // The new controls are added after the separator line that InitializeComponent put in
            // each panel, so in the flow order they appear below it.
            var sampleControls = AdvancedControlFactory.TryCreate(As2000Sampler.SamplingProperties, m_Device);
            flSamplingParams.Controls.AddRange(sampleControls.ToArray());

            var injectControls = AdvancedControlFactory.TryCreate(As2000Sampler.InjectProperties, m_Device);
            flInjectionParams.Controls.AddRange(injectControls.ToArray());

            // Apply AdvancedControlsLayoutManager to align controls according to their labels
            var layoutManager = new AdvancedControlsLayoutManager();
            // Alignment runs only after all controls of both panels are added, so every label in a
            // panel is taken into account.
            layoutManager.AlignControlsAccordingToLabels(flSamplingParams);
            layoutManager.AlignControlsAccordingToLabels(flInjectionParams);
        }

        /// <summary>
        /// Activate autosampler settings when an injector gets connected to the autosampler. 
        /// </summary>
        private void InjectorDevices_OnApplyInjectorSelection(object sender, DeviceSelectionChangeArgs e)
        {
            var activate = IsInjectorSelected;

            // && binds tighter than ||, so this reads (UpdateScript and device present) or (method
            // present and modified); for example UpdateScript true, m_Device null and an
            // unmodified method gives ActivatePage(activate, false), which changes only the UI.
            if (e.UpdateScript && m_Device != null || m_EditMethod != null && m_EditMethod.Modified)
            {
                // Enabled will be stored in m_Device or m_EditMethod
                ActivatePage(activate, true);
            }
            else
            {
                // Just activate page, because e.g. the last setting of Enabled is still stored in m_Device / m_EditMethod
                ActivatePage(activate, false);
            }

            // If the single instrument method editor (i.e. Custom Module) is used, this hides and disables the device settings page
            // when the device has been deselected
            if (m_EditMethod != null && m_EditMethod.Mode == EditMode.Single)
            {
                // Hide and disable this page
                m_Page.Visible = activate;
            }
        }

        /// <summary>
        /// With updateScript the Enabled value is written to the page's component as the stored
        /// setting; without it only the page and panels change, and in both cases the state is
        /// forwarded to the linked wash page.
        /// </summary>
        private void ActivatePage(bool activate, bool updateScript)
        {
            // Update Enabled property of XXX_Autosampler dependend on selection of XXX_Injector
            if (updateScript) 
                {
                m_Page.Component.Enabled = activate;
            }

            m_Page.Enabled = activate;
            flInjectionParams.Enabled = activate;
            flSamplingParams.Enabled = activate;

            // The wash page's ActivatePage reads its own page and edit method, so it must have
            // been initialized before this call.
            if (m_WashProgramPage != null)
            {
                m_WashProgramPage.ActivatePage(activate);
            }
        }

        /// <summary>
        /// Check whether the injector device is selected
        /// </summary> 
        private bool IsInjectorSelected => m_BasicInjectorComponent != null && m_BasicInjectorComponent.InjectorDevice.Selected;

        /// <summary>
        /// Only the designer container is disposed here; child controls go through the base
        /// UserControl disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, positions and texts come from the resources applied per control, while layout is
        /// suspended until all of them are set.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(As2000MainPage));
            flInjectionParams = new FlowLayoutPanel();
            sepLine_Injecting = new SeparatorLine();
            flSamplingParams = new FlowLayoutPanel();
            sepLine_Sampling = new SeparatorLine();
            flInjectionParams.SuspendLayout();
            flSamplingParams.SuspendLayout();
            SuspendLayout();

            resources.ApplyResources(flInjectionParams, "flInjectionParams");
            flInjectionParams.Controls.Add(sepLine_Injecting);
            flInjectionParams.Name = "flInjectionParams";

            resources.ApplyResources(sepLine_Injecting, "sepLine_Injecting");
            sepLine_Injecting.BackColor = Color.Transparent;
            sepLine_Injecting.ForeColor = SystemColors.Desktop;
            sepLine_Injecting.LineColor = Color.LightGray;
            sepLine_Injecting.Name = "sepLine_Injecting";
            sepLine_Injecting.TabStop = false;

            resources.ApplyResources(flSamplingParams, "flSamplingParams");
            flSamplingParams.Controls.Add(sepLine_Sampling);
            flSamplingParams.Name = "flSamplingParams";

            resources.ApplyResources(sepLine_Sampling, "sepLine_Sampling");
            sepLine_Sampling.BackColor = Color.Transparent;
            sepLine_Sampling.ForeColor = SystemColors.Desktop;
            sepLine_Sampling.LineColor = Color.LightGray;
            sepLine_Sampling.Name = "sepLine_Sampling";
            sepLine_Sampling.TabStop = false;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(flSamplingParams);
            Controls.Add(flInjectionParams);
            Name = "As2000MainPage";
            flInjectionParams.ResumeLayout(false);
            flSamplingParams.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
