/*
 * Shows a sampler's sampling and injection parameters as property controls and keeps a cold-needle
 * check box in step with the pre- and post-injection delays. The constructor resolves the device
 * symbols and creates the panels, then builds one control per entry of a static table. Initialize
 * stores the page and the edit method that the later handlers use. While the page is entered,
 * changes to delays or GcType recompute the check box. Checking the box rewrites the delay text,
 * and on validation the delay steps in the sample preparation stage are replaced to match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;

namespace Mivotor.DDK.V2.GalnoTro.EditorPlugIn
{
	/// <summary>
	/// Page with the sampling and injection parameters of the sampler.
	/// </summary>
	public class SamplerMainPage : UserControl, IInitPage
	{
        #region Main page fields

        /// <summary>
        /// Device symbol taken from the plug-in; every property control and child symbol lookup is
        /// made against it.
        /// </summary>
        private IDevice m_device;
        private SimpleNumericPropertyControl m_preDelay;
        private SimpleNumericPropertyControl m_postDelay;
        /// <summary>
        /// The check box built from the ColdNeedle entry; enter, leave and validation handlers
        /// dereference it without a null check, so the table must keep that entry.
        /// </summary>
        private CheckBox m_internalInjectMode;
        internal enum FlowPanelEnum
        {
            Sampling = 0,
            Injecting = 1
        }

        internal enum PropertyControlClass
        {
            SimpleEdit,
            CheckBox,
            LegalValues,
            Label
        }

        /// <summary>
        /// Immutable table row that says which kind of control to build, which device property it
        /// edits and which flow panel receives it.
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
                get
                {
                    return m_propClass;
                }
            }

            internal string PropName
            {
                get
                {
                    return m_propName;
                }
            }

            internal FlowPanelEnum BelongsTo
            {
                get
                {
                    return m_belongsTo;
                }
            }
        }


        // Properties that belong to the injector unit
        internal static class Injector
        {
            /// <summary>
            /// Row order is the order controls appear within each panel, because CreateControls
            /// adds them in a single forward pass.
            /// </summary>
            internal static PropDef[] Properties = new PropDef[] 
				{
                    new PropDef(PropertyControlClass.LegalValues, "DrawSpeed", FlowPanelEnum.Sampling),
					new PropDef(PropertyControlClass.SimpleEdit, "FillStrokes", FlowPanelEnum.Sampling),
					new PropDef(PropertyControlClass.SimpleEdit, "AirVolume", FlowPanelEnum.Sampling),
                    new PropDef(PropertyControlClass.LegalValues, "SampleDepth", FlowPanelEnum.Sampling),
                    new PropDef(PropertyControlClass.Label,"ColdNeedle_Label",FlowPanelEnum.Injecting),
                    new PropDef(PropertyControlClass.CheckBox, "ColdNeedle", FlowPanelEnum.Injecting),
                    new PropDef(PropertyControlClass.LegalValues, "GcType", FlowPanelEnum.Injecting),
                    new PropDef(PropertyControlClass.SimpleEdit, "PreInjDelayTime", FlowPanelEnum.Injecting),
                    new PropDef(PropertyControlClass.SimpleEdit, "PostInjDelayTime", FlowPanelEnum.Injecting),               
				};
        }

        private IEditMethod m_EditMethod;
        private IPage m_Page;
        private BasicInjectorComponent m_BasicInjectorComponent;
        /// <summary>
        /// Child symbols resolved once in the constructor; GcType may be absent on a device, which
        /// the code checks before use.
        /// </summary>
        private readonly ISymbol m_gcTypeSymbol;
        private readonly ISymbol m_preSymbol;
        private readonly ISymbol m_postSymbol; 
        private LegalValuesPropertyControl m_GcType;

        #endregion Main page fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel flInjectionParams;
        private System.Windows.Forms.FlowLayoutPanel flSamplingParams;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine sepLine_Injecting;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine sepLine_Sampling;

        /// <summary>
        /// Stays null until SetWashProgramPage is called; ActivatePage skips the wash page while it
        /// is null.
        /// </summary>
        private SamplerWashProgramPage m_washProgramPage;

		#region Construction

        public SamplerMainPage(IEditorPlugIn plugIn, IDeviceModel deviceModel)
		{
			m_device = plugIn.Symbol as IDevice;
			m_gcTypeSymbol = m_device.Child("GcType");
            m_preSymbol = m_device.Child("PreInjDelayTime");
            m_postSymbol = m_device.Child("PostInjDelayTime");
			// Subscribes before the controls exist, so a selection event raised later reaches
			// InjectorDevices_OnApplyInjectorSelection with the page already built.
			m_BasicInjectorComponent = new BasicInjectorComponent(deviceModel, m_device);
			m_BasicInjectorComponent.InjectorDevice.OnApplyDeviceSelection += new EventHandler<DeviceSelectionChangeArgs>(InjectorDevices_OnApplyInjectorSelection);

			// Must run before CreateControls, which adds controls to the flow panels created here.
			InitializeComponent();

			m_washProgramPage = null;

			CreateControls();
		}


		#endregion

		#region IInitPage Methods

		public void Initialize(IPage page, IEditMethod editMethod)
		{
			// Both are kept for the event handlers; validation and page activation dereference
			// them.
			m_Page = page;
			m_EditMethod = editMethod;

			// Register help page
			((Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions.IPageHelpSupport)page).TopicId = (Mivotor.Torrerix.Help.HelpTopicId)27300100;

			//Register page event handler;
			page.Component.PageValidationEvent += SamplerMainPageValidationEvent;
			page.Component.PageEnterEvent += SamplerMainPageEnterEvent;
			page.Component.PageLeaveEvent += SamplerMainPageLeaveEvent;
		}

		#endregion IInitPage Methods

		internal void SetWashProgramPage(SamplerWashProgramPage page)
		{
			m_washProgramPage = page;
		}

		#region Private methods
		
		/// <summary>
		/// Builds each table row's control and routes it to its panel, capturing the delay, check
		/// box and GcType controls by property name for the handlers that follow.
		/// </summary>
		private void CreateControls()
		{
            foreach (PropDef propDef in Injector.Properties)
            {
                Control ctrl = null;
                PropertyControlClass className = propDef.PropClass;

                switch (className)
                {
                    case PropertyControlClass.SimpleEdit:
						// Both delay rows are SimpleEdit; the name checks below pick them out of
						// the shared factory path.
						ctrl = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_device, propDef.PropName, GalnoTroUtils.GetResourceString(Properties.Resources.ResourceManager, propDef.PropName));
                        if (propDef.PropName.CompareTo("PreInjDelayTime") == 0)
                        {
                            m_preDelay = ctrl as SimpleNumericPropertyControl;
                        }
                        if (propDef.PropName.CompareTo("PostInjDelayTime") == 0)
                        {
                            m_postDelay = ctrl as SimpleNumericPropertyControl;
                        }
                        break;
                    case PropertyControlClass.Label:
                        // The explanatory label is created only for devices without a GcType
                        // child; otherwise ctrl stays null and nothing is added for this row.
                        if (m_device.Child("GcType") == null && propDef.PropName.CompareTo("ColdNeedle_Label") == 0)
                        {
                            Label label = new Label();
                            label.Enabled = true;
                            label.Width = 1000;
                            label.Height = 35;
                            label.Text = Properties.Resources.ColdNeedle_Label;
                            ctrl = label;

                        }
                        break;
                    case PropertyControlClass.CheckBox:
                        CheckBox ctrlCheckBox = new CheckBox();
                        ctrlCheckBox.Width = 1000;
                        ctrlCheckBox.Text = GalnoTroUtils.GetResourceString(Properties.Resources.ResourceManager, propDef.PropName);
                        ctrl = ctrlCheckBox;
                        if (propDef.PropName.CompareTo("ColdNeedle") == 0)
                        {
                            m_internalInjectMode = ctrlCheckBox;
                        }
                        break;
                    case PropertyControlClass.LegalValues:
                        ctrl = AdvancedControlFactory.CreateLegalValuesPropertyControl(m_device, propDef.PropName, GalnoTroUtils.GetResourceString(Properties.Resources.ResourceManager, propDef.PropName));
                        if (propDef.PropName.CompareTo("GcType") == 0)
                        {
                            m_GcType = ctrl as LegalValuesPropertyControl;
                        }                     
                        break;
                    default:
                        break;
                }

                // Rows whose control was not created are skipped, so the panel simply has one
                // fewer entry.
                FlowLayoutPanel flPanel = propDef.BelongsTo == FlowPanelEnum.Sampling ? flSamplingParams : flInjectionParams;
                if (ctrl != null)
                {
                    flPanel.Controls.Add(ctrl);
                }
            }

            // Align value field for all properties
			AdvancedControlsLayoutManager layoutManager = new AdvancedControlsLayoutManager();
            layoutManager.AlignControlsAccordingToLabels(flSamplingParams);
            layoutManager.AlignControlsAccordingToLabels(flInjectionParams);
        }

        private void InjectMode_CheckStateChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            UpdateDelaySettings(checkBox);
        }

        /// <summary>
        /// A checked box makes both delay fields read-only and disabled, since their values are
        /// then dictated by the inject mode; unchecking restores both.
        /// </summary>
        private void DelayEditFieldsDependentOnCheckBox(bool bChecked)
        {
            m_preDelay.SetReadOnly(bChecked);
            m_preDelay.Enabled = !bChecked;
            m_postDelay.SetReadOnly(bChecked);
            m_postDelay.Enabled = !bChecked;
        }

        /// <summary>
        /// Returns without effect if any control is missing. When checked it writes the delay text
        /// boxes: pre 0.0, or 0.1 if the GcType control currently holds 1, and post 0.0. When
        /// unchecked it only re-enables the fields and leaves their values as they are.
        /// </summary>
        private void UpdateDelaySettings(CheckBox cb)
        {
            if (cb != null && m_preDelay != null && m_postDelay != null)
            {
                DelayEditFieldsDependentOnCheckBox(cb.CheckState == CheckState.Checked);
                if (cb.CheckState == CheckState.Checked)
                {
                    m_preDelay.PropertyValueTextBox.Text = "0.0";
                    if (m_gcTypeSymbol != null && m_GcType != null)
                    {
                        INumericSymbolValue gcType = m_GcType.GetSymbolValue() as INumericSymbolValue;
                        if (gcType != null && gcType.Value.HasValue && (int)gcType.Value.Value == 1)
                        {
                            m_preDelay.PropertyValueTextBox.Text = "0.1";
                        }
                    }
                    m_postDelay.PropertyValueTextBox.Text = "0.0";
                }
            }
        }

        void GcTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateInjectModeSettings();
        }

        /// <summary>
        /// Value-change handlers are attached on each entry. The check box is synced from the
        /// current values before its CheckStateChanged handler is attached, so this first sync does
        /// not rewrite the delay text. The read-only state is then applied directly.
        /// </summary>
        private void SamplerMainPageEnterEvent(object sender, PageEnterArgs e)
        {
            m_preDelay.AttachToSymbolValueChangedEvent(PrePostInjDelayChanged);
            m_postDelay.AttachToSymbolValueChangedEvent(PrePostInjDelayChanged);

            if (m_GcType != null)
            {
                m_GcType.AttachToSymbolValueChangedEvent(GcTypeChanged);
            }
            UpdateInjectModeSettings();

            DelayEditFieldsDependentOnCheckBox(m_internalInjectMode.CheckState == CheckState.Checked);
            m_internalInjectMode.CheckStateChanged += InjectMode_CheckStateChanged;
        }

        private void SamplerMainPageLeaveEvent(object sender, PageLeaveArgs e)
        {
            // Only the check box handler is detached, so while the page is left, check-state
            // changes no longer rewrite the delays.
            m_internalInjectMode.CheckStateChanged -= InjectMode_CheckStateChanged;
        }

        /// <summary>
        /// Acts only when the box is checked and the method was modified. It replaces the delay
        /// steps in the first time step of the sample preparation stage with fresh ones, using pre
        /// 0.0 (0.1 when the stage's GcType step holds 1) and post 0.0. The same values are
        /// mirrored into the controls.
        /// </summary>
        private void SamplerMainPageValidationEvent(object sender, PageValidationArgs e)
        {
            // If internal Inject Mode - update the pre and post delay symbol for the injector
            if (m_internalInjectMode.CheckState == CheckState.Checked && m_EditMethod.Modified)
            {
                // Get the sample preparation stage
                IStage stage = m_EditMethod.Stages.GetStage(SeparationMethodStage.SamplePreparation, true);

                // Find the existing pre and post symbol steps
                List<ISymbolStep> existingPrePostStepList = new List<ISymbolStep>();
                // GcType is read from the method's own step, not from the on-page control; if no
                // such step exists, pre stays 0.0.
                IPropertyStep gcTypeStep = null;
                // Steps are only collected in this loop and removed afterwards, so the collection
                // is not changed while it is being enumerated.
                foreach (ISymbolStep existingSymbolStep in stage.TimeSteps[0].SymbolSteps)
                {
                    if (existingSymbolStep != null && existingSymbolStep.Symbol != null)
                    {
                        if (m_preSymbol == existingSymbolStep.Symbol || m_postSymbol == existingSymbolStep.Symbol)
                            existingPrePostStepList.Add(existingSymbolStep);
                    }
                    if (existingSymbolStep != null && existingSymbolStep.Symbol != null)
                    {
                        if (m_gcTypeSymbol == existingSymbolStep.Symbol)
                            gcTypeStep = existingSymbolStep as IPropertyStep;
                    }
                }

                // Remove the existing pre and post delay steps
                foreach (ISymbolStep existingPrePostStep in existingPrePostStepList)
                    existingPrePostStep.Remove();

                IPropertyStep prePropertyStep = m_EditMethod.CreateStep(m_preSymbol, m_Page.Component) as IPropertyStep;
                IPropertyStep postPropertyStep = m_EditMethod.CreateStep(m_postSymbol, m_Page.Component) as IPropertyStep;

                // Fill now all the steps
                INumericSymbolValue pre = prePropertyStep.SymbolValue as INumericSymbolValue;
                pre.Value = 0.0;

                if (m_gcTypeSymbol != null && gcTypeStep != null)
                {
                    INumericSymbolValue gcTypeVal = gcTypeStep.SymbolValue as INumericSymbolValue;
                    if (gcTypeVal != null && gcTypeVal.Value  != null && (int)gcTypeVal.Value.Value == 1)
                    {
                        pre.Value = 0.1;
                    }
                }

                // Copies the chosen value into the control's symbol so the page shows what was
                // written into the method.
                m_preDelay.GetSymbolValue().Value = pre.Value;

                INumericSymbolValue post = postPropertyStep.SymbolValue as INumericSymbolValue;
                post.Value = 0.0;

                m_postDelay.GetSymbolValue().Value = post.Value;

                stage.TimeSteps[0].SymbolSteps.Add(prePropertyStep);
                stage.TimeSteps[0].SymbolSteps.Add(postPropertyStep);
            }
        }

        /// <summary>
        /// Enables or disables the page to follow the injector selection. The page component itself
        /// is toggled only when the event asks for a script update or the method already has
        /// changes. In Setup mode the page is also shown or hidden.
        /// </summary>
        private void InjectorDevices_OnApplyInjectorSelection(object sender, DeviceSelectionChangeArgs e)
        {
            bool activate = IsInjectorSelected;

			if (e.UpdateScript || (m_EditMethod != null && m_EditMethod.Modified))
			{
				ActivatePage(activate, true);
			}
			else
			{
				ActivatePage(activate, false);
			}

			if (m_EditMethod != null && m_EditMethod.Mode == EditMode.Setup)
				m_Page.Visible = activate;	
            
        }

        /// <summary>
        /// The page, both panels and any linked wash page always follow activate; the page
        /// component follows it only when updateScript is true.
        /// </summary>
        private void ActivatePage(bool activate, bool updateScript)
        {
            if (updateScript)
            {
                m_Page.Component.Enabled = activate;
            }

            m_Page.Enabled = activate;

            flInjectionParams.Enabled = activate;
            flSamplingParams.Enabled = activate;

            if (m_washProgramPage != null)
                m_washProgramPage.ActivatePage(activate);
        }

        private void PrePostInjDelayChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateInjectModeSettings();
        }

        /// <summary>
        /// Derives the check box from the delays. With GcType 1: pre 0.1 and post 0.0 pass (0.1
        /// &lt; 0.15, 0.0 &lt; 0.05), so the delays are snapped to 0.1/0.0 and the box is checked,
        /// while pre 0.2 fails and clears it. With another or missing GcType: pre 0.04 and post 0.0
        /// pass (both &lt; 0.05), so both are snapped to 0.0 and the box is checked. A missing
        /// delay value also clears the box.
        /// </summary>
        private void UpdateInjectModeSettings()
        {
            INumericSymbolValue preValue = m_preDelay.GetSymbolValue();
            INumericSymbolValue postValue = m_postDelay.GetSymbolValue();
            INumericSymbolValue gcTypeValue = null;
            if (m_GcType != null)
            {
                gcTypeValue = m_GcType.GetSymbolValue();
            }

            if (gcTypeValue != null && gcTypeValue.Value.HasValue && (int)gcTypeValue.Value.Value == 1)
            {
                if (preValue != null && preValue.Value.HasValue && preValue.Value.Value < 0.15 &&
                  postValue != null && postValue.Value.HasValue && postValue.Value.Value < 0.05)
                {
                    m_postDelay.GetSymbolValue().Value = 0.0;
                    m_preDelay.GetSymbolValue().Value = 0.1;
                    // While the page is entered, this state change raises CheckStateChanged, which
                    // runs UpdateDelaySettings and locks the delay fields.
                    m_internalInjectMode.CheckState = CheckState.Checked;
                }
                else
                {
                    // The box is cleared only if it was checked, so no state-change event is
                    // raised when it is already clear.
                    if (m_internalInjectMode.CheckState == CheckState.Checked)
                        m_internalInjectMode.CheckState = CheckState.Unchecked;
                }           
            }
            else
            {
                if (preValue != null && preValue.Value.HasValue && preValue.Value.Value < 0.05 &&
                    postValue != null && postValue.Value.HasValue && postValue.Value.Value < 0.05)
                {
                    m_postDelay.GetSymbolValue().Value = 0.0;
                    m_preDelay.GetSymbolValue().Value = 0.0;
                    m_internalInjectMode.CheckState = CheckState.Checked;
                }
                else
                {
                    if (m_internalInjectMode.CheckState == CheckState.Checked)
                        m_internalInjectMode.CheckState = CheckState.Unchecked;
                }
            }
        }

        #endregion
        
        #region IInitPage Props

        private bool IsInjectorSelected
		{
			get
			{
				// Reports false when the injector component is missing, which deactivates the
				// page.
				return m_BasicInjectorComponent != null && m_BasicInjectorComponent.InjectorDevice.Selected;
			}
		}


		#endregion IInitPage Props

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// The components container is released only on an explicit dispose; base.Dispose runs
			// in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SamplerMainPage));
            this.flInjectionParams = new System.Windows.Forms.FlowLayoutPanel();
            this.sepLine_Injecting = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.flSamplingParams = new System.Windows.Forms.FlowLayoutPanel();
            this.sepLine_Sampling = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.flInjectionParams.SuspendLayout();
            this.flSamplingParams.SuspendLayout();
            this.SuspendLayout();
            // 
            // flInjectionParams
            // 
            this.flInjectionParams.Controls.Add(this.sepLine_Injecting);
            resources.ApplyResources(this.flInjectionParams, "flInjectionParams");
            this.flInjectionParams.Name = "flInjectionParams";
            // 
            // sepLine_Injecting
            // 
            this.sepLine_Injecting.BackColor = System.Drawing.Color.Transparent;
            this.sepLine_Injecting.ForeColor = System.Drawing.SystemColors.Desktop;
            this.sepLine_Injecting.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.sepLine_Injecting, "sepLine_Injecting");
            this.sepLine_Injecting.Name = "sepLine_Injecting";
            this.sepLine_Injecting.TabStop = false;
            // 
            // flSamplingParams
            // 
            this.flSamplingParams.Controls.Add(this.sepLine_Sampling);
            resources.ApplyResources(this.flSamplingParams, "flSamplingParams");
            this.flSamplingParams.Name = "flSamplingParams";
            // 
            // sepLine_Sampling
            // 
            this.sepLine_Sampling.BackColor = System.Drawing.Color.Transparent;
            this.sepLine_Sampling.ForeColor = System.Drawing.SystemColors.Desktop;
            this.sepLine_Sampling.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.sepLine_Sampling, "sepLine_Sampling");
            this.sepLine_Sampling.Name = "sepLine_Sampling";
            this.sepLine_Sampling.TabStop = false;
            // 
            // SamplerMainPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flSamplingParams);
            this.Controls.Add(this.flInjectionParams);
            this.Name = "SamplerMainPage";
            this.flInjectionParams.ResumeLayout(false);
            this.flSamplingParams.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #endregion  Component Designer generated code
    }
}
