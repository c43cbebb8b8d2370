/*
 * Declares the main window class: a Syncfusion Office2007Form that also implements
 * IComponentSource, IFilterSink and IFilterSource. It holds build and version constants,
 * references to the window's tabs, menus, panels and custom controls, a database connection, three
 * handler fields of type EventHandler<SIEVEEventObj>, two Experiment references and two flags.
 * Dispose releases the component container first and then hands off to the base form.
 */
namespace Fiona
{
    using System;
    using System.Windows.Forms;
    using SIEVE.ControlLibrary;
    using System.Diagnostics;
    using System.Web;
    using SIEVE.Commons;
    using SIEVE.Data;
    using Syncfusion.Windows.Forms;
    using Syncfusion.Windows.Forms.Grid;
    using global::Fiona.Commons;
    using System.Data.Common;
    using DBAccess.Odbc;
    using log4net;
    using Syncfusion.Windows.UI;

    [DebuggerDisplay("Form1")]
    public partial class Fiona : Office2007Form, IComponentSource, IFilterSink, IFilterSource
    {
        /// <summary>
        /// Kept private, unlike the three constants below, so only code inside this class can read
        /// this value.
        /// </summary>
        private const string DBVERSION = "120909A";
        /// <summary>
        /// Public const values are copied into any assembly that references them when that assembly
        /// is compiled, so changing VERSION, EXTENTION or BUILD does not reach those assemblies
        /// until they are rebuilt.
        /// </summary>
        public const string VERSION = "2.1";
        public const string EXTENTION = "RELEASE";
        /// <summary>
        /// Held as an int rather than a string like VERSION, so it can be compared or formatted as
        /// a number without parsing.
        /// </summary>
        public const int BUILD = 377;

        /// <summary>
        /// Container for components the form owns. Dispose checks it for null before releasing it,
        /// so it may legitimately be left unassigned.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region User Interface Controls

