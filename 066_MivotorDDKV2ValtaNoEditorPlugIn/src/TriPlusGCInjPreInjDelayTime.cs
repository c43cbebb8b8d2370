/*
 * Provides a method editor page for inject depth, inject speed, pre- and post-injection delays,
 * and a further group of LV program settings. Each editor and range label is tied to a method
 * property through the SymbolPath set in InitializeComponent. When the inject speed combo's text
 * becomes "0" or "LVRamp", the LV group is shown and its editors enabled; any other text hides and
 * disables them. A plain text box in the LV group mirrors the inject depth combo's text. That copy
 * is refreshed when the user types in the combo and again whenever the LV group is toggled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;

namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
	public class TriPlusGCInjPreInjDelayTime : System.Windows.Forms.UserControl, IInitPage
    {
        #region Member Variables

        private TriPlusPlugIn m_plugIn = null;
		private System.ComponentModel.IContainer components;

        #region Inject Program Controls
        private System.Windows.Forms.Label labelInjectDepth;
        private PropertyRangeLabel pRangeLabelInjectDepth;
		private System.Windows.Forms.Label labelInjectSpeed;
		private PropertyRangeLabel pRangeLabelInjectSpeed;
		private System.Windows.Forms.Label labelPreInjDelay;
		private PropertyRangeLabel pRangeLabelPreInjDelayTime;
		private System.Windows.Forms.Label labelPostInjDelayTime;
		private PropertyRangeLabel pRangeLabelPostInjDelayTime;
        private PropertyStepComboBox pStepCoBoInjectSpeed;
        private PropertyStepComboBox pStepCoBoPostInjDelayTime;
        /// <summary>
        /// Despite its name, this combo is bound to the PreInjDelayTime path, so it is the editor
        /// shown beside pRangeLabelPreInjDelayTime.
        /// </summary>
        private PropertyStepComboBox pStepCoBoSampleDepth;
        private PropertyStepComboBox pStepCoBoInjectDepth;
        private SeparatorLine separatorLineInjectProgram;
        private SeparatorLine separatorLineDelays;
        #endregion

        #region LV Inject Program Controls
        private SeparatorLine separatorLineLVProgram;
        private Label labelLVInitialInjectTime;
        private PropertyRangeLabel pRangeLabelLVInitialInjectTime;
        private PropertyStepTextBox pStepTeBoLVInitialInjectTime;
        private Label labelLVInitialInjectDepth;
        private PropertyRangeLabel pRangeLabelLVInitialInjectDepth;
        private PropertyStepTextBox pStepTeBoLVInitialInjectDepth;
        private Label labelLVInitialInjectSpeed;
        private PropertyRangeLabel pRangeLabelLVInitialInjectSpeed;
        private PropertyStepTextBox pStepTeBoLVInitialInjectSpeed;
        private Label labelFinalInjectDepth;
        private PropertyRangeLabel pRangeLabelLVFinalInjectDepth;
        private Label labelLVInjectSpeed;
        private PropertyRangeLabel pRangeLabelLVInjectSpeed;
        private PropertyStepTextBox pStepTeBoLVInjectSpeed;
        private Label labelLVRampTime;
        private PropertyRangeLabel pRangeLabelLVRampTime;
        private PropertyStepTextBox pStepTeBoLVRampTime;
        #endregion

        /// <summary>
        /// Holds a copy of the inject depth combo's text in the LV group, next to the final inject
        /// depth range label, which is also bound to InjectDepth.
        /// </summary>
        private TextBox textBoxInjectDepth;
        #endregion

        #region Construction

        public TriPlusGCInjPreInjDelayTime(TriPlusPlugIn plugin)
		{
			m_plugIn = plugin;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion // Construction

		#region IInitPage Interface

		/// <summary>
		/// The page must implement IPageHelpSupport, because the as-cast gives null otherwise and
		/// setting TopicId would then throw.
		/// </summary>
		public void Initialize(IPage page, IEditMethod editMethod)
		{
            (page as IPageHelpSupport).TopicId = Mivotor.Torrerix.Help.HelpTopicId.ValtaNoGC_InjectorPurgeDelays;
		}

        #endregion

        #region Event handling

        /// <summary>
        /// Runs on every text change, whether typed or set in code, so the LV group follows the
        /// current inject speed value.
        /// </summary>
        private void pStepCoBoInjectSpeed_TextChanged(object sender, System.EventArgs e)
        {
            bool Enable = false;

            // Empty or null text leaves Enable false, which hides the group.
            if(!String.IsNullOrEmpty(pStepCoBoInjectSpeed.Text))
            {
                string text = pStepCoBoInjectSpeed.Text;
                // CompareTo returns 0 only for text equal to "0" or "LVRamp", so "10" or "0.5"
                // keeps the group hidden.
                if ((text.CompareTo("0") == 0) ||
                      (text.CompareTo("LVRamp") == 0))
                {
                    Enable = true;
                }
            }

            EnableLVProgramControls( Enable);
        }

        /// <summary>
        /// TextUpdate fires on user edits in the combo's text area. Text set in code is copied only
        /// when EnableLVProgramControls runs.
        /// </summary>
        private void pStepCoBoInjectDepth_TextUpdate(object sender, System.EventArgs e)
        {
            textBoxInjectDepth.Text = pStepCoBoInjectDepth.Text;
        }

        #endregion

        /// <summary>
        /// Visibility and enabling are always set together from one flag, so no LV editor stays
        /// enabled while hidden, or the other way round.
        /// </summary>
        private void EnableLVProgramControls(bool enable)
        {
            separatorLineLVProgram.Visible = enable;
            labelLVInitialInjectDepth.Visible = enable;
            labelLVInitialInjectSpeed.Visible = enable;
            labelLVInitialInjectTime.Visible = enable;
            labelLVInjectSpeed.Visible = enable;
            labelLVRampTime.Visible = enable;
            labelFinalInjectDepth.Visible = enable;

            // Only the step text boxes have an EditorComponent to disable; the labels and range
            // labels are just hidden.
            pStepTeBoLVInitialInjectDepth.EditorComponent.Enabled = enable;
            pStepTeBoLVInitialInjectDepth.Visible = enable;

            pStepTeBoLVInitialInjectSpeed.EditorComponent.Enabled = enable;
            pStepTeBoLVInitialInjectSpeed.Visible = enable;

            pStepTeBoLVInitialInjectTime.EditorComponent.Enabled = enable;
            pStepTeBoLVInitialInjectTime.Visible = enable;

            pStepTeBoLVInjectSpeed.EditorComponent.Enabled = enable;
            pStepTeBoLVInjectSpeed.Visible = enable;

            pStepTeBoLVRampTime.EditorComponent.Enabled = enable;
            pStepTeBoLVRampTime.Visible = enable;

            pRangeLabelLVInitialInjectDepth.Visible = enable;
            pRangeLabelLVInitialInjectSpeed.Visible = enable;
            pRangeLabelLVInitialInjectTime.Visible = enable;
            pRangeLabelLVInjectSpeed.Visible = enable;
            pRangeLabelLVRampTime.Visible = enable;
            pRangeLabelLVFinalInjectDepth.Visible = enable;

            textBoxInjectDepth.Visible = enable;
            // Copies the depth again here so the mirror is current whenever the group is shown,
            // even if the combo was filled in code, which TextUpdate would miss.
            textBoxInjectDepth.Text = pStepCoBoInjectDepth.Text;
        }


        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The components container may be null, so it is disposed only when it exists, and
				// only on an explicit dispose.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriPlusGCInjPreInjDelayTime));
            this.labelInjectDepth = new System.Windows.Forms.Label();
            this.pRangeLabelInjectDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelInjectSpeed = new System.Windows.Forms.Label();
            this.pRangeLabelInjectSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelPreInjDelay = new System.Windows.Forms.Label();
            this.pRangeLabelPreInjDelayTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelPostInjDelayTime = new System.Windows.Forms.Label();
            this.pRangeLabelPostInjDelayTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepCoBoInjectSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.pStepCoBoPostInjDelayTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.pStepCoBoSampleDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.pStepCoBoInjectDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.separatorLineInjectProgram = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.separatorLineDelays = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.separatorLineLVProgram = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.labelLVInitialInjectTime = new System.Windows.Forms.Label();
            this.pRangeLabelLVInitialInjectTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoLVInitialInjectTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelLVInitialInjectDepth = new System.Windows.Forms.Label();
            this.pRangeLabelLVInitialInjectDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoLVInitialInjectDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelLVInitialInjectSpeed = new System.Windows.Forms.Label();
            this.pRangeLabelLVInitialInjectSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoLVInitialInjectSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelFinalInjectDepth = new System.Windows.Forms.Label();
            this.pRangeLabelLVFinalInjectDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelLVInjectSpeed = new System.Windows.Forms.Label();
            this.pRangeLabelLVInjectSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoLVInjectSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelLVRampTime = new System.Windows.Forms.Label();
            this.pRangeLabelLVRampTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoLVRampTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.textBoxInjectDepth = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            //
            // labelInjectDepth
            //
            resources.ApplyResources(this.labelInjectDepth, "labelInjectDepth");
            this.labelInjectDepth.Name = "labelInjectDepth";
            //
            // pRangeLabelInjectDepth
            //
            resources.ApplyResources(this.pRangeLabelInjectDepth, "pRangeLabelInjectDepth");
            this.pRangeLabelInjectDepth.Name = "pRangeLabelInjectDepth";
            this.pRangeLabelInjectDepth.SymbolPath = "InjectDepth";
            //
            // labelInjectSpeed
            //
            resources.ApplyResources(this.labelInjectSpeed, "labelInjectSpeed");
            this.labelInjectSpeed.Name = "labelInjectSpeed";
            //
            // pRangeLabelInjectSpeed
            //
            resources.ApplyResources(this.pRangeLabelInjectSpeed, "pRangeLabelInjectSpeed");
            this.pRangeLabelInjectSpeed.Name = "pRangeLabelInjectSpeed";
            this.pRangeLabelInjectSpeed.SymbolPath = "InjectSpeed";
            //
            // labelPreInjDelay
            //
            resources.ApplyResources(this.labelPreInjDelay, "labelPreInjDelay");
            this.labelPreInjDelay.Name = "labelPreInjDelay";
            //
            // pRangeLabelPreInjDelayTime
            //
            resources.ApplyResources(this.pRangeLabelPreInjDelayTime, "pRangeLabelPreInjDelayTime");
            this.pRangeLabelPreInjDelayTime.Name = "pRangeLabelPreInjDelayTime";
            this.pRangeLabelPreInjDelayTime.SymbolPath = "PreInjDelayTime";
            //
            // labelPostInjDelayTime
            //
            resources.ApplyResources(this.labelPostInjDelayTime, "labelPostInjDelayTime");
            this.labelPostInjDelayTime.Name = "labelPostInjDelayTime";
            //
            // pRangeLabelPostInjDelayTime
            //
            resources.ApplyResources(this.pRangeLabelPostInjDelayTime, "pRangeLabelPostInjDelayTime");
            this.pRangeLabelPostInjDelayTime.Name = "pRangeLabelPostInjDelayTime";
            this.pRangeLabelPostInjDelayTime.SymbolPath = "PostInjDelayTime";
            //
            // pStepCoBoInjectSpeed
            //
            this.pStepCoBoInjectSpeed.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoInjectSpeed, "pStepCoBoInjectSpeed");
            this.pStepCoBoInjectSpeed.Name = "pStepCoBoInjectSpeed";
            this.pStepCoBoInjectSpeed.SymbolPath = "InjectSpeed";
            this.pStepCoBoInjectSpeed.TextChanged += new System.EventHandler(this.pStepCoBoInjectSpeed_TextChanged);
            //
            // pStepCoBoPostInjDelayTime
            //
            this.pStepCoBoPostInjDelayTime.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoPostInjDelayTime, "pStepCoBoPostInjDelayTime");
            this.pStepCoBoPostInjDelayTime.Name = "pStepCoBoPostInjDelayTime";
            this.pStepCoBoPostInjDelayTime.SymbolPath = "PostInjDelayTime";
            //
            // pStepCoBoSampleDepth
            //
            this.pStepCoBoSampleDepth.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoSampleDepth, "pStepCoBoSampleDepth");
            this.pStepCoBoSampleDepth.Name = "pStepCoBoSampleDepth";
            this.pStepCoBoSampleDepth.SymbolPath = "PreInjDelayTime";
            //
            // pStepCoBoInjectDepth
            //
            this.pStepCoBoInjectDepth.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoInjectDepth, "pStepCoBoInjectDepth");
            this.pStepCoBoInjectDepth.Name = "pStepCoBoInjectDepth";
            this.pStepCoBoInjectDepth.SymbolPath = "InjectDepth";
            this.pStepCoBoInjectDepth.TextUpdate += new System.EventHandler(this.pStepCoBoInjectDepth_TextUpdate);
            //
            // separatorLineInjectProgram
            //
            this.separatorLineInjectProgram.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineInjectProgram.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineInjectProgram, "separatorLineInjectProgram");
            this.separatorLineInjectProgram.Name = "separatorLineInjectProgram";
            this.separatorLineInjectProgram.TabStop = false;
            //
            // separatorLineDelays
            //
            this.separatorLineDelays.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineDelays.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineDelays, "separatorLineDelays");
            this.separatorLineDelays.Name = "separatorLineDelays";
            this.separatorLineDelays.TabStop = false;
            //
            // separatorLineLVProgram
            //
            this.separatorLineLVProgram.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineLVProgram.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineLVProgram, "separatorLineLVProgram");
            this.separatorLineLVProgram.Name = "separatorLineLVProgram";
            this.separatorLineLVProgram.TabStop = false;
            //
            // labelLVInitialInjectTime
            //
            resources.ApplyResources(this.labelLVInitialInjectTime, "labelLVInitialInjectTime");
            this.labelLVInitialInjectTime.Name = "labelLVInitialInjectTime";
            //
            // pRangeLabelLVInitialInjectTime
            //
            resources.ApplyResources(this.pRangeLabelLVInitialInjectTime, "pRangeLabelLVInitialInjectTime");
            this.pRangeLabelLVInitialInjectTime.Name = "pRangeLabelLVInitialInjectTime";
            this.pRangeLabelLVInitialInjectTime.SymbolPath = "LVInitialInjectTime";
            //
            // pStepTeBoLVInitialInjectTime
            //
            this.pStepTeBoLVInitialInjectTime.AcceptsReturn = true;
            resources.ApplyResources(this.pStepTeBoLVInitialInjectTime, "pStepTeBoLVInitialInjectTime");
            this.pStepTeBoLVInitialInjectTime.Name = "pStepTeBoLVInitialInjectTime";
            this.pStepTeBoLVInitialInjectTime.SymbolPath = "LVInitialInjectTime";
            //
            // labelLVInitialInjectDepth
            //
            resources.ApplyResources(this.labelLVInitialInjectDepth, "labelLVInitialInjectDepth");
            this.labelLVInitialInjectDepth.Name = "labelLVInitialInjectDepth";
            //
            // pRangeLabelLVInitialInjectDepth
            //
            resources.ApplyResources(this.pRangeLabelLVInitialInjectDepth, "pRangeLabelLVInitialInjectDepth");
            this.pRangeLabelLVInitialInjectDepth.Name = "pRangeLabelLVInitialInjectDepth";
            this.pRangeLabelLVInitialInjectDepth.SymbolPath = "LVInitialInjectDepth";
            //
            // pStepTeBoLVInitialInjectDepth
            //
            this.pStepTeBoLVInitialInjectDepth.AcceptsReturn = true;
            resources.ApplyResources(this.pStepTeBoLVInitialInjectDepth, "pStepTeBoLVInitialInjectDepth");
            this.pStepTeBoLVInitialInjectDepth.Name = "pStepTeBoLVInitialInjectDepth";
            this.pStepTeBoLVInitialInjectDepth.SymbolPath = "LVInitialInjectDepth";
            //
            // labelLVInitialInjectSpeed
            //
            resources.ApplyResources(this.labelLVInitialInjectSpeed, "labelLVInitialInjectSpeed");
            this.labelLVInitialInjectSpeed.Name = "labelLVInitialInjectSpeed";
            //
            // pRangeLabelLVInitialInjectSpeed
            //
            resources.ApplyResources(this.pRangeLabelLVInitialInjectSpeed, "pRangeLabelLVInitialInjectSpeed");
            this.pRangeLabelLVInitialInjectSpeed.Name = "pRangeLabelLVInitialInjectSpeed";
            this.pRangeLabelLVInitialInjectSpeed.SymbolPath = "LVInitialInjectSpeed";
            //
            // pStepTeBoLVInitialInjectSpeed
            //
            resources.ApplyResources(this.pStepTeBoLVInitialInjectSpeed, "pStepTeBoLVInitialInjectSpeed");
            this.pStepTeBoLVInitialInjectSpeed.Name = "pStepTeBoLVInitialInjectSpeed";
            this.pStepTeBoLVInitialInjectSpeed.SymbolPath = "LVInitialInjectSpeed";
            //
            // labelFinalInjectDepth
            //
            resources.ApplyResources(this.labelFinalInjectDepth, "labelFinalInjectDepth");
            this.labelFinalInjectDepth.Name = "labelFinalInjectDepth";
            //
            // pRangeLabelLVFinalInjectDepth
            //
            resources.ApplyResources(this.pRangeLabelLVFinalInjectDepth, "pRangeLabelLVFinalInjectDepth");
            this.pRangeLabelLVFinalInjectDepth.Name = "pRangeLabelLVFinalInjectDepth";
            this.pRangeLabelLVFinalInjectDepth.SymbolPath = "InjectDepth";
            //
            // labelLVInjectSpeed
            //
            resources.ApplyResources(this.labelLVInjectSpeed, "labelLVInjectSpeed");
            this.labelLVInjectSpeed.Name = "labelLVInjectSpeed";
            //
            // pRangeLabelLVInjectSpeed
            //
            resources.ApplyResources(this.pRangeLabelLVInjectSpeed, "pRangeLabelLVInjectSpeed");
            this.pRangeLabelLVInjectSpeed.Name = "pRangeLabelLVInjectSpeed";
            this.pRangeLabelLVInjectSpeed.SymbolPath = "LVInjectSpeed";
            //
            // pStepTeBoLVInjectSpeed
            //
            this.pStepTeBoLVInjectSpeed.AcceptsReturn = true;
            resources.ApplyResources(this.pStepTeBoLVInjectSpeed, "pStepTeBoLVInjectSpeed");
            this.pStepTeBoLVInjectSpeed.Name = "pStepTeBoLVInjectSpeed";
            this.pStepTeBoLVInjectSpeed.SymbolPath = "LVInjectSpeed";
            //
            // labelLVRampTime
            //
            resources.ApplyResources(this.labelLVRampTime, "labelLVRampTime");
            this.labelLVRampTime.Name = "labelLVRampTime";
            //
            // pRangeLabelLVRampTime
            //
            resources.ApplyResources(this.pRangeLabelLVRampTime, "pRangeLabelLVRampTime");
            this.pRangeLabelLVRampTime.Name = "pRangeLabelLVRampTime";
            this.pRangeLabelLVRampTime.SymbolPath = "LVRampTime";
            //
            // pStepTeBoLVRampTime
            //
            resources.ApplyResources(this.pStepTeBoLVRampTime, "pStepTeBoLVRampTime");
            this.pStepTeBoLVRampTime.Name = "pStepTeBoLVRampTime";
            this.pStepTeBoLVRampTime.SymbolPath = "LVRampTime";
            //
            // textBoxInjectDepth
            //
            resources.ApplyResources(this.textBoxInjectDepth, "textBoxInjectDepth");
            this.textBoxInjectDepth.Name = "textBoxInjectDepth";
            //
            // TriPlusGCInjPreInjDelayTime
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxInjectDepth);
            this.Controls.Add(this.labelFinalInjectDepth);
            this.Controls.Add(this.pRangeLabelLVFinalInjectDepth);
            this.Controls.Add(this.labelLVInjectSpeed);
            this.Controls.Add(this.pRangeLabelLVInjectSpeed);
            this.Controls.Add(this.pStepTeBoLVInjectSpeed);
            this.Controls.Add(this.labelLVRampTime);
            this.Controls.Add(this.pRangeLabelLVRampTime);
            this.Controls.Add(this.pStepTeBoLVRampTime);
            this.Controls.Add(this.labelLVInitialInjectTime);
            this.Controls.Add(this.pRangeLabelLVInitialInjectTime);
            this.Controls.Add(this.pStepTeBoLVInitialInjectTime);
            this.Controls.Add(this.labelLVInitialInjectDepth);
            this.Controls.Add(this.pRangeLabelLVInitialInjectDepth);
            this.Controls.Add(this.pStepTeBoLVInitialInjectDepth);
            this.Controls.Add(this.labelLVInitialInjectSpeed);
            this.Controls.Add(this.pRangeLabelLVInitialInjectSpeed);
            this.Controls.Add(this.pStepTeBoLVInitialInjectSpeed);
            this.Controls.Add(this.separatorLineLVProgram);
            this.Controls.Add(this.separatorLineDelays);
            this.Controls.Add(this.separatorLineInjectProgram);
            this.Controls.Add(this.pStepCoBoInjectDepth);
            this.Controls.Add(this.pStepCoBoSampleDepth);
            this.Controls.Add(this.pStepCoBoPostInjDelayTime);
            this.Controls.Add(this.pStepCoBoInjectSpeed);
            this.Controls.Add(this.labelPostInjDelayTime);
            this.Controls.Add(this.pRangeLabelPostInjDelayTime);
            this.Controls.Add(this.labelPreInjDelay);
            this.Controls.Add(this.pRangeLabelPreInjDelayTime);
            this.Controls.Add(this.labelInjectSpeed);
            this.Controls.Add(this.pRangeLabelInjectSpeed);
            this.Controls.Add(this.labelInjectDepth);
            this.Controls.Add(this.pRangeLabelInjectDepth);
            this.Name = "TriPlusGCInjPreInjDelayTime";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
