/*
 * A WinForms user control for an instrument method editor page that holds two groups of fields,
 * internal standard and solvent flush, and turns them on or off as the plugin's inject mode
 * changes. The constructor keeps the plugin and builds the controls. Initialize then stores the
 * page and edit method and subscribes to the plugin's InjectModeChanged event. Each mode change
 * recomputes both groups' Enabled flags, plus the page's Enabled and Visible state.
 */
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.Help;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using System.Windows.Forms;
using System.ComponentModel;
using System;
using System.Drawing;
using System.Linq;

namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
    public class TriPlusGCLiquidExtended : UserControl, IInitPage
	{
		private TriPlusPlugIn m_plugIn;
		/// <summary>
		/// Null until Initialize runs; the mode-change handler reads this and m_editMethod.
		/// </summary>
		private IPage m_page;
		private IEditMethod m_editMethod;

		private SeparatorLine separatorLineInternalStandard;

		private SeparatorLine separatorLineSolventFlush;

		private PropertyRangeLabel pRangeLabelIntStdPosition;

		private Label labelIntStdPosition;

		private PropertyStepComboBox pStepCoBoIntStdPosition;

		private PropertyRangeLabel pRangeLabelIntStdVolume;

		private Label labelIntStdVolume;

		private PropertyRangeLabel pRangeLabelIntStdAirGap;

		private Label labelIntStdAirGap;

		private PropertyRangeLabel pRangeLabelSolventFlushPosition;

		private Label labelSolventFlushPosition;

		private PropertyStepComboBox pStepCoBoSolventFlushPosition;

		private PropertyRangeLabel pRangeLabelSolventFlushVolume;

		private Label labelSolventFlushVolume;

		private PropertyStepTextBox pStepTeBoSolventFlushVolume;

		private PropertyStepTextBox pStepTeBoIntStdVolume;

		private PropertyStepTextBox pStepTeBoIntStdAirGap;

		private Label labelSolventFlushAirGap;

		private PropertyRangeLabel pRangeLabelSolventFlushAirGap;

		private PropertyStepTextBox pStepTeBoSolventFlushAirGap;

		private Label labelSolventFlushDepth;

		private PropertyRangeLabel pRangeLabelSolventFlushDepth;

		private PropertyStepTextBox pStepTeBoSolventFlushDepth;

		private IContainer components;

		public TriPlusGCLiquidExtended(TriPlusPlugIn plugin)
		{
			m_plugIn = plugin;
			InitializeComponent();
		}

		public void Initialize(IPage page, IEditMethod editMethod)
		{
			m_page = page;
			m_editMethod = editMethod;
			((IPageHelpSupport)page).TopicId = HelpTopicId.TRIPLUS_LIQUID_OPTION;
			// Subscribe only after m_page and m_editMethod are set, because the handler uses both.
			m_plugIn.InjectModeChanged += m_plugIn_InjectModeChanged;
		}

		private void m_plugIn_InjectModeChanged(object sender, string newMode)
		{
			bool intStdEnabled = false;
			bool solventFlushEnabled = false;
			// Substring matching with InternalStandard checked first, so at most one group is
			// enabled. For example, "SolventWash" enables only the solvent flush group, a mode
			// containing both words enables only the internal standard group, and a mode with
			// neither disables both.
			if (newMode.Contains("InternalStandard"))
			{
				intStdEnabled = true;
			}
			else if (newMode.Contains("SolventFlush") || newMode.Contains("SolventWash"))
			{
				solventFlushEnabled = true;
			}
			// Each group is switched as a whole: its range labels, input controls, plain labels
			// and separator line.
			pRangeLabelIntStdAirGap.Enabled = intStdEnabled;
			pRangeLabelIntStdPosition.Enabled = intStdEnabled;
			pRangeLabelIntStdVolume.Enabled = intStdEnabled;
			pStepCoBoIntStdPosition.Enabled = intStdEnabled;
			// Step controls are toggled twice, on the control itself and on its EditorComponent
			// through IStepLinkComponent, whose Enabled takes a nullable bool.
			IStepLinkComponent editorComponent = (EditorComponent)pStepCoBoIntStdPosition.EditorComponent;
			editorComponent.Enabled = (bool?)intStdEnabled;
			pStepTeBoIntStdAirGap.Enabled = intStdEnabled;
			IStepLinkComponent editorComponent2 = (EditorComponent)pStepTeBoIntStdAirGap.EditorComponent;
			editorComponent2.Enabled = (bool?)intStdEnabled;
			pStepTeBoIntStdVolume.Enabled = intStdEnabled;
			IStepLinkComponent editorComponent3 = (EditorComponent)pStepTeBoIntStdVolume.EditorComponent;
			editorComponent3.Enabled = (bool?)intStdEnabled;
			labelIntStdAirGap.Enabled = intStdEnabled;
			labelIntStdPosition.Enabled = intStdEnabled;
			labelIntStdVolume.Enabled = intStdEnabled;
			separatorLineInternalStandard.Enabled = intStdEnabled;
			pRangeLabelSolventFlushAirGap.Enabled = solventFlushEnabled;
			pRangeLabelSolventFlushDepth.Enabled = solventFlushEnabled;
			pRangeLabelSolventFlushPosition.Enabled = solventFlushEnabled;
			pRangeLabelSolventFlushVolume.Enabled = solventFlushEnabled;
			pStepCoBoSolventFlushPosition.Enabled = solventFlushEnabled;
			IStepLinkComponent editorComponent4 = (EditorComponent)pStepCoBoSolventFlushPosition.EditorComponent;
			editorComponent4.Enabled = (bool?)solventFlushEnabled;
			pStepTeBoSolventFlushAirGap.Enabled = solventFlushEnabled;
			IStepLinkComponent editorComponent5 = (EditorComponent)pStepTeBoSolventFlushAirGap.EditorComponent;
			editorComponent5.Enabled = (bool?)solventFlushEnabled;
			pStepTeBoSolventFlushDepth.Enabled = solventFlushEnabled;
			IStepLinkComponent editorComponent6 = (EditorComponent)pStepTeBoSolventFlushDepth.EditorComponent;
			editorComponent6.Enabled = (bool?)solventFlushEnabled;
			pStepTeBoSolventFlushVolume.Enabled = solventFlushEnabled;
			IStepLinkComponent editorComponent7 = (EditorComponent)pStepTeBoSolventFlushVolume.EditorComponent;
			editorComponent7.Enabled = (bool?)solventFlushEnabled;
			labelSolventFlushAirGap.Enabled = solventFlushEnabled;
			labelSolventFlushDepth.Enabled = solventFlushEnabled;
			labelSolventFlushPosition.Enabled = solventFlushEnabled;
			labelSolventFlushVolume.Enabled = solventFlushEnabled;
			separatorLineSolventFlush.Enabled = solventFlushEnabled;
			// The page's component and the page itself are enabled only while one of the two
			// groups is active.
			IStepLinkComponent component = (EditorComponent)m_page.Component;
			component.Enabled = (bool?)(intStdEnabled || solventFlushEnabled);
			m_page.Enabled = (intStdEnabled || solventFlushEnabled);
			// In batch mode the page stays visible even with both groups disabled, so the fields
			// show greyed out. Outside batch mode a mode matching neither group hides the page.
			m_page.Visible = (m_editMethod.Mode == EditMode.BatchMode || intStdEnabled || solventFlushEnabled);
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
		/// Each range label and its input share a SymbolPath, such as IntStdVolume, which ties them
		/// to the same method value. Positions and texts come from the resource file through
		/// ApplyResources.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriPlusGCLiquidExtended));
			this.separatorLineInternalStandard = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
			this.separatorLineSolventFlush = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
			this.pRangeLabelIntStdPosition = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.labelIntStdPosition = new System.Windows.Forms.Label();
			this.pStepCoBoIntStdPosition = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
			this.pRangeLabelIntStdVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.labelIntStdVolume = new System.Windows.Forms.Label();
			this.pRangeLabelIntStdAirGap = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.labelIntStdAirGap = new System.Windows.Forms.Label();
			this.pRangeLabelSolventFlushPosition = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.labelSolventFlushPosition = new System.Windows.Forms.Label();
			this.pStepCoBoSolventFlushPosition = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
			this.pRangeLabelSolventFlushVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.labelSolventFlushVolume = new System.Windows.Forms.Label();
			this.pStepTeBoSolventFlushVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			this.pStepTeBoIntStdVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			this.pStepTeBoIntStdAirGap = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			this.labelSolventFlushAirGap = new System.Windows.Forms.Label();
			this.pRangeLabelSolventFlushAirGap = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.pStepTeBoSolventFlushAirGap = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			this.labelSolventFlushDepth = new System.Windows.Forms.Label();
			this.pRangeLabelSolventFlushDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.pStepTeBoSolventFlushDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			base.SuspendLayout();
			this.separatorLineInternalStandard.BackColor = System.Drawing.Color.Transparent;
			this.separatorLineInternalStandard.LineColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.separatorLineInternalStandard, "separatorLineInternalStandard");
			this.separatorLineInternalStandard.Name = "separatorLineInternalStandard";
			this.separatorLineInternalStandard.TabStop = false;
			this.separatorLineSolventFlush.BackColor = System.Drawing.Color.Transparent;
			this.separatorLineSolventFlush.LineColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.separatorLineSolventFlush, "separatorLineSolventFlush");
			this.separatorLineSolventFlush.Name = "separatorLineSolventFlush";
			this.separatorLineSolventFlush.TabStop = false;
			resources.ApplyResources(this.pRangeLabelIntStdPosition, "pRangeLabelIntStdPosition");
			this.pRangeLabelIntStdPosition.Name = "pRangeLabelIntStdPosition";
			this.pRangeLabelIntStdPosition.SymbolPath = "IntStdPosition";
			resources.ApplyResources(this.labelIntStdPosition, "labelIntStdPosition");
			this.labelIntStdPosition.Name = "labelIntStdPosition";
			this.pStepCoBoIntStdPosition.FormattingEnabled = true;
			resources.ApplyResources(this.pStepCoBoIntStdPosition, "pStepCoBoIntStdPosition");
			this.pStepCoBoIntStdPosition.Name = "pStepCoBoIntStdPosition";
			this.pStepCoBoIntStdPosition.SymbolPath = "IntStdPosition";
			resources.ApplyResources(this.pRangeLabelIntStdVolume, "pRangeLabelIntStdVolume");
			this.pRangeLabelIntStdVolume.Name = "pRangeLabelIntStdVolume";
			this.pRangeLabelIntStdVolume.SymbolPath = "IntStdVolume";
			resources.ApplyResources(this.labelIntStdVolume, "labelIntStdVolume");
			this.labelIntStdVolume.Name = "labelIntStdVolume";
			resources.ApplyResources(this.pRangeLabelIntStdAirGap, "pRangeLabelIntStdAirGap");
			this.pRangeLabelIntStdAirGap.Name = "pRangeLabelIntStdAirGap";
			this.pRangeLabelIntStdAirGap.SymbolPath = "IntStdAirGap";
			resources.ApplyResources(this.labelIntStdAirGap, "labelIntStdAirGap");
			this.labelIntStdAirGap.Name = "labelIntStdAirGap";
			resources.ApplyResources(this.pRangeLabelSolventFlushPosition, "pRangeLabelSolventFlushPosition");
			this.pRangeLabelSolventFlushPosition.Name = "pRangeLabelSolventFlushPosition";
			this.pRangeLabelSolventFlushPosition.SymbolPath = "SolventFlushPosition";
			resources.ApplyResources(this.labelSolventFlushPosition, "labelSolventFlushPosition");
			this.labelSolventFlushPosition.Name = "labelSolventFlushPosition";
			this.pStepCoBoSolventFlushPosition.FormattingEnabled = true;
			resources.ApplyResources(this.pStepCoBoSolventFlushPosition, "pStepCoBoSolventFlushPosition");
			this.pStepCoBoSolventFlushPosition.Name = "pStepCoBoSolventFlushPosition";
			this.pStepCoBoSolventFlushPosition.SymbolPath = "SolventFlushPosition";
			resources.ApplyResources(this.pRangeLabelSolventFlushVolume, "pRangeLabelSolventFlushVolume");
			this.pRangeLabelSolventFlushVolume.Name = "pRangeLabelSolventFlushVolume";
			this.pRangeLabelSolventFlushVolume.SymbolPath = "SolventFlushVolume";
			resources.ApplyResources(this.labelSolventFlushVolume, "labelSolventFlushVolume");
			this.labelSolventFlushVolume.Name = "labelSolventFlushVolume";
			resources.ApplyResources(this.pStepTeBoSolventFlushVolume, "pStepTeBoSolventFlushVolume");
			this.pStepTeBoSolventFlushVolume.Name = "pStepTeBoSolventFlushVolume";
			this.pStepTeBoSolventFlushVolume.SymbolPath = "SolventFlushVolume";
			resources.ApplyResources(this.pStepTeBoIntStdVolume, "pStepTeBoIntStdVolume");
			this.pStepTeBoIntStdVolume.Name = "pStepTeBoIntStdVolume";
			this.pStepTeBoIntStdVolume.SymbolPath = "IntStdVolume";
			resources.ApplyResources(this.pStepTeBoIntStdAirGap, "pStepTeBoIntStdAirGap");
			this.pStepTeBoIntStdAirGap.Name = "pStepTeBoIntStdAirGap";
			this.pStepTeBoIntStdAirGap.SymbolPath = "IntStdAirGap";
			resources.ApplyResources(this.labelSolventFlushAirGap, "labelSolventFlushAirGap");
			this.labelSolventFlushAirGap.Name = "labelSolventFlushAirGap";
			resources.ApplyResources(this.pRangeLabelSolventFlushAirGap, "pRangeLabelSolventFlushAirGap");
			this.pRangeLabelSolventFlushAirGap.Name = "pRangeLabelSolventFlushAirGap";
			this.pRangeLabelSolventFlushAirGap.SymbolPath = "SolventFlushAirGap";
			resources.ApplyResources(this.pStepTeBoSolventFlushAirGap, "pStepTeBoSolventFlushAirGap");
			this.pStepTeBoSolventFlushAirGap.Name = "pStepTeBoSolventFlushAirGap";
			this.pStepTeBoSolventFlushAirGap.SymbolPath = "SolventFlushAirGap";
			resources.ApplyResources(this.labelSolventFlushDepth, "labelSolventFlushDepth");
			this.labelSolventFlushDepth.Name = "labelSolventFlushDepth";
			resources.ApplyResources(this.pRangeLabelSolventFlushDepth, "pRangeLabelSolventFlushDepth");
			this.pRangeLabelSolventFlushDepth.Name = "pRangeLabelSolventFlushDepth";
			this.pRangeLabelSolventFlushDepth.SymbolPath = "SolventFlushDepth";
			resources.ApplyResources(this.pStepTeBoSolventFlushDepth, "pStepTeBoSolventFlushDepth");
			this.pStepTeBoSolventFlushDepth.Name = "pStepTeBoSolventFlushDepth";
			this.pStepTeBoSolventFlushDepth.SymbolPath = "SolventFlushDepth";
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.labelSolventFlushDepth);
			base.Controls.Add(this.pRangeLabelSolventFlushDepth);
			base.Controls.Add(this.pStepTeBoSolventFlushDepth);
			base.Controls.Add(this.labelSolventFlushAirGap);
			base.Controls.Add(this.pRangeLabelSolventFlushAirGap);
			base.Controls.Add(this.pStepTeBoSolventFlushAirGap);
			base.Controls.Add(this.pStepTeBoIntStdAirGap);
			base.Controls.Add(this.pStepTeBoIntStdVolume);
			base.Controls.Add(this.pStepTeBoSolventFlushVolume);
			base.Controls.Add(this.pRangeLabelSolventFlushVolume);
			base.Controls.Add(this.labelSolventFlushVolume);
			base.Controls.Add(this.pRangeLabelSolventFlushPosition);
			base.Controls.Add(this.labelSolventFlushPosition);
			base.Controls.Add(this.pStepCoBoSolventFlushPosition);
			base.Controls.Add(this.pRangeLabelIntStdAirGap);
			base.Controls.Add(this.labelIntStdAirGap);
			base.Controls.Add(this.pRangeLabelIntStdVolume);
			base.Controls.Add(this.labelIntStdVolume);
			base.Controls.Add(this.pRangeLabelIntStdPosition);
			base.Controls.Add(this.labelIntStdPosition);
			base.Controls.Add(this.pStepCoBoIntStdPosition);
			base.Controls.Add(this.separatorLineSolventFlush);
			base.Controls.Add(this.separatorLineInternalStandard);
			base.Name = "TriPlusGCLiquidExtended";
			base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