        /// <summary>
        /// The fields in this region are only references: each one is null until it is assigned, so
        /// any code that reads them must run after the form's controls are created.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.TabControlAdv tabControlAdvTopNav;
        private Syncfusion.Windows.Forms.Tools.TabPageAdv tabPageAdvHome;
        private Syncfusion.Windows.Forms.Tools.TabPageAdv tabProcess;
        private Syncfusion.Windows.Forms.Tools.TabPageAdv tabAnalysis;
        private ImageList imageList1;
        private ImageList imageList2;
        private SIEVE.ControlLibrary.FancyPanel fancyPanelHome;
        private Syncfusion.Windows.Forms.Tools.SplashControl splashControl1;
        private Syncfusion.Windows.Forms.Tools.TabControlAdv tabControlAdvReport;
        private Syncfusion.Windows.Forms.Tools.TabPageAdv tabPageProtRep;
        private Syncfusion.Windows.Forms.Tools.TabPageAdv tabPageAdvChemSpi;
        private Syncfusion.Windows.Forms.Tools.TabPageAdv tabAlignment;
        private MainMenu mainMenu1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem sIEVEToolStripMenuItem;
        private ToolStripMenuItem newExperimentToolStripMenuItem;
        private ToolStripMenuItem openExistingExperimentToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private Syncfusion.Windows.Forms.Tools.TabPageAdv tabPageFrameDetails;
        private FilteredPropertyGrid propertyGridParams;
        private ScatterPlotFrameSelector scatterPlotFrameSelector1;
        private Syncfusion.Windows.Forms.Tools.SplitContainerAdv splitContainerAdvFilter;
        private ChemSpiderResults chemSpiderResults1;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem launchSIEVEFractionMergerToolStripMenuItem;
        private Syncfusion.Windows.Forms.Tools.SplitContainerAdv splitContainerAdvBottom;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private Syncfusion.Windows.Forms.Tools.SplitContainerAdv splitContainerAdvAnalysis;
        private ButtonAdv buttonRunAll;
        private ButtonAdv buttonAdvExport;
        private RunPanel runPanel1;
        private RunPanel runPanel2;
        private RunPanel runPanel3;
        private ButtonAdv buttonAdvUpdate;
        private FancyPanel fancyPanelParams;
        private FancyPanel fancyPanelWF;
        private Basepeaks basepeaks1;
        private RICView ricView1;
        private Identification identification1;
        private FrameFilter frameFilter1;
        private SIEVEStatusBar sieveStatusBar1;
        private ResourceMonitor resmon1;
        private ResourceMonitor resourceMonitor1;
        private ToolStripMenuItem launchRawMeatRawFileAnalyzerToolStripMenuItem;
        private Syncfusion.Windows.Forms.Tools.RadioButtonAdv radioButtonWFAlign;
        private Syncfusion.Windows.Forms.Tools.RadioButtonAdv radioButtonWFID;
        private Syncfusion.Windows.Forms.Tools.RadioButtonAdv radioButtonWFFrame;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private ToolStripMenuItem sIEVEOnlineToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem1;
        private PictureBox pictureBoxHomePage;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem saveAsMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private Panel panelWorkflow;
        private TableLayoutPanel tableLayoutPanelProcess;
        private Panel panelParams;
        private ToolStripMenuItem licenceAdministrationToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItemPDImport;
        /// <summary>
        /// A plain flag declared among the control fields. Like any bool field it starts false
        /// until something sets it.
        /// </summary>
        private bool m_batch;
        private Syncfusion.Windows.Forms.Tools.TabPageAdv tabPageAdvMZLookup;
        private MZLookupResults mzLookupResults1;
        private ToolStripMenuItem workspaceSettingsToolStripMenuItem;
        private OnlineHelp onlineHelp1;
        private OnlineHelp onlineHelp2;
        private ToolStripMenuItem createNexExperimentFromXMLTemplateToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolTip toolTip1;
        private Syncfusion.Windows.Forms.Tools.TabPageAdv tabPageAdvCEProcess;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private OnlineHelp onlineHelp3;
        private ButtonAdv buttonAdvCEUpdate;
        private FilteredPropertyGrid propertyGridCE;
        private ButtonAdv buttonAdvCEParamExport;
        private SIEVE.ControlLibrary.FancyPanel fancyPanel1;
        private ResourceMonitor resourceMonitor2;
        private Panel panel2;
        private OnlineHelp onlineHelp4;
        private PictureBox pictureBox3;
        private Syncfusion.Windows.Forms.Tools.RadioButtonAdv radioButtonAdvCEWorkflowID;
        private PictureBox pictureBox4;
        private Syncfusion.Windows.Forms.Tools.RadioButtonAdv radioButtonAdvCEWorkflowExtract;
        private Syncfusion.Windows.Forms.Tools.RadioButtonAdv radioButtonAdvCEWorkflowAnalyze;
        private ButtonAdv buttonAdvCERunWorkflow;
        private SIEVE.ControlLibrary.FancyPanel fancyPanel2;
        private SIEVE.ControlLibrary.CEControlPanel ceControlPanelExtract;
        private SIEVE.ControlLibrary.AlignControl alignControl;
        private SIEVE.ControlLibrary.FrameControl frameControl;
        private SIEVE.ControlLibrary.SearchControl searchControl;
        private SIEVE.ControlLibrary.SearchControl searchControlCE;
        private Syncfusion.Windows.Forms.Tools.TabControlAdv tabControlAdvFionaDetails;
        private Syncfusion.Windows.Forms.Tools.TabPageAdv tabPageAdvDetailsFrames;
        private Syncfusion.Windows.Forms.Tools.TabPageAdv tabPageAdvComponentDetails;
        private Syncfusion.Windows.Forms.Tools.TabPageAdv tabPageAdvRawView;
        private ToolStripMenuItem viewExperimentLogFileToolStripMenuItem;
        private SIEVE.ControlLibrary.AlignControl alignControlCE;
        private ToolStripMenuItem saveExperimentTemplateToolStripMenuItem;
        private ToolStripMenuItem rerunFrameAnnotationFiltersToolStripMenuItem;
        private ToolStripMenuItem elementalFormulaSettingsToolStripMenuItem;
        private Syncfusion.Windows.Forms.Tools.TabPageAdv tabPageAdvPathways;
        private PathwayView pathwayView1;
        private ToolStripMenuItem iCISParameterSettingsToolStripMenuItem;
        private ToolStripMenuItem genesisParameterSettingsToolStripMenuItem;
        private ToolStripMenuItem spectralDistanceParameterSettingsToolStripMenuItem;
        #endregion

        // SQL Connection
        private DbConnection _dbconn;

        private EventHandler<SIEVEEventObj> d;
        private EventHandler<SIEVEEventObj> f;
        private EventHandler<SIEVEEventObj> g;

        /// <summary>
        /// Both Experiment references are null when the form is constructed, so code that reads
        /// config or configcopy must allow for null until they are set.
        /// </summary>
        private Experiment config;
        private Experiment configcopy;
        /// <summary>
        /// Starts false, like m_batch, until it is assigned.
        /// </summary>
        private bool _runall;

        #region dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            // Child components are released only on an explicit Dispose call, where disposing is
            // true. On the finalizer path disposing is false, and other managed objects may
            // already have been finalized, so they are left alone. The null check covers a form
            // whose container was never created.
            if (disposing && (components != null)) {
                components.Dispose ();
            }
            // Runs on both paths so the base form still releases its own resources, such as its
            // window handle. It comes last so the components are already gone by the time the base
            // form tears down.
            base.Dispose (disposing);
        }
        #endregion
    }
}
