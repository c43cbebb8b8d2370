using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.Grid.GcRampGrid;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.ZALVELOR.EditorPlugIn
{
	public partial class ColumnPage : UserControl, IInitPage, IGcPage
	{
		readonly bool m_bHasCapCtrl;
		readonly bool m_bHasPPC;
		readonly IDevice m_Carrier;

		/// <summary> Gradient for the PPC - column 1st param: flow - 2nd: press 3rd: velocity</summary>
		private GcRampComponent m_GcGradientComponent;

		private IEditorComponent m_EditorComponent;

		/// <summary> Gradient for the PPC - column 1st param: flow - 2nd: press 3rd: velocity</summary>
		private ICollection<GcRampDescription> m_Gradients;

		/// <summary> Gradient </summary>
		private GcRampDescription m_PressureGradient;

		/// <summary> Reference to host page. </summary>
		private IPage m_Page;

		/// <summary> returns the name of device (= column). </summary>
		public string DeviceName
		{
			get { return m_Carrier != null ? m_Carrier.Name : string.Empty; }
		}

		/// <summary> returns GcAttribute value for GCSIDE symbol. </summary>
		public int? GcSide
		{
			get { return GcPageHelper.GetGcSideAttributeValue(m_Carrier); }
		}

		/// <summary> set show page in PPC wizard. </summary>
		public bool ShowPageInWizard
		{
			set
			{
				ActivateDeactivatePage(value);
				if (m_Page != null)
				{
					m_Page.Enabled = value;
					m_Page.Visible = value;
				}
			}
		}

		/// <returns> returns device (column). </returns>
		public IDevice Device
		{
			get { return m_Carrier; }
		}

		/// <summary> Enabled/Disable this page. </summary>
		public bool PageEnabled
		{
			set { ActivateDeactivatePage(value); }
		}

		/// <summary> Constructor. </summary>
		public ColumnPage()
		{
			InitializeComponent();
		}

		/// <summary> Constructor. </summary>
		public ColumnPage(IDevice carrier, bool hasCapCtrl, bool hasPPC)
			: this()
		{
			m_Carrier = carrier;
			m_bHasCapCtrl = hasCapCtrl;
			m_bHasPPC = hasPPC;

			CreateControls();
		}

		private void CreateControls()
		{
			var acLayoutManager = new AdvancedControlsLayoutManager();

			// With PPC the list holds flow, then pressure, then velocity (only with capillary
			// control), matching the ramp indices 1, 0 and 2 passed to the factory methods.
			if (m_bHasPPC)
			{
				m_Gradients = new List<GcRampDescription>(3);

				// create and configure flow ramp
				var flowRampDescriptions = GcRampDescription.CreateDefaultFlowRampDescription(m_Carrier, 1, ReturnMode.Method);
				if (flowRampDescriptions != null)
				{
					flowRampDescriptions.AddSupportedRampMode(
							RampTypes.None,
							Properties.Resources.Text_Disabled,
							nameValue: ReturnMode.Method);
				}

				// add descriptions to list
				m_Gradients.Add(flowRampDescriptions);

				// create and configure pressure ramp
				m_PressureGradient = GcRampDescription.CreateDefaultPressureRampDescription(m_Carrier, 0, ReturnMode.Method);

				// Pressure shares the flow ramp's controller property, so both ramps are driven by
				// one controller.
				if ((flowRampDescriptions != null) && (m_PressureGradient != null))
				{
					m_PressureGradient.ControllerProperty = flowRampDescriptions.ControllerProperty;
				}

				// Like the flow ramp, this call is guarded against a null description.
				if (m_PressureGradient != null)
				{
					m_PressureGradient.AddSupportedRampMode(
						RampTypes.None,
						Properties.Resources.Text_Disabled,
						nameValue: ReturnMode.Method);
				}

				// add descriptions to list
				m_Gradients.Add(m_PressureGradient);

				// The checkboxes are only created here, so every later use must check
				// m_bHasCapCtrl as well.
				if (m_bHasCapCtrl)
				{
					m_capCtrlCheckbox = new CheckBox();
					// Prepare checkbox
					m_capCtrlCheckbox.SuspendLayout();
					m_capCtrlCheckbox.Text = Properties.ColumnLabels.CapCtrlMode;
					m_capCtrlCheckbox.ThreeState = false;
					m_capCtrlCheckbox.Size = m_capCtrlCheckbox.PreferredSize;
					m_capCtrlCheckbox.ResumeLayout();

					m_capCtrlCheckbox.CheckStateChanged += m_capCtrlCheckbox_CheckedChanged;

					m_vacCorrectionCheckbox = new CheckBox();
					// Prepare checkbox
					m_vacCorrectionCheckbox.SuspendLayout();
					m_vacCorrectionCheckbox.Text = Properties.ColumnLabels.VacuumCorrection;
					m_vacCorrectionCheckbox.ThreeState = false;
					m_vacCorrectionCheckbox.Size = m_vacCorrectionCheckbox.PreferredSize;
					m_vacCorrectionCheckbox.ResumeLayout();

					m_vacCorrectionCheckbox.CheckStateChanged += m_vacControlCheckbox_CheckStateChanged;

					// create advanced controls
					var advancedControlDefinitions = new List<AdvancedPropertyControlDefinition>
					{
						new AdvancedPropertyControlDefinition("Diameter", Properties.ColumnLabels.Diameter, ControlType.Numeric),
						new AdvancedPropertyControlDefinition("Length", Properties.ColumnLabels.Length, ControlType.Numeric)
					};

					var controls = AdvancedControlFactory.Create(advancedControlDefinitions, m_Carrier);
					controls.Add(m_capCtrlCheckbox);
					controls.Add(m_vacCorrectionCheckbox);

					// Each control is added at cell 0,0; the table places later controls after
					// earlier ones, so the order is diameter, length, capillary control, vacuum
					// correction.
					controls.ForEach(elem => { m_TableFlowLayout.Controls.Add(elem, 0, 0); });

					// create and configure velocity ramp
					var velocityRampDescription = GcRampDescription.CreateDefaultVelocityRampDescription(m_Carrier, 2, ReturnMode.Method);

					if ((flowRampDescriptions != null) && (velocityRampDescription != null))
					{
						velocityRampDescription.ControllerProperty = flowRampDescriptions.ControllerProperty;
					}

					if (velocityRampDescription != null)
					{
						velocityRampDescription.AddSupportedRampMode(RampTypes.None,
							Properties.Resources.Text_Disabled,
							nameValue: ReturnMode.Method);
					}

					// add descriptions to list
					m_Gradients.Add(velocityRampDescription);
				}
			}
			else if (m_Carrier.Child("FlowCtrl") != null) // insert a device settings control for flow and pressure control
			{
				var flowControl = new ControlledPropertyWithHeadlineControl(m_Carrier,
					"FlowCtrl",
					"Flow.Nominal",
					Properties.ColumnLabels.ManualFlowCtrl,
					Properties.ColumnLabels.ManualFlow,
					Properties.ColumnLabels.ManualFlowCaption);

				m_TableFlowLayout.Controls.Add(flowControl, 0, 0);
			}
			else if (m_Carrier.Child("PresCtrl") != null)
			{
				var pressControl = new ControlledPropertyWithHeadlineControl(m_Carrier,
					"PresCtrl",
					"Pressure.Nominal",
					Properties.ColumnLabels.ManualPressCtrl,
					Properties.ColumnLabels.ManualPressure,
					Properties.ColumnLabels.ManualPressureCaption);

				m_TableFlowLayout.Controls.Add(pressControl, 0, 0);
			}

			acLayoutManager.AlignControlsAccordingToLabels(m_TableFlowLayout);
		}

		public void Initialize(IPage page, IEditMethod editMethod)
		{
			(page as IPageHelpSupport).TopicId = m_bHasPPC ? HelpTopicId.CompMethodParametersGCSystemZALVELORColumn : HelpTopicId.CompMethodParametersGCSystemPKGCColumn;
			m_Page = page;
			m_EditorComponent = page.Component;

			// Page entry recomputes the "use column" state from the method each time the page is
			// shown.
			m_EditorComponent.PageEnterEvent += PageEnterEvent;

			if (m_bHasPPC)
			{
				if (m_bHasCapCtrl)
				{
					var capCtrlModeSymbol = m_Carrier.Child("CapCtrlMode") as INumericProperty;
					// The controller binds the checkbox to its method step; the instance needs no
					// reference here.
					new PropertyStepCheckBoxController(m_EditorComponent,
						m_capCtrlCheckbox,
						capCtrlModeSymbol);

					var controlSymbol = m_Carrier.Child("VacuumCorrection") as INumericProperty;
					new PropertyStepCheckBoxController(m_EditorComponent, 
						m_vacCorrectionCheckbox, 
						controlSymbol);
				}

				m_GcGradientComponent = new GcRampComponent() { Dock = DockStyle.Fill };
				// Row 1 sits below the property controls, which all share cell 0,0.
				m_TableFlowLayout.Controls.Add(m_GcGradientComponent, 0, 1);

				// configure Pressure - Ramp for PPC column
				if (m_bHasCapCtrl && m_bHasPPC)
				{
					if (m_PressureGradient != null)
					{
						// Follow-oven is added here and not in CreateControls, so it is offered
						// only with capillary control and after the other ramp modes.
						m_PressureGradient.AddSupportedRampMode(RampTypes.FollowOven,
							Properties.Resources.Text_PressureFollowOven,
							GcRampGridView.GcPressureOff,
							ReturnMode.Method);
					}
				}

				m_GcGradientComponent.Initialize(page.Component, m_Gradients);
			}
			else
			{
				// The ramp component is never created without PPC, so this removal has nothing to
				// remove.
				m_TableFlowLayout.Controls.Remove(m_GcGradientComponent);
			}
		}

		private void PageEnterEvent(object sender, PageEnterArgs e)
		{
			// When only viewing, the checkbox is hidden and treated as checked, so the page stays
			// active.
			if (m_EditorComponent.EditMethod.Mode == EditMode.ViewMethod)
			{
				checkBoUseColumn.Visible = false;
				checkBoUseColumn.Checked = true;
			}
			else
			{
				checkBoUseColumn.Visible = true;
				// In edit mode the column counts as used only if the method already contains steps
				// for this device's symbols.
				checkBoUseColumn.Checked = AdvancedControlsHelper.CheckMethodForSymbolStepsOfDevice(m_Carrier, m_EditorComponent.EditMethod);
			}

			// Called directly as well, because setting Checked to its current value does not raise
			// CheckedChanged.
			ActivateDeactivatePage(checkBoUseColumn.Checked);
		}

		/// <summary>
		/// Disable all controls in column tab, if this page not used 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void checkBoUseColumn_CheckedChanged(object sender, EventArgs e)
		{
			ActivateDeactivatePage(checkBoUseColumn.Checked);
		}

		private void m_capCtrlCheckbox_CheckedChanged(object sender, EventArgs e)
		{
			var capCtrCheckbox = sender as CheckBox;

			if (capCtrCheckbox != null)
			{
				if (capCtrCheckbox.CheckState == CheckState.Unchecked)
				{
					// If vacCorrection is checked and cap. control is unchecked set value for vac Correctin back to unchecked
					if (m_vacCorrectionCheckbox.CheckState == CheckState.Checked)
					{
						// Only corrected once the method has been modified, so loading an existing
						// method does not rewrite its stored values.
						if (m_EditorComponent.EditMethod.Modified)
						{
							// Vacuum correction depends on capillary control; turning capillary
							// control off also turns vacuum correction off.
							m_vacCorrectionCheckbox.CheckState = CheckState.Unchecked;
						}
					}
				}
			}
		}

		private void m_vacControlCheckbox_CheckStateChanged(object sender, EventArgs e)
		{
			var vacCorrCheckbox = sender as CheckBox;

			if (vacCorrCheckbox != null)
			{
				if (vacCorrCheckbox.CheckState == CheckState.Checked)
				{
					// If capCtrl is unchecked and vac. correction is checked set value for capCtrl back to checked
					if (m_capCtrlCheckbox.CheckState == CheckState.Unchecked)
					{
						if (m_EditorComponent.EditMethod.Modified)
						{
							// The reverse rule: turning vacuum correction on also turns capillary
							// control on.
							m_capCtrlCheckbox.CheckState = CheckState.Checked;
						}
					}
				}
			}
		}

		/// <summary>
		/// Enables or disables the control table, the host component and the ramp grid together;
		/// members not yet created are skipped.
		/// </summary>
		private void ActivateDeactivatePage(bool state)
		{
			m_TableFlowLayout.Enabled = state;

			// disable page
			if (m_Page != null && m_Page.Component != null)
			{
				m_Page.Component.Enabled = state;
			}

			// disable gradient
			if (m_GcGradientComponent != null)
			{
				m_GcGradientComponent.Activate(state);
			}
		}
	}
}
