/*
 * Builds the general-settings page of a pump's instrument-method editor and registers it with the
 * device model and the editor view. The constructor creates and registers the page. The editor
 * then calls Initialize with the page object. Initialize binds the stroke-volume, degasser-mode
 * and bubble-detection controls to the pump's child properties only when the pump exposes them as
 * numeric properties, and disables or hides them otherwise. The solvent, pressure-limit and flow
 * controls are bound instead through the symbol paths set in InitializeComponent. PageEnabled can
 * be set at any time and is pushed to the page once it exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using Mivotor.DDK.V2.Bravino.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.Bravino.EditorPlugIn
{
    public class PumpGeneralPage : UserControl, IInitPage
    {
        /// <summary>
        /// Pump device whose child properties feed the optional controls; set once in the
        /// constructor and non-null after it.
        /// </summary>
        private readonly IDevice m_Pump;
        /// <summary>
        /// Requested enabled state, kept apart from the page because PageEnabled may be set before
        /// Initialize supplies the page.
        /// </summary>
        private bool m_PageEnabled;
        /// <summary>
        /// Null until Initialize runs.
        /// </summary>
        private IPage m_Page;

        #region Control Initialization

        /// <summary>
        /// The argument checks run after InitializeComponent, so a null argument throws
        /// ArgumentNullException after the child controls already exist.
        /// </summary>
        public PumpGeneralPage(IEditorPlugIn plugIn, IDeviceModel deviceModel, IDevice pumpDevice, IEditorDeviceView editorView)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            if(plugIn == null)
                throw (new ArgumentNullException("plugIn"));
            if(pumpDevice == null)
                throw (new ArgumentNullException("pumpDevice"));
            if(deviceModel == null)
                throw (new ArgumentNullException("deviceModel"));
            if(editorView == null)
                throw (new ArgumentNullException("editorView"));

            m_Pump = pumpDevice;
            // The page starts enabled unless PageEnabled is set to false before Initialize.
            m_PageEnabled = true;

            // The page wraps this control under the pump page caption. It is placed early in the
            // wizard order and also added to the editor view's pages.
            IPage dialogPage = deviceModel.CreatePage(this, Resources.PumpPageCaption, pumpDevice);
            deviceModel.WizardPages.Add(dialogPage, WizardPageOrder.Early);
            editorView.Pages.Add(dialogPage);
        }

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            // Assigned before the property check, because the controllers built there take
            // m_Page.Component.
            m_Page = page;
            CheckForDegasserAndStrokeVolProperties();

            var helpSupport = m_Page as IPageHelpSupport;
            helpSupport.TopicId = (HelpTopicId)16600100;
           
            // Applies any value that PageEnabled received before the page existed.
            m_Page.Enabled = m_PageEnabled;
        }

        /// <summary>
        /// Write-only: stores the value and applies it at once if Initialize has already supplied
        /// the page; otherwise Initialize applies it later.
        /// </summary>
        public bool PageEnabled { set { m_PageEnabled = value; if(m_Page != null) m_Page.Enabled = m_PageEnabled; } }


        #endregion

        /// <summary>
        /// For each of the three optional properties, looks up the pump's child by name and casts
        /// it to INumericProperty, so a missing child or one of another type yields null. A
        /// non-null result gets a controller that ties the control to the property through the page
        /// component; a null result leaves the control unusable.
        /// </summary>
        private void CheckForDegasserAndStrokeVolProperties()
        {
            var property = m_Pump.Child("StrokeVolume") as INumericProperty;
            if (property != null)
            {
                PropertyStepListController coboSVolControl = new PropertyStepListController(m_Page.Component, coboStrokeVolumen,
                                                                       property);
            }
            else
            {
                // Stroke volume is only disabled, so its combo box and label stay visible, unlike
                // the degasser and bubble-detection controls below.
                coboStrokeVolumen.Enabled = false;
            }


            property = m_Pump.Child(PumpProperties.DegasserMode) as INumericProperty;
            if (property != null)
            {
                PropertyStepListController coboDegassVolControl = new PropertyStepListController(m_Page.Component, coboDegasserMode,
                                                                       property);
            }
            else
            {
                // The chained assignment sets Visible to false and then Enabled to the same value,
                // so the combo box and its label are hidden together.
                coboDegasserMode.Enabled = coboDegasserMode.Visible = false;
                laDegasserMode.Enabled = laDegasserMode.Visible = false;
            }

            property = m_Pump.Child(PumpProperties.BubbleDetection) as INumericProperty;
            if (property != null)
            {
                // Bubble detection is a numeric property edited through a check-box controller.
                // When it is absent only the check box is hidden, since it has no separate label.
                PropertyStepCheckBoxController checkBubbleControl = new PropertyStepCheckBoxController(m_Page.Component, checkboBubbleDetection,
                                                                       property);
            }
            else
            {
                checkboBubbleDetection.Enabled = checkboBubbleDetection.Visible = false;
            }
        }

        /// <summary>
        /// Names of child properties looked up on the pump device.
        /// </summary>
        internal static class PumpProperties
        {
            public const string DegasserMode = "DegasserMode";
            public const string BubbleDetection = "BubbleDetection";
            public const string StrokeVolume = "StrokeVolume";
        }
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
        private System.ComponentModel.IContainer components;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine sepLineSolvents;
        private System.Windows.Forms.Label laProzentA;
        private System.Windows.Forms.Label laProcentB;
        private System.Windows.Forms.Label laProcentC;
        private System.Windows.Forms.Label laProcentD;
        private System.Windows.Forms.Label laSolventName;
        /// <summary>
        /// These text boxes and range labels are bound by the SymbolPath strings set in
        /// InitializeComponent rather than by code in Initialize. Each range label shares its path
        /// with the matching text box.
        /// </summary>
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_PorpertySolvAName;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_PorpertySolvBName;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_PorpertySolvCName;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_PorpertySolvDName;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine sepLinePressLimits;
        private System.Windows.Forms.Label laLowerLimit;
        private System.Windows.Forms.Label laUpperLimit;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_PorpertyLowerLimit;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_PorpertyUpperLimit;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLowerLimit;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangUpperLimit;
        private System.Windows.Forms.CheckBox checkboBubbleDetection;
        private System.Windows.Forms.ComboBox coboDegasserMode;
        private System.Windows.Forms.Label laDegasserMode;
        private System.Windows.Forms.ComboBox coboStrokeVolumen;
        private System.Windows.Forms.Label laStrokeVolumen;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine sepLineGeneral;
        private System.Windows.Forms.Label laMaxFlowRamp;
        private System.Windows.Forms.Label laMaxFlowAccl;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeMaxFlowRamp;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeMaxFlowAccl;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_PropertyMaxFlowRamp;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_PropertyMaxFlowAccl;

        // component initializer adds  components
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PumpGeneralPage));
            this.sepLineSolvents = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.laProzentA = new System.Windows.Forms.Label();
            this.laProcentB = new System.Windows.Forms.Label();
            this.laProcentC = new System.Windows.Forms.Label();
            this.laProcentD = new System.Windows.Forms.Label();
            this.laSolventName = new System.Windows.Forms.Label();
            this.m_PorpertySolvAName = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.m_PorpertySolvBName = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.m_PorpertySolvCName = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.m_PorpertySolvDName = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.sepLinePressLimits = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.laLowerLimit = new System.Windows.Forms.Label();
            this.laUpperLimit = new System.Windows.Forms.Label();
            this.m_PorpertyLowerLimit = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.m_PorpertyUpperLimit = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.m_RangeLowerLimit = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_RangUpperLimit = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.checkboBubbleDetection = new System.Windows.Forms.CheckBox();
            this.coboDegasserMode = new System.Windows.Forms.ComboBox();
            this.laDegasserMode = new System.Windows.Forms.Label();
            this.coboStrokeVolumen = new System.Windows.Forms.ComboBox();
            this.laStrokeVolumen = new System.Windows.Forms.Label();
            this.sepLineGeneral = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.laMaxFlowRamp = new System.Windows.Forms.Label();
            this.laMaxFlowAccl = new System.Windows.Forms.Label();
            this.m_RangeMaxFlowRamp = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_RangeMaxFlowAccl = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_PropertyMaxFlowRamp = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.m_PropertyMaxFlowAccl = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.SuspendLayout();
            // 
            // sepLineSolvents
            // 
            this.sepLineSolvents.BackColor = System.Drawing.Color.Transparent;
            this.sepLineSolvents.ForeColor = System.Drawing.SystemColors.Desktop;
            this.sepLineSolvents.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.sepLineSolvents, "sepLineSolvents");
            this.sepLineSolvents.Name = "sepLineSolvents";
            this.sepLineSolvents.TabStop = false;
            // 
            // laProzentA
            // 
            resources.ApplyResources(this.laProzentA, "laProzentA");
            this.laProzentA.Name = "laProzentA";
            // 
            // laProcentB
            // 
            resources.ApplyResources(this.laProcentB, "laProcentB");
            this.laProcentB.Name = "laProcentB";
            // 
            // laProcentC
            // 
            resources.ApplyResources(this.laProcentC, "laProcentC");
            this.laProcentC.Name = "laProcentC";
            // 
            // laProcentD
            // 
            resources.ApplyResources(this.laProcentD, "laProcentD");
            this.laProcentD.Name = "laProcentD";
            // 
            // laSolventName
            // 
            resources.ApplyResources(this.laSolventName, "laSolventName");
            this.laSolventName.Name = "laSolventName";
            // 
            // m_PorpertySolvAName
            // 
            this.m_PorpertySolvAName.HasInfoProvider = true;
            resources.ApplyResources(this.m_PorpertySolvAName, "m_PorpertySolvAName");
            this.m_PorpertySolvAName.Name = "m_PorpertySolvAName";
            this.m_PorpertySolvAName.SymbolInfoToolTip = null;
            this.m_PorpertySolvAName.SymbolPath = "%A.Equate";
            // 
            // m_PorpertySolvBName
            // 
            this.m_PorpertySolvBName.HasInfoProvider = true;
            resources.ApplyResources(this.m_PorpertySolvBName, "m_PorpertySolvBName");
            this.m_PorpertySolvBName.Name = "m_PorpertySolvBName";
            this.m_PorpertySolvBName.SymbolInfoToolTip = null;
            this.m_PorpertySolvBName.SymbolPath = "%B.Equate";
            // 
            // m_PorpertySolvCName
            // 
            this.m_PorpertySolvCName.HasInfoProvider = true;
            resources.ApplyResources(this.m_PorpertySolvCName, "m_PorpertySolvCName");
            this.m_PorpertySolvCName.Name = "m_PorpertySolvCName";
            this.m_PorpertySolvCName.SymbolInfoToolTip = null;
            this.m_PorpertySolvCName.SymbolPath = "%C.Equate";
            // 
            // m_PorpertySolvDName
            // 
            this.m_PorpertySolvDName.HasInfoProvider = true;
            resources.ApplyResources(this.m_PorpertySolvDName, "m_PorpertySolvDName");
            this.m_PorpertySolvDName.Name = "m_PorpertySolvDName";
            this.m_PorpertySolvDName.SymbolInfoToolTip = null;
            this.m_PorpertySolvDName.SymbolPath = "%D.Equate";
            // 
            // sepLinePressLimits
            // 
            this.sepLinePressLimits.BackColor = System.Drawing.Color.Transparent;
            this.sepLinePressLimits.ForeColor = System.Drawing.SystemColors.Desktop;
            this.sepLinePressLimits.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.sepLinePressLimits, "sepLinePressLimits");
            this.sepLinePressLimits.Name = "sepLinePressLimits";
            this.sepLinePressLimits.TabStop = false;
            // 
            // laLowerLimit
            // 
            resources.ApplyResources(this.laLowerLimit, "laLowerLimit");
            this.laLowerLimit.Name = "laLowerLimit";
            // 
            // laUpperLimit
            // 
            resources.ApplyResources(this.laUpperLimit, "laUpperLimit");
            this.laUpperLimit.Name = "laUpperLimit";
            // 
            // m_PorpertyLowerLimit
            // 
            this.m_PorpertyLowerLimit.HasInfoProvider = true;
            resources.ApplyResources(this.m_PorpertyLowerLimit, "m_PorpertyLowerLimit");
            this.m_PorpertyLowerLimit.Name = "m_PorpertyLowerLimit";
            this.m_PorpertyLowerLimit.SymbolInfoToolTip = null;
            this.m_PorpertyLowerLimit.SymbolPath = "Pressure.LowerLimit";
            // 
            // m_PorpertyUpperLimit
            // 
            this.m_PorpertyUpperLimit.HasInfoProvider = true;
            resources.ApplyResources(this.m_PorpertyUpperLimit, "m_PorpertyUpperLimit");
            this.m_PorpertyUpperLimit.Name = "m_PorpertyUpperLimit";
            this.m_PorpertyUpperLimit.SymbolInfoToolTip = null;
            this.m_PorpertyUpperLimit.SymbolPath = "Pressure.UpperLimit";
            // 
            // m_RangeLowerLimit
            // 
            resources.ApplyResources(this.m_RangeLowerLimit, "m_RangeLowerLimit");
            this.m_RangeLowerLimit.Name = "m_RangeLowerLimit";
            this.m_RangeLowerLimit.SymbolPath = "Pressure.LowerLimit";
            // 
            // m_RangUpperLimit
            // 
            resources.ApplyResources(this.m_RangUpperLimit, "m_RangUpperLimit");
            this.m_RangUpperLimit.Name = "m_RangUpperLimit";
            this.m_RangUpperLimit.SymbolPath = "Pressure.UpperLimit";
            // 
            // checkboBubbleDetection
            // 
            resources.ApplyResources(this.checkboBubbleDetection, "checkboBubbleDetection");
            this.checkboBubbleDetection.Name = "checkboBubbleDetection";
            this.checkboBubbleDetection.UseVisualStyleBackColor = true;
            // 
            // coboDegasserMode
            // 
            this.coboDegasserMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coboDegasserMode.FormattingEnabled = true;
            resources.ApplyResources(this.coboDegasserMode, "coboDegasserMode");
            this.coboDegasserMode.Name = "coboDegasserMode";
            // 
            // laDegasserMode
            // 
            resources.ApplyResources(this.laDegasserMode, "laDegasserMode");
            this.laDegasserMode.Name = "laDegasserMode";
            // 
            // coboStrokeVolumen
            // 
            this.coboStrokeVolumen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coboStrokeVolumen.FormattingEnabled = true;
            resources.ApplyResources(this.coboStrokeVolumen, "coboStrokeVolumen");
            this.coboStrokeVolumen.Name = "coboStrokeVolumen";
            // 
            // laStrokeVolumen
            // 
            resources.ApplyResources(this.laStrokeVolumen, "laStrokeVolumen");
            this.laStrokeVolumen.Name = "laStrokeVolumen";
            // 
            // sepLineGeneral
            // 
            this.sepLineGeneral.BackColor = System.Drawing.Color.Transparent;
            this.sepLineGeneral.ForeColor = System.Drawing.SystemColors.Desktop;
            this.sepLineGeneral.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.sepLineGeneral, "sepLineGeneral");
            this.sepLineGeneral.Name = "sepLineGeneral";
            this.sepLineGeneral.TabStop = false;
            // 
            // laMaxFlowRamp
            // 
            resources.ApplyResources(this.laMaxFlowRamp, "laMaxFlowRamp");
            this.laMaxFlowRamp.Name = "laMaxFlowRamp";
            // 
            // laMaxFlowAccl
            // 
            resources.ApplyResources(this.laMaxFlowAccl, "laMaxFlowAccl");
            this.laMaxFlowAccl.Name = "laMaxFlowAccl";
            // 
            // m_RangeMaxFlowRamp
            // 
            resources.ApplyResources(this.m_RangeMaxFlowRamp, "m_RangeMaxFlowRamp");
            this.m_RangeMaxFlowRamp.Name = "m_RangeMaxFlowRamp";
            this.m_RangeMaxFlowRamp.SymbolPath = "MaximumFlowRamp";
            // 
            // m_RangeMaxFlowAccl
            // 
            resources.ApplyResources(this.m_RangeMaxFlowAccl, "m_RangeMaxFlowAccl");
            this.m_RangeMaxFlowAccl.Name = "m_RangeMaxFlowAccl";
            this.m_RangeMaxFlowAccl.SymbolPath = "MaxAcceleration";
            // 
            // m_PropertyMaxFlowRamp
            // 
            this.m_PropertyMaxFlowRamp.HasInfoProvider = true;
            resources.ApplyResources(this.m_PropertyMaxFlowRamp, "m_PropertyMaxFlowRamp");
            this.m_PropertyMaxFlowRamp.Name = "m_PropertyMaxFlowRamp";
            this.m_PropertyMaxFlowRamp.SymbolInfoToolTip = null;
            this.m_PropertyMaxFlowRamp.SymbolPath = "MaximumFlowRamp";
            // 
            // m_PropertyMaxFlowAccl
            // 
            this.m_PropertyMaxFlowAccl.HasInfoProvider = true;
            resources.ApplyResources(this.m_PropertyMaxFlowAccl, "m_PropertyMaxFlowAccl");
            this.m_PropertyMaxFlowAccl.Name = "m_PropertyMaxFlowAccl";
            this.m_PropertyMaxFlowAccl.SymbolInfoToolTip = null;
            this.m_PropertyMaxFlowAccl.SymbolPath = "MaxAcceleration";
            // 
            // PumpGeneralPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_RangeMaxFlowRamp);
            this.Controls.Add(this.m_RangeMaxFlowAccl);
            this.Controls.Add(this.m_PropertyMaxFlowRamp);
            this.Controls.Add(this.m_PropertyMaxFlowAccl);
            this.Controls.Add(this.laMaxFlowAccl);
            this.Controls.Add(this.laMaxFlowRamp);
            this.Controls.Add(this.sepLineGeneral);
            this.Controls.Add(this.checkboBubbleDetection);
            this.Controls.Add(this.coboDegasserMode);
            this.Controls.Add(this.laDegasserMode);
            this.Controls.Add(this.coboStrokeVolumen);
            this.Controls.Add(this.laStrokeVolumen);
            this.Controls.Add(this.m_RangUpperLimit);
            this.Controls.Add(this.m_RangeLowerLimit);
            this.Controls.Add(this.m_PorpertyUpperLimit);
            this.Controls.Add(this.m_PorpertyLowerLimit);
            this.Controls.Add(this.laUpperLimit);
            this.Controls.Add(this.laLowerLimit);
            this.Controls.Add(this.m_PorpertySolvDName);
            this.Controls.Add(this.m_PorpertySolvCName);
            this.Controls.Add(this.m_PorpertySolvBName);
            this.Controls.Add(this.m_PorpertySolvAName);
            this.Controls.Add(this.laSolventName);
            this.Controls.Add(this.laProcentD);
            this.Controls.Add(this.laProcentC);
            this.Controls.Add(this.laProcentB);
            this.Controls.Add(this.laProzentA);
            this.Controls.Add(this.sepLinePressLimits);
            this.Controls.Add(this.sepLineSolvents);
            this.Name = "PumpGeneralPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
