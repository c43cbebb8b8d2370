/*
 * Builds the editor page for a temperature-control section and an optional cooler section of an
 * instrument method, binding its controls to symbol properties of the page's component. The
 * constructor creates and lays out the controls through InitializeComponent. The host must then
 * call Initialize, which reads those fields. Initialize groups the main section's inputs and
 * labels under an enable controller built on the temperature-control checkbox, and links the three
 * temperature text boxes through a min/max/nominal controller. It then calls
 * InitPostColumnCoolerControls, which either wires the cooler panel in code or hides it.
 */
using System.Drawing;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;

using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.TCC3x00.EditorPlugIn
{
	/// <summary>
	/// The method editor hosts this page as an IInitPage, and all binding to symbols happens in
	/// Initialize rather than in the constructor.
	/// </summary>
	public class GeneralPage : System.Windows.Forms.UserControl,Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IInitPage
	{
		/// <summary>
		/// Main-section controls; the PropertyStep text boxes, the checkbox and the range labels
		/// get their SymbolPath values, such as Temperature.Nominal or TempCtrl, in
		/// InitializeComponent.
		/// </summary>
		private System.Windows.Forms.Label m_LabelTemperature;
		private System.Windows.Forms.Label m_LabelLowerLimit;
		private System.Windows.Forms.Label m_LabelEquilibrationTime;
		private System.Windows.Forms.Label m_LabelReadyTempDelta;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox m_TempControlCheckBox;
		private System.Windows.Forms.Label m_LabelUpperLimit;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_TextBoxEquilibrationTime;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_TextBoxReadyTempDelta;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelNominalTemperature;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelLowerLimit;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelUpperLimit;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelEquilibrationTime;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelReadyTempDelta;
		/// <summary>
		/// Cooler text boxes and checkbox are plain WinForms controls with no SymbolPath, so
		/// InitPostColumnCoolerControls binds them by creating their controllers in code.
		/// </summary>
		private System.Windows.Forms.TextBox m_TextBoxNominalPcc;
		private System.Windows.Forms.TextBox m_TextBoxUpperLimitPcc;
		private System.Windows.Forms.TextBox m_TextBoxLowerLimitPcc;
		private System.Windows.Forms.Label m_LabelUpperLimitPcc;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelNominalTemperaturePcc;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelLowerLimitPcc;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelUpperLimitPcc;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelEquilibrationTimePcc;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelReadyTempDeltaPcc;
		private System.Windows.Forms.TextBox m_TextBoxEquilibrationTimePcc;
		private System.Windows.Forms.TextBox m_TextBoxReadyTempDeltaPcc;
		private System.Windows.Forms.CheckBox m_TempControlCheckBoxPcc;
		/// <summary>
		/// Parent of every cooler control; its Visible flag is set only in
		/// InitPostColumnCoolerControls.
		/// </summary>
		private System.Windows.Forms.Panel m_PanelPostColumnCooler;
		private System.Windows.Forms.Label m_LabelTemperaturePcc;
		private System.Windows.Forms.Label m_LabelLowerLimitPcc;
		private System.Windows.Forms.Label m_LabelEquilibrationTimePcc;
		private System.Windows.Forms.Label m_LabelReadyTempDeltaPcc;

		/// <summary>
		/// Controllers created during Initialize, null before it runs; the five cooler ones also
		/// stay null when the component has no Cooler_Temperature child.
		/// </summary>
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.MinMaxNominalController m_TemperatureController;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.MinMaxNominalController m_PccTemperatureController;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.PropertyStepTextController m_PccEqTimeController;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.PropertyStepTextController m_PccReadyTempDeltaController;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.PropertyStepCheckBoxController m_EnablePccTempController;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.EnableController m_EnableController;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.EnableController m_PccEnableController;
		/// <summary>
		/// Designer container, released in Dispose only when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_TextBoxNominal;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_TextBoxLowerLimit;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_TextBoxUpperLimit;

		/// <summary>
		/// Only builds and lays out the controls; no symbol is looked up until Initialize runs.
		/// </summary>
		public GeneralPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// The page must also implement IPageHelpSupport, because the result of the as-cast on the
		/// next line is dereferenced without a null check.
		/// </summary>
		public void Initialize(Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IPage page, Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IEditMethod editMethod)
		{
			(page as IPageHelpSupport).TopicId = (HelpTopicId) TCC3xxx.HelpTopicId.Info_TempControlControl;
			// Built from the checkbox's own controller, so this group is tied to the TempCtrl
			// property named by the checkbox's SymbolPath.
			m_EnableController = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.EnableController(page.Component, (Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepController) m_TempControlCheckBox.Controller);
			m_EnableController.ControlledItems.AddRange(new System.Windows.Forms.Control[] {
																							  this.m_TextBoxLowerLimit,
																							  this.m_TextBoxUpperLimit,
																							  this.m_TextBoxNominal,
																							  this.m_TextBoxEquilibrationTime,
																							  this.m_TextBoxReadyTempDelta});
			// Links the three limit and nominal text boxes' controllers to the Temperature child,
			// the node their SymbolPaths Temperature.LowerLimit, Temperature.UpperLimit and
			// Temperature.Nominal start from.
			m_TemperatureController = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.MinMaxNominalController( page.Component, page.Component.Symbol.Child("Temperature"), m_TextBoxLowerLimit.Controller, m_TextBoxUpperLimit.Controller, m_TextBoxNominal.Controller);
			// Captions join the same group as their input boxes, so each row is enabled or
			// disabled together.
			m_EnableController.ControlledItems.AddRange(new System.Windows.Forms.Control[] {
																							  this.m_LabelLowerLimit,
																							  this.m_LabelUpperLimit,
																							  this.m_LabelTemperature,
																							  this.m_LabelEquilibrationTime,
																							  this.m_LabelReadyTempDelta});
			// Range labels, which show property ranges through their own SymbolPath, are grouped
			// with the rest of the main section as well.
			m_EnableController.ControlledItems.AddRange(new System.Windows.Forms.Control[]{
																							 this.m_RangeLabelLowerLimit,
																							 this.m_RangeLabelUpperLimit,
																							 this.m_RangeLabelNominalTemperature,
																							 this.m_RangeLabelEquilibrationTime,
																							 this.m_RangeLabelReadyTempDelta});
			// Runs last and uses none of the main-section controllers, so its position after them
			// is not a dependency.
			InitPostColumnCoolerControls(page);
		}
		/// <summary>
		/// Whether the Cooler_Temperature child exists decides the whole panel; the other Cooler_
		/// children are then looked up without their own null checks.
		/// </summary>
		private void InitPostColumnCoolerControls (Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IPage page )
		{
            if(page.Component.Symbol.Child("Cooler_Temperature")!= null)
            {
                m_PanelPostColumnCooler.Visible = true;
                // Created first because the cooler enable controller below is built on it; the
                // as-cast yields null if Cooler_TempCtrl is not an INumericProperty.
                m_EnablePccTempController = new PropertyStepCheckBoxController(page.Component, m_TempControlCheckBoxPcc, page.Component.Symbol.Child("Cooler_TempCtrl") as INumericProperty);
                // Unlike the main section, this receives the plain text boxes themselves rather
                // than controllers they already carry.
                m_PccTemperatureController = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.MinMaxNominalController(page.Component, page.Component.Symbol.Child("Cooler_Temperature"), m_TextBoxLowerLimitPcc, m_TextBoxUpperLimitPcc, m_TextBoxNominalPcc);
                // Equilibration time and ready delta each get a step text controller bound to the
                // matching Cooler_ child, cast to IProperty.
                m_PccEqTimeController = new PropertyStepTextController(page.Component, m_TextBoxEquilibrationTimePcc, page.Component.Symbol.Child("Cooler_EquilibrationTime") as IProperty);
                m_PccReadyTempDeltaController = new PropertyStepTextController(page.Component, m_TextBoxReadyTempDeltaPcc, page.Component.Symbol.Child("Cooler_ReadyTempDelta") as IProperty);
                // Cast to PropertyStepController so it can serve as the enable source, mirroring
                // the main section's checkbox controller.
                m_PccEnableController = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.EnableController(page.Component, (Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepController) m_EnablePccTempController);
                // The same three rows of inputs, captions and range labels as the main section,
                // grouped under the cooler checkbox instead.
                m_PccEnableController.ControlledItems.AddRange(new Control[] {
                																			 this.m_TextBoxLowerLimitPcc,
                																			 this.m_TextBoxUpperLimitPcc,
                																			 this.m_TextBoxNominalPcc,
                																			 this.m_TextBoxEquilibrationTimePcc,
                																			 this.m_TextBoxReadyTempDeltaPcc});
                m_PccEnableController.ControlledItems.AddRange(new Control[] {
                																			 this.m_LabelLowerLimitPcc,
                																			 this.m_LabelUpperLimitPcc,
                																			 this.m_LabelTemperaturePcc,
                																			 this.m_LabelEquilibrationTimePcc,
                																			 this.m_LabelReadyTempDeltaPcc});
                m_PccEnableController.ControlledItems.AddRange(new Control[]{
                																 this.m_RangeLabelLowerLimitPcc,
                																 this.m_RangeLabelUpperLimitPcc,
                																 this.m_RangeLabelNominalTemperaturePcc,
                																 this.m_RangeLabelEquilibrationTimePcc,
                																 this.m_RangeLabelReadyTempDeltaPcc});
                // Besides the controls, the editor components of the five cooler controllers are
                // registered. They are read from the controllers created above, so those lines
                // must run before this one.
                m_PccEnableController.ControlledComponents.AddRange(
                	new IEditorComponent[] {
                							   ((Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepController) m_PccTemperatureController.LowerLimitController).EditorComponent,
                							   ((Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepController) m_PccTemperatureController.UpperLimitController).EditorComponent,
                							   ((Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepController) m_PccTemperatureController.NominalValueController).EditorComponent,
                							   ((Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepController) m_PccEqTimeController).EditorComponent,
                							   ((Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepController) m_PccReadyTempDeltaController).EditorComponent});
            }
            else
            {
                // Without the cooler symbol the panel is hidden and every cooler controller field
                // keeps its null value.
                m_PanelPostColumnCooler.Visible = false;
            }
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true only for an explicit Dispose call, the only case in which managed
			// components are released here.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Runs in both cases so the base UserControl can release its own resources.
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralPage));
			this.m_LabelTemperature = new System.Windows.Forms.Label();
			this.m_LabelLowerLimit = new System.Windows.Forms.Label();
			this.m_LabelEquilibrationTime = new System.Windows.Forms.Label();
			this.m_LabelReadyTempDelta = new System.Windows.Forms.Label();
			this.m_LabelTemperaturePcc = new System.Windows.Forms.Label();
			this.m_LabelLowerLimitPcc = new System.Windows.Forms.Label();
			this.m_LabelEquilibrationTimePcc = new System.Windows.Forms.Label();
			this.m_LabelReadyTempDeltaPcc = new System.Windows.Forms.Label();
			this.m_TempControlCheckBox = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox();
			this.m_LabelUpperLimit = new System.Windows.Forms.Label();
			this.m_TextBoxEquilibrationTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			this.m_TextBoxReadyTempDelta = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			this.m_RangeLabelNominalTemperature = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_RangeLabelLowerLimit = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_RangeLabelUpperLimit = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_RangeLabelEquilibrationTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_RangeLabelReadyTempDelta = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_TextBoxNominalPcc = new System.Windows.Forms.TextBox();
			this.m_TextBoxUpperLimitPcc = new System.Windows.Forms.TextBox();
			this.m_TextBoxLowerLimitPcc = new System.Windows.Forms.TextBox();
			this.m_LabelUpperLimitPcc = new System.Windows.Forms.Label();
			this.m_RangeLabelNominalTemperaturePcc = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_RangeLabelLowerLimitPcc = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_RangeLabelUpperLimitPcc = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_RangeLabelEquilibrationTimePcc = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_RangeLabelReadyTempDeltaPcc = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_TextBoxEquilibrationTimePcc = new System.Windows.Forms.TextBox();
			this.m_TextBoxReadyTempDeltaPcc = new System.Windows.Forms.TextBox();
			this.m_TempControlCheckBoxPcc = new System.Windows.Forms.CheckBox();
			this.m_PanelPostColumnCooler = new System.Windows.Forms.Panel();
			this.m_TextBoxNominal = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			this.m_TextBoxLowerLimit = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			this.m_TextBoxUpperLimit = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine m_SeparatorLine1 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
			this.m_PanelPostColumnCooler.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_SeparatorLine1
			// 
			m_SeparatorLine1.BackColor = System.Drawing.Color.Transparent;
			m_SeparatorLine1.LineColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(m_SeparatorLine1, "m_SeparatorLine1");
			m_SeparatorLine1.Name = "m_SeparatorLine1";
			m_SeparatorLine1.TabStop = false;
			// 
			// m_LabelTemperature
			// 
			resources.ApplyResources(this.m_LabelTemperature, "m_LabelTemperature");
			this.m_LabelTemperature.Name = "m_LabelTemperature";
			// 
			// m_LabelLowerLimit
			// 
			resources.ApplyResources(this.m_LabelLowerLimit, "m_LabelLowerLimit");
			this.m_LabelLowerLimit.Name = "m_LabelLowerLimit";
			// 
			// m_LabelEquilibrationTime
			// 
			resources.ApplyResources(this.m_LabelEquilibrationTime, "m_LabelEquilibrationTime");
			this.m_LabelEquilibrationTime.Name = "m_LabelEquilibrationTime";
			// 
			// m_LabelReadyTempDelta
			// 
			resources.ApplyResources(this.m_LabelReadyTempDelta, "m_LabelReadyTempDelta");
			this.m_LabelReadyTempDelta.Name = "m_LabelReadyTempDelta";
			// 
			// m_LabelTemperaturePcc
			// 
			resources.ApplyResources(this.m_LabelTemperaturePcc, "m_LabelTemperaturePcc");
			this.m_LabelTemperaturePcc.Name = "m_LabelTemperaturePcc";
			// 
			// m_LabelLowerLimitPcc
			// 
			resources.ApplyResources(this.m_LabelLowerLimitPcc, "m_LabelLowerLimitPcc");
			this.m_LabelLowerLimitPcc.Name = "m_LabelLowerLimitPcc";
			// 
			// m_LabelEquilibrationTimePcc
			// 
			resources.ApplyResources(this.m_LabelEquilibrationTimePcc, "m_LabelEquilibrationTimePcc");
			this.m_LabelEquilibrationTimePcc.Name = "m_LabelEquilibrationTimePcc";
			// 
			// m_LabelReadyTempDeltaPcc
			// 
			resources.ApplyResources(this.m_LabelReadyTempDeltaPcc, "m_LabelReadyTempDeltaPcc");
			this.m_LabelReadyTempDeltaPcc.Name = "m_LabelReadyTempDeltaPcc";
			// 
			// m_TempControlCheckBox
			// 
			resources.ApplyResources(this.m_TempControlCheckBox, "m_TempControlCheckBox");
			this.m_TempControlCheckBox.Name = "m_TempControlCheckBox";
			this.m_TempControlCheckBox.SymbolPath = "TempCtrl";
			this.m_TempControlCheckBox.UseVisualStyleBackColor = true;
			// 
			// m_LabelUpperLimit
			// 
			resources.ApplyResources(this.m_LabelUpperLimit, "m_LabelUpperLimit");
			this.m_LabelUpperLimit.Name = "m_LabelUpperLimit";
			// 
			// m_TextBoxEquilibrationTime
			// 
			this.m_TextBoxEquilibrationTime.HasInfoProvider = true;
			resources.ApplyResources(this.m_TextBoxEquilibrationTime, "m_TextBoxEquilibrationTime");
			this.m_TextBoxEquilibrationTime.Name = "m_TextBoxEquilibrationTime";
			this.m_TextBoxEquilibrationTime.SymbolInfoToolTip = null;
			this.m_TextBoxEquilibrationTime.SymbolPath = "EquilibrationTime";
			// 
			// m_TextBoxReadyTempDelta
			// 
			this.m_TextBoxReadyTempDelta.HasInfoProvider = true;
			resources.ApplyResources(this.m_TextBoxReadyTempDelta, "m_TextBoxReadyTempDelta");
			this.m_TextBoxReadyTempDelta.Name = "m_TextBoxReadyTempDelta";
			this.m_TextBoxReadyTempDelta.SymbolInfoToolTip = null;
			this.m_TextBoxReadyTempDelta.SymbolPath = "ReadyTempDelta";
			// 
			// m_RangeLabelNominalTemperature
			// 
			resources.ApplyResources(this.m_RangeLabelNominalTemperature, "m_RangeLabelNominalTemperature");
			this.m_RangeLabelNominalTemperature.Name = "m_RangeLabelNominalTemperature";
			this.m_RangeLabelNominalTemperature.SymbolPath = "Temperature.Nominal";
			// 
			// m_RangeLabelLowerLimit
			// 
			resources.ApplyResources(this.m_RangeLabelLowerLimit, "m_RangeLabelLowerLimit");
			this.m_RangeLabelLowerLimit.Name = "m_RangeLabelLowerLimit";
			this.m_RangeLabelLowerLimit.SymbolPath = "Temperature.LowerLimit";
			// 
			// m_RangeLabelUpperLimit
			// 
			resources.ApplyResources(this.m_RangeLabelUpperLimit, "m_RangeLabelUpperLimit");
			this.m_RangeLabelUpperLimit.Name = "m_RangeLabelUpperLimit";
			this.m_RangeLabelUpperLimit.SymbolPath = "Temperature.UpperLimit";
			// 
			// m_RangeLabelEquilibrationTime
			// 
			resources.ApplyResources(this.m_RangeLabelEquilibrationTime, "m_RangeLabelEquilibrationTime");
			this.m_RangeLabelEquilibrationTime.Name = "m_RangeLabelEquilibrationTime";
			this.m_RangeLabelEquilibrationTime.SymbolPath = "EquilibrationTime";
			// 
			// m_RangeLabelReadyTempDelta
			// 
			resources.ApplyResources(this.m_RangeLabelReadyTempDelta, "m_RangeLabelReadyTempDelta");
			this.m_RangeLabelReadyTempDelta.Name = "m_RangeLabelReadyTempDelta";
			this.m_RangeLabelReadyTempDelta.SymbolPath = "ReadyTempDelta";
			// 
			// m_TextBoxNominalPcc
			// 
			resources.ApplyResources(this.m_TextBoxNominalPcc, "m_TextBoxNominalPcc");
			this.m_TextBoxNominalPcc.Name = "m_TextBoxNominalPcc";
			// 
			// m_TextBoxUpperLimitPcc
			// 
			resources.ApplyResources(this.m_TextBoxUpperLimitPcc, "m_TextBoxUpperLimitPcc");
			this.m_TextBoxUpperLimitPcc.Name = "m_TextBoxUpperLimitPcc";
			// 
			// m_TextBoxLowerLimitPcc
			// 
			resources.ApplyResources(this.m_TextBoxLowerLimitPcc, "m_TextBoxLowerLimitPcc");
			this.m_TextBoxLowerLimitPcc.Name = "m_TextBoxLowerLimitPcc";
			// 
			// m_LabelUpperLimitPcc
			// 
			resources.ApplyResources(this.m_LabelUpperLimitPcc, "m_LabelUpperLimitPcc");
			this.m_LabelUpperLimitPcc.Name = "m_LabelUpperLimitPcc";
			// 
			// m_RangeLabelNominalTemperaturePcc
			// 
			resources.ApplyResources(this.m_RangeLabelNominalTemperaturePcc, "m_RangeLabelNominalTemperaturePcc");
			this.m_RangeLabelNominalTemperaturePcc.Name = "m_RangeLabelNominalTemperaturePcc";
			this.m_RangeLabelNominalTemperaturePcc.SymbolPath = "Cooler_Temperature.Nominal";
			// 
			// m_RangeLabelLowerLimitPcc
			// 
			resources.ApplyResources(this.m_RangeLabelLowerLimitPcc, "m_RangeLabelLowerLimitPcc");
			this.m_RangeLabelLowerLimitPcc.Name = "m_RangeLabelLowerLimitPcc";
			this.m_RangeLabelLowerLimitPcc.SymbolPath = "Cooler_Temperature.LowerLimit";
			// 
			// m_RangeLabelUpperLimitPcc
			// 
			resources.ApplyResources(this.m_RangeLabelUpperLimitPcc, "m_RangeLabelUpperLimitPcc");
			this.m_RangeLabelUpperLimitPcc.Name = "m_RangeLabelUpperLimitPcc";
			this.m_RangeLabelUpperLimitPcc.SymbolPath = "Cooler_Temperature.UpperLimit";
			// 
			// m_RangeLabelEquilibrationTimePcc
			// 
			resources.ApplyResources(this.m_RangeLabelEquilibrationTimePcc, "m_RangeLabelEquilibrationTimePcc");
			this.m_RangeLabelEquilibrationTimePcc.Name = "m_RangeLabelEquilibrationTimePcc";
			this.m_RangeLabelEquilibrationTimePcc.SymbolPath = "Cooler_EquilibrationTime";
			// 
			// m_RangeLabelReadyTempDeltaPcc
			// 
			resources.ApplyResources(this.m_RangeLabelReadyTempDeltaPcc, "m_RangeLabelReadyTempDeltaPcc");
			this.m_RangeLabelReadyTempDeltaPcc.Name = "m_RangeLabelReadyTempDeltaPcc";
			this.m_RangeLabelReadyTempDeltaPcc.SymbolPath = "Cooler_ReadyTempDelta";
			// 
			// m_TextBoxEquilibrationTimePcc
			// 
			resources.ApplyResources(this.m_TextBoxEquilibrationTimePcc, "m_TextBoxEquilibrationTimePcc");
			this.m_TextBoxEquilibrationTimePcc.Name = "m_TextBoxEquilibrationTimePcc";
			// 
			// m_TextBoxReadyTempDeltaPcc
			// 
			resources.ApplyResources(this.m_TextBoxReadyTempDeltaPcc, "m_TextBoxReadyTempDeltaPcc");
			this.m_TextBoxReadyTempDeltaPcc.Name = "m_TextBoxReadyTempDeltaPcc";
			// 
			// m_TempControlCheckBoxPcc
			// 
			resources.ApplyResources(this.m_TempControlCheckBoxPcc, "m_TempControlCheckBoxPcc");
			this.m_TempControlCheckBoxPcc.Name = "m_TempControlCheckBoxPcc";
			this.m_TempControlCheckBoxPcc.UseVisualStyleBackColor = true;
			// 
			// m_PanelPostColumnCooler
			// 
			this.m_PanelPostColumnCooler.BackColor = System.Drawing.Color.Transparent;
			this.m_PanelPostColumnCooler.Controls.Add(this.m_TempControlCheckBoxPcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_TextBoxNominalPcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_TextBoxLowerLimitPcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_TextBoxUpperLimitPcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_TextBoxReadyTempDeltaPcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_TextBoxEquilibrationTimePcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_RangeLabelEquilibrationTimePcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_RangeLabelReadyTempDeltaPcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_LabelTemperaturePcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_RangeLabelUpperLimitPcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_LabelLowerLimitPcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_LabelUpperLimitPcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_RangeLabelLowerLimitPcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_LabelEquilibrationTimePcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_LabelReadyTempDeltaPcc);
			this.m_PanelPostColumnCooler.Controls.Add(this.m_RangeLabelNominalTemperaturePcc);
			resources.ApplyResources(this.m_PanelPostColumnCooler, "m_PanelPostColumnCooler");
			this.m_PanelPostColumnCooler.Name = "m_PanelPostColumnCooler";
			// 
			// m_TextBoxNominal
			// 
			this.m_TextBoxNominal.HasInfoProvider = true;
			resources.ApplyResources(this.m_TextBoxNominal, "m_TextBoxNominal");
			this.m_TextBoxNominal.Name = "m_TextBoxNominal";
			this.m_TextBoxNominal.SymbolInfoToolTip = null;
			this.m_TextBoxNominal.SymbolPath = "Temperature.Nominal";
			// 
			// m_TextBoxLowerLimit
			// 
			this.m_TextBoxLowerLimit.HasInfoProvider = true;
			resources.ApplyResources(this.m_TextBoxLowerLimit, "m_TextBoxLowerLimit");
			this.m_TextBoxLowerLimit.Name = "m_TextBoxLowerLimit";
			this.m_TextBoxLowerLimit.SymbolInfoToolTip = null;
			this.m_TextBoxLowerLimit.SymbolPath = "Temperature.LowerLimit";
			// 
			// m_TextBoxUpperLimit
			// 
			this.m_TextBoxUpperLimit.HasInfoProvider = true;
			resources.ApplyResources(this.m_TextBoxUpperLimit, "m_TextBoxUpperLimit");
			this.m_TextBoxUpperLimit.Name = "m_TextBoxUpperLimit";
			this.m_TextBoxUpperLimit.SymbolInfoToolTip = null;
			this.m_TextBoxUpperLimit.SymbolPath = "Temperature.UpperLimit";
			// 
			// GeneralPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.Controls.Add(this.m_TempControlCheckBox);
			this.Controls.Add(this.m_TextBoxNominal);
			this.Controls.Add(this.m_TextBoxLowerLimit);
			this.Controls.Add(this.m_TextBoxUpperLimit);
			this.Controls.Add(this.m_TextBoxEquilibrationTime);
			this.Controls.Add(this.m_TextBoxReadyTempDelta);
			this.Controls.Add(this.m_RangeLabelReadyTempDelta);
			this.Controls.Add(this.m_RangeLabelEquilibrationTime);
			this.Controls.Add(this.m_RangeLabelUpperLimit);
			this.Controls.Add(this.m_RangeLabelLowerLimit);
			this.Controls.Add(this.m_RangeLabelNominalTemperature);
			this.Controls.Add(this.m_LabelEquilibrationTime);
			this.Controls.Add(this.m_LabelReadyTempDelta);
			this.Controls.Add(this.m_LabelUpperLimit);
			this.Controls.Add(this.m_LabelLowerLimit);
			this.Controls.Add(this.m_LabelTemperature);
			this.Controls.Add(m_SeparatorLine1);
			this.Controls.Add(this.m_PanelPostColumnCooler);
			this.Name = "GeneralPage";
			this.m_PanelPostColumnCooler.ResumeLayout(false);
			this.m_PanelPostColumnCooler.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
