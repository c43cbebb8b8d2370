using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms;
using Fiona.Commons;


namespace Fiona
{
    /// <summary>
    /// Model Window for SIEVE/Fiona.
    /// Responsible for arranging the GUI components so the user can setup their analysis run and run SIEVE/Fiona.
    /// </summary>
    public partial class Fiona : Office2007Form, IComponentSource, IFilterSink, IFilterSource

    {
        #region WinForms Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer
        /// Do not change the method contents inside the source code editor.
        /// The Forms designer might not be able to load this method if it was changed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Fiona));
            this.tabControlAdvTopNav = new Syncfusion.Windows.Forms.Tools.TabControlAdv();
            this.tabPageAdvHome = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.pictureBoxHomePage = new System.Windows.Forms.PictureBox();
            this.fancyPanelHome = new SIEVE.ControlLibrary.FancyPanel();
            this.tabProcess = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.tableLayoutPanelProcess = new System.Windows.Forms.TableLayoutPanel();
            this.panelParams = new System.Windows.Forms.Panel();
            this.onlineHelp1 = new SIEVE.ControlLibrary.OnlineHelp();
            this.buttonAdvUpdate = new Syncfusion.Windows.Forms.ButtonAdv();
            this.propertyGridParams = new SIEVE.ControlLibrary.FilteredPropertyGrid();
            this.buttonAdvExport = new Syncfusion.Windows.Forms.ButtonAdv();
            this.fancyPanelParams = new SIEVE.ControlLibrary.FancyPanel();
            this.resourceMonitor1 = new SIEVE.ControlLibrary.ResourceMonitor();
            this.panelWorkflow = new System.Windows.Forms.Panel();
            this.onlineHelp2 = new SIEVE.ControlLibrary.OnlineHelp();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.radioButtonWFID = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.radioButtonWFAlign = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.radioButtonWFFrame = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.buttonRunAll = new Syncfusion.Windows.Forms.ButtonAdv();
            this.fancyPanelWF = new SIEVE.ControlLibrary.FancyPanel();
            this.alignControl = new SIEVE.ControlLibrary.AlignControl();
            this.frameControl = new SIEVE.ControlLibrary.FrameControl();
            this.searchControl = new SIEVE.ControlLibrary.SearchControl();
            this.tabPageAdvCEProcess = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.onlineHelp3 = new SIEVE.ControlLibrary.OnlineHelp();
            this.buttonAdvCEUpdate = new Syncfusion.Windows.Forms.ButtonAdv();
            this.propertyGridCE = new SIEVE.ControlLibrary.FilteredPropertyGrid();
            this.buttonAdvCEParamExport = new Syncfusion.Windows.Forms.ButtonAdv();
            this.fancyPanel1 = new SIEVE.ControlLibrary.FancyPanel();
            this.resourceMonitor2 = new SIEVE.ControlLibrary.ResourceMonitor();
            this.panel2 = new System.Windows.Forms.Panel();
            this.onlineHelp4 = new SIEVE.ControlLibrary.OnlineHelp();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.radioButtonAdvCEWorkflowID = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.radioButtonAdvCEWorkflowExtract = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.radioButtonAdvCEWorkflowAnalyze = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.buttonAdvCERunWorkflow = new Syncfusion.Windows.Forms.ButtonAdv();
            this.fancyPanel2 = new SIEVE.ControlLibrary.FancyPanel();
            this.searchControlCE = new SIEVE.ControlLibrary.SearchControl();
            this.ceControlPanelExtract = new SIEVE.ControlLibrary.CEControlPanel();
            this.alignControlCE = new SIEVE.ControlLibrary.AlignControl();
            this.tabAlignment = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.basepeaks1 = new SIEVE.ControlLibrary.Basepeaks();
            this.tabAnalysis = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.splitContainerAdvFilter = new Syncfusion.Windows.Forms.Tools.SplitContainerAdv();
            this.splitContainerAdvAnalysis = new Syncfusion.Windows.Forms.Tools.SplitContainerAdv();
            this.tabControlAdvFionaDetails = new Syncfusion.Windows.Forms.Tools.TabControlAdv();
            this.tabPageAdvDetailsFrames = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.ricView1 = new SIEVE.ControlLibrary.RICView();
            this.tabControlAdvReport = new Syncfusion.Windows.Forms.Tools.TabControlAdv();
            this.tabPageFrameDetails = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.scatterPlotFrameSelector1 = new SIEVE.ControlLibrary.ScatterPlotFrameSelector();
            this.tabPageProtRep = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.identification1 = new SIEVE.ControlLibrary.Identification();
            this.tabPageAdvChemSpi = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.chemSpiderResults1 = new SIEVE.ControlLibrary.ChemSpiderResults();
            this.tabPageAdvMZLookup = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.mzLookupResults1 = new SIEVE.ControlLibrary.MZLookupResults();
            this.tabPageAdvPathways = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.pathwayView1 = new SIEVE.ControlLibrary.PathwayView();
            this.tabPageAdvComponentDetails = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainerAdvBottom = new Syncfusion.Windows.Forms.Tools.SplitContainerAdv();
            this.sieveStatusBar1 = new SIEVE.ControlLibrary.SIEVEStatusBar();
            this.frameFilter1 = new SIEVE.ControlLibrary.FrameFilter();
            this.tabPageAdvRawView = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.sIEVEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openExistingExperimentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.newExperimentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createNexExperimentFromXMLTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveExperimentTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.workspaceSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.elementalFormulaSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iCISParameterSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.genesisParameterSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spectralDistanceParameterSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.launchSIEVEFractionMergerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.launchRawMeatRawFileAnalyzerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPDImport = new System.Windows.Forms.ToolStripMenuItem();
            this.viewExperimentLogFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rerunFrameAnnotationFiltersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sIEVEOnlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenceAdministrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.splashControl1 = new Syncfusion.Windows.Forms.Tools.SplashControl();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.runPanel1 = new SIEVE.ControlLibrary.RunPanel();
            this.runPanel2 = new SIEVE.ControlLibrary.RunPanel();
            this.runPanel3 = new SIEVE.ControlLibrary.RunPanel();
            this.resmon1 = new SIEVE.ControlLibrary.ResourceMonitor();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlAdvTopNav)).BeginInit();
            this.tabControlAdvTopNav.SuspendLayout();
            this.tabPageAdvHome.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHomePage)).BeginInit();
            this.tabProcess.SuspendLayout();
            this.tableLayoutPanelProcess.SuspendLayout();
            this.panelParams.SuspendLayout();
            this.panelWorkflow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonWFID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonWFAlign)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonWFFrame)).BeginInit();
            this.tabPageAdvCEProcess.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonAdvCEWorkflowID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonAdvCEWorkflowExtract)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonAdvCEWorkflowAnalyze)).BeginInit();
            this.tabAlignment.SuspendLayout();
            this.tabAnalysis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAdvFilter)).BeginInit();
            this.splitContainerAdvFilter.Panel1.SuspendLayout();
            this.splitContainerAdvFilter.Panel2.SuspendLayout();
            this.splitContainerAdvFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAdvAnalysis)).BeginInit();
            this.splitContainerAdvAnalysis.Panel1.SuspendLayout();
            this.splitContainerAdvAnalysis.Panel2.SuspendLayout();
            this.splitContainerAdvAnalysis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlAdvFionaDetails)).BeginInit();
            this.tabControlAdvFionaDetails.SuspendLayout();
            this.tabPageAdvDetailsFrames.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlAdvReport)).BeginInit();
            this.tabControlAdvReport.SuspendLayout();
            this.tabPageFrameDetails.SuspendLayout();
            this.tabPageProtRep.SuspendLayout();
            this.tabPageAdvChemSpi.SuspendLayout();
            this.tabPageAdvMZLookup.SuspendLayout();
            this.tabPageAdvPathways.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAdvBottom)).BeginInit();
            this.splitContainerAdvBottom.Panel1.SuspendLayout();
            this.splitContainerAdvBottom.Panel2.SuspendLayout();
            this.splitContainerAdvBottom.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlAdvTopNav
            // 
            this.tabControlAdvTopNav.ActiveTabColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.tabControlAdvTopNav.ActiveTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.tabControlAdvTopNav.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlAdvTopNav.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tabControlAdvTopNav.Controls.Add(this.tabPageAdvHome);
            this.tabControlAdvTopNav.Controls.Add(this.tabProcess);
            this.tabControlAdvTopNav.Controls.Add(this.tabPageAdvCEProcess);
            this.tabControlAdvTopNav.Controls.Add(this.tabAlignment);
            this.tabControlAdvTopNav.Controls.Add(this.tabAnalysis);
            this.tabControlAdvTopNav.Controls.Add(this.tabPageAdvRawView);
            this.tabControlAdvTopNav.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tabControlAdvTopNav.ImageList = this.imageList1;
            this.tabControlAdvTopNav.Location = new System.Drawing.Point(-4, 19);
            this.tabControlAdvTopNav.Name = "tabControlAdvTopNav";
            this.tabControlAdvTopNav.Padding = new System.Drawing.Point(5, 3);
            this.tabControlAdvTopNav.ShowScroll = false;
            this.tabControlAdvTopNav.Size = new System.Drawing.Size(1185, 742);
            this.tabControlAdvTopNav.TabIndex = 5;
            this.tabControlAdvTopNav.TabPanelBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(217)))), ((int)(((byte)(241)))));
            this.tabControlAdvTopNav.TabStyle = typeof(Syncfusion.Windows.Forms.Tools.OneNoteStyleRenderer);
            this.tabControlAdvTopNav.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // tabPageAdvHome
            // 
            this.tabPageAdvHome.Controls.Add(this.pictureBoxHomePage);
            this.tabPageAdvHome.Controls.Add(this.fancyPanelHome);
            this.tabPageAdvHome.Image = null;
            this.tabPageAdvHome.ImageIndex = 4;
            this.tabPageAdvHome.ImageSize = new System.Drawing.Size(16, 16);
            this.tabPageAdvHome.Location = new System.Drawing.Point(0, 30);
            this.tabPageAdvHome.Name = "tabPageAdvHome";
            this.tabPageAdvHome.Size = new System.Drawing.Size(1185, 712);
            this.tabPageAdvHome.TabIndex = 1;
            this.tabPageAdvHome.Text = "Home";
            this.tabPageAdvHome.ThemesEnabled = false;
            // 
            // pictureBoxHomePage
            // 
            this.pictureBoxHomePage.BackColor = System.Drawing.Color.White;
            this.pictureBoxHomePage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxHomePage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxHomePage.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxHomePage.Image")));
            this.pictureBoxHomePage.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxHomePage.Name = "pictureBoxHomePage";
            this.pictureBoxHomePage.Size = new System.Drawing.Size(1185, 712);
            this.pictureBoxHomePage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxHomePage.TabIndex = 4;
            this.pictureBoxHomePage.TabStop = false;
            // 
            // fancyPanelHome
            // 
            this.fancyPanelHome.BackColor = System.Drawing.Color.Transparent;
            this.fancyPanelHome.Location = new System.Drawing.Point(28, 18);
            this.fancyPanelHome.MaximumSize = new System.Drawing.Size(2000, 2000);
            this.fancyPanelHome.MinimumSize = new System.Drawing.Size(50, 50);
            this.fancyPanelHome.Name = "fancyPanelHome";
            this.fancyPanelHome.RPTitle = "";
            this.fancyPanelHome.Size = new System.Drawing.Size(868, 625);
            this.fancyPanelHome.TabIndex = 3;
            // 
            // tabProcess
            // 
            this.tabProcess.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(217)))), ((int)(((byte)(241)))));
            this.tabProcess.Controls.Add(this.tableLayoutPanelProcess);
            this.tabProcess.Image = null;
            this.tabProcess.ImageIndex = 4;
            this.tabProcess.ImageSize = new System.Drawing.Size(16, 16);
            this.tabProcess.Location = new System.Drawing.Point(0, -1);
            this.tabProcess.Name = "tabProcess";
            this.tabProcess.Size = new System.Drawing.Size(1185, 743);
            this.tabProcess.TabEnabled = false;
            this.tabProcess.TabIndex = 2;
            this.tabProcess.Text = "Process";
            this.tabProcess.ThemesEnabled = false;
            // 
            // tableLayoutPanelProcess
            // 
            this.tableLayoutPanelProcess.ColumnCount = 2;
            this.tableLayoutPanelProcess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tableLayoutPanelProcess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tableLayoutPanelProcess.Controls.Add(this.panelParams, 1, 0);
            this.tableLayoutPanelProcess.Controls.Add(this.resourceMonitor1, 1, 3);
            this.tableLayoutPanelProcess.Controls.Add(this.panelWorkflow, 0, 3);
            this.tableLayoutPanelProcess.Controls.Add(this.alignControl, 0, 0);
            this.tableLayoutPanelProcess.Controls.Add(this.frameControl, 0, 1);
            this.tableLayoutPanelProcess.Controls.Add(this.searchControl, 0, 2);
            this.tableLayoutPanelProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelProcess.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelProcess.Name = "tableLayoutPanelProcess";
            this.tableLayoutPanelProcess.RowCount = 4;
            this.tableLayoutPanelProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanelProcess.Size = new System.Drawing.Size(1185, 743);
            this.tableLayoutPanelProcess.TabIndex = 24;
            // 
            // panelParams
            // 
            this.panelParams.Controls.Add(this.onlineHelp1);
            this.panelParams.Controls.Add(this.buttonAdvUpdate);
            this.panelParams.Controls.Add(this.propertyGridParams);
            this.panelParams.Controls.Add(this.buttonAdvExport);
            this.panelParams.Controls.Add(this.fancyPanelParams);
            this.panelParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelParams.Location = new System.Drawing.Point(654, 3);
            this.panelParams.Name = "panelParams";
            this.tableLayoutPanelProcess.SetRowSpan(this.panelParams, 3);
            this.panelParams.Size = new System.Drawing.Size(528, 615);
            this.panelParams.TabIndex = 25;
            // 
            // onlineHelp1
            // 
            this.onlineHelp1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.onlineHelp1.BackColor = System.Drawing.Color.White;
            this.onlineHelp1.ForeColor = System.Drawing.Color.SteelBlue;
            this.onlineHelp1.Location = new System.Drawing.Point(493, 7);
            this.onlineHelp1.Name = "onlineHelp1";
            this.onlineHelp1.OnlineId = "help012";
            this.onlineHelp1.Scheme = SIEVE.ControlLibrary.OnlineHelp.HColor.Light;
            this.onlineHelp1.Size = new System.Drawing.Size(20, 20);
            this.onlineHelp1.TabIndex = 21;
            // 
            // buttonAdvUpdate
            // 
            this.buttonAdvUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdvUpdate.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.buttonAdvUpdate.BackColor = System.Drawing.Color.SteelBlue;
            this.buttonAdvUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonAdvUpdate.ForeColor = System.Drawing.Color.White;
            this.buttonAdvUpdate.Location = new System.Drawing.Point(442, 575);
            this.buttonAdvUpdate.Name = "buttonAdvUpdate";
            this.buttonAdvUpdate.Size = new System.Drawing.Size(75, 29);
            this.buttonAdvUpdate.TabIndex = 16;
            this.buttonAdvUpdate.Text = "Update";
            this.toolTip1.SetToolTip(this.buttonAdvUpdate, "Update changes in SIEVE parameters.");
            this.buttonAdvUpdate.Click += new System.EventHandler(this.OnParamUpdate);
            // 
            // propertyGridParams
            // 
            this.propertyGridParams.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGridParams.BrowsableAttributes = null;
            this.propertyGridParams.BrowsableProperties = null;
            this.propertyGridParams.Diagram = null;
            this.propertyGridParams.HiddenAttributes = null;
            this.propertyGridParams.HiddenProperties = null;
            this.propertyGridParams.Location = new System.Drawing.Point(13, 30);
            this.propertyGridParams.Name = "propertyGridParams";
            this.propertyGridParams.SelectedObject = null;
            this.propertyGridParams.Size = new System.Drawing.Size(501, 539);
            this.propertyGridParams.TabIndex = 0;
            this.propertyGridParams.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnPreviewKeyDown);
            // 
            // buttonAdvExport
            // 
            this.buttonAdvExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdvExport.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.buttonAdvExport.BackColor = System.Drawing.Color.SteelBlue;
            this.buttonAdvExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonAdvExport.ForeColor = System.Drawing.Color.White;
            this.buttonAdvExport.Location = new System.Drawing.Point(361, 575);
            this.buttonAdvExport.Name = "buttonAdvExport";
            this.buttonAdvExport.Size = new System.Drawing.Size(75, 29);
            this.buttonAdvExport.TabIndex = 12;
            this.buttonAdvExport.Text = "Export";
            this.toolTip1.SetToolTip(this.buttonAdvExport, "Save SIEVE parameters as an XML template.");
            this.buttonAdvExport.Click += new System.EventHandler(this.OnExportParams);
            // 
            // fancyPanelParams
            // 
            this.fancyPanelParams.BackColor = System.Drawing.Color.Transparent;
            this.fancyPanelParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fancyPanelParams.Location = new System.Drawing.Point(0, 0);
            this.fancyPanelParams.MaximumSize = new System.Drawing.Size(2000, 2000);
            this.fancyPanelParams.MinimumSize = new System.Drawing.Size(50, 50);
            this.fancyPanelParams.Name = "fancyPanelParams";
            this.fancyPanelParams.RPTitle = "SIEVE Parameters";
            this.fancyPanelParams.Size = new System.Drawing.Size(528, 615);
            this.fancyPanelParams.TabIndex = 20;
            // 
            // resourceMonitor1
            // 
            this.resourceMonitor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resourceMonitor1.Location = new System.Drawing.Point(654, 624);
            this.resourceMonitor1.Name = "resourceMonitor1";
            this.resourceMonitor1.Size = new System.Drawing.Size(528, 116);
            this.resourceMonitor1.TabIndex = 21;
            // 
            // panelWorkflow
            // 
            this.panelWorkflow.Controls.Add(this.onlineHelp2);
            this.panelWorkflow.Controls.Add(this.pictureBox2);
            this.panelWorkflow.Controls.Add(this.radioButtonWFID);
            this.panelWorkflow.Controls.Add(this.pictureBox1);
            this.panelWorkflow.Controls.Add(this.radioButtonWFAlign);
            this.panelWorkflow.Controls.Add(this.radioButtonWFFrame);
            this.panelWorkflow.Controls.Add(this.buttonRunAll);
            this.panelWorkflow.Controls.Add(this.fancyPanelWF);
            this.panelWorkflow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelWorkflow.Location = new System.Drawing.Point(3, 624);
            this.panelWorkflow.Name = "panelWorkflow";
            this.panelWorkflow.Size = new System.Drawing.Size(645, 116);
            this.panelWorkflow.TabIndex = 25;
            // 
            // onlineHelp2
            // 
            this.onlineHelp2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.onlineHelp2.BackColor = System.Drawing.Color.White;
            this.onlineHelp2.ForeColor = System.Drawing.Color.SteelBlue;
            this.onlineHelp2.Location = new System.Drawing.Point(608, 14);
            this.onlineHelp2.Name = "onlineHelp2";
            this.onlineHelp2.OnlineId = "help013";
            this.onlineHelp2.Scheme = SIEVE.ControlLibrary.OnlineHelp.HColor.Light;
            this.onlineHelp2.Size = new System.Drawing.Size(20, 20);
            this.onlineHelp2.TabIndex = 24;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(372, 48);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(25, 25);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 23;
            this.pictureBox2.TabStop = false;
            // 
            // radioButtonWFID
            // 
            this.radioButtonWFID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonWFID.BackColor = System.Drawing.Color.White;
            this.radioButtonWFID.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.radioButtonWFID.Enabled = false;
            this.radioButtonWFID.Font = new System.Drawing.Font("Arial", 9F);
            this.radioButtonWFID.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.radioButtonWFID.Location = new System.Drawing.Point(402, 50);
            this.radioButtonWFID.Name = "radioButtonWFID";
            this.radioButtonWFID.Size = new System.Drawing.Size(60, 35);
            this.radioButtonWFID.Style = Syncfusion.Windows.Forms.Tools.RadioButtonAdvStyle.Metro;
            this.radioButtonWFID.TabIndex = 22;
            this.radioButtonWFID.TabStop = false;
            this.radioButtonWFID.Text = "Identify";
            this.radioButtonWFID.TextContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButtonWFID.ThemesEnabled = false;
            this.radioButtonWFID.WrapText = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(287, 50);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(25, 25);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 23;
            this.pictureBox1.TabStop = false;
            // 
            // radioButtonWFAlign
            // 
            this.radioButtonWFAlign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonWFAlign.BackColor = System.Drawing.Color.White;
            this.radioButtonWFAlign.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.radioButtonWFAlign.Checked = true;
            this.radioButtonWFAlign.Font = new System.Drawing.Font("Arial", 9F);
            this.radioButtonWFAlign.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.radioButtonWFAlign.Location = new System.Drawing.Point(235, 53);
            this.radioButtonWFAlign.Name = "radioButtonWFAlign";
            this.radioButtonWFAlign.Size = new System.Drawing.Size(60, 35);
            this.radioButtonWFAlign.Style = Syncfusion.Windows.Forms.Tools.RadioButtonAdvStyle.Metro;
            this.radioButtonWFAlign.TabIndex = 22;
            this.radioButtonWFAlign.Text = "Align";
            this.radioButtonWFAlign.TextContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButtonWFAlign.ThemesEnabled = false;
            this.radioButtonWFAlign.WrapText = false;
            // 
            // radioButtonWFFrame
            // 
            this.radioButtonWFFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonWFFrame.BackColor = System.Drawing.Color.White;
            this.radioButtonWFFrame.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.radioButtonWFFrame.Enabled = false;
            this.radioButtonWFFrame.Font = new System.Drawing.Font("Arial", 9F);
            this.radioButtonWFFrame.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.radioButtonWFFrame.Location = new System.Drawing.Point(318, 53);
            this.radioButtonWFFrame.Name = "radioButtonWFFrame";
            this.radioButtonWFFrame.Size = new System.Drawing.Size(58, 35);
            this.radioButtonWFFrame.Style = Syncfusion.Windows.Forms.Tools.RadioButtonAdvStyle.Metro;
            this.radioButtonWFFrame.TabIndex = 22;
            this.radioButtonWFFrame.Text = "Frame";
            this.radioButtonWFFrame.TextContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButtonWFFrame.ThemesEnabled = false;
            this.radioButtonWFFrame.WrapText = false;
            // 
            // buttonRunAll
            // 
            this.buttonRunAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRunAll.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.buttonRunAll.BackColor = System.Drawing.Color.SteelBlue;
            this.buttonRunAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonRunAll.ForeColor = System.Drawing.Color.White;
            this.buttonRunAll.Location = new System.Drawing.Point(508, 48);
            this.buttonRunAll.Name = "buttonRunAll";
            this.buttonRunAll.Size = new System.Drawing.Size(121, 32);
            this.buttonRunAll.TabIndex = 15;
            this.buttonRunAll.Text = "Run As Workflow";
            this.toolTip1.SetToolTip(this.buttonRunAll, "SIEVE will process the workflow from the designated starting point");
            this.buttonRunAll.UseVisualStyle = false;
            this.buttonRunAll.Click += new System.EventHandler(this.OnRunAll);
            // 
            // fancyPanelWF
            // 
            this.fancyPanelWF.BackColor = System.Drawing.Color.Transparent;
            this.fancyPanelWF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fancyPanelWF.Location = new System.Drawing.Point(0, 0);
            this.fancyPanelWF.MaximumSize = new System.Drawing.Size(2000, 2000);
            this.fancyPanelWF.MinimumSize = new System.Drawing.Size(50, 50);
            this.fancyPanelWF.Name = "fancyPanelWF";
            this.fancyPanelWF.RPTitle = "Workflow Starting Point";
            this.fancyPanelWF.Size = new System.Drawing.Size(645, 116);
            this.fancyPanelWF.TabIndex = 19;
            // 
            // alignControl
            // 
            this.alignControl.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.alignControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(217)))), ((int)(((byte)(241)))));
            this.alignControl.Configuration = null;
            this.alignControl.DBConnection = null;
            this.alignControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.alignControl.Location = new System.Drawing.Point(3, 3);
            this.alignControl.LogHTML = resources.GetString("alignControl.LogHTML");
            this.alignControl.Name = "alignControl";
            this.alignControl.ProgressOverallText = null;
            this.alignControl.ProgressTaskText = null;
            this.alignControl.Rerun = false;
            this.alignControl.RPEnable = false;
            this.alignControl.RPTitle = "Align";
            this.alignControl.Size = new System.Drawing.Size(645, 201);
            this.alignControl.TabIndex = 26;
            // 
            // frameControl
            // 
            this.frameControl.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.frameControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(217)))), ((int)(((byte)(241)))));
            this.frameControl.Configuration = null;
            this.frameControl.DBConnection = null;
            this.frameControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.frameControl.Location = new System.Drawing.Point(3, 210);
            this.frameControl.LogHTML = resources.GetString("frameControl.LogHTML");
            this.frameControl.Name = "frameControl";
            this.frameControl.ProgressOverallText = null;
            this.frameControl.ProgressTaskText = null;
            this.frameControl.Rerun = false;
            this.frameControl.RPEnable = false;
            this.frameControl.RPTitle = "Frame";
            this.frameControl.Size = new System.Drawing.Size(645, 201);
            this.frameControl.TabIndex = 27;
            // 
            // searchControl
            // 
            this.searchControl.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.searchControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(217)))), ((int)(((byte)(241)))));
            this.searchControl.Configuration = null;
            this.searchControl.DBConnection = null;
            this.searchControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchControl.Location = new System.Drawing.Point(3, 417);
            this.searchControl.LogHTML = resources.GetString("searchControl.LogHTML");
            this.searchControl.Name = "searchControl";
            this.searchControl.ProgressOverallText = null;
            this.searchControl.ProgressTaskText = null;
            this.searchControl.Rerun = false;
            this.searchControl.RPEnable = false;
            this.searchControl.RPTitle = "Identify";
            this.searchControl.Size = new System.Drawing.Size(645, 201);
            this.searchControl.TabIndex = 28;
            // 
            // tabPageAdvCEProcess
            // 
            this.tabPageAdvCEProcess.Controls.Add(this.tableLayoutPanel1);
            this.tabPageAdvCEProcess.Image = null;
            this.tabPageAdvCEProcess.ImageIndex = 4;
            this.tabPageAdvCEProcess.ImageSize = new System.Drawing.Size(16, 16);
            this.tabPageAdvCEProcess.Location = new System.Drawing.Point(0, -1);
            this.tabPageAdvCEProcess.Name = "tabPageAdvCEProcess";
            this.tabPageAdvCEProcess.Size = new System.Drawing.Size(1185, 743);
            this.tabPageAdvCEProcess.TabEnabled = false;
            this.tabPageAdvCEProcess.TabIndex = 5;
            this.tabPageAdvCEProcess.TabVisible = false;
            this.tabPageAdvCEProcess.Text = "Process";
            this.tabPageAdvCEProcess.ThemesEnabled = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.resourceMonitor2, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.searchControlCE, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.ceControlPanelExtract, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.alignControlCE, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1185, 743);
            this.tableLayoutPanel1.TabIndex = 25;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.onlineHelp3);
            this.panel1.Controls.Add(this.buttonAdvCEUpdate);
            this.panel1.Controls.Add(this.propertyGridCE);
            this.panel1.Controls.Add(this.buttonAdvCEParamExport);
            this.panel1.Controls.Add(this.fancyPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(654, 3);
            this.panel1.Name = "panel1";
            this.tableLayoutPanel1.SetRowSpan(this.panel1, 3);
            this.panel1.Size = new System.Drawing.Size(528, 615);
            this.panel1.TabIndex = 25;
            // 
            // onlineHelp3
            // 
            this.onlineHelp3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.onlineHelp3.BackColor = System.Drawing.Color.White;
            this.onlineHelp3.ForeColor = System.Drawing.Color.SteelBlue;
            this.onlineHelp3.Location = new System.Drawing.Point(493, 7);
            this.onlineHelp3.Name = "onlineHelp3";
            this.onlineHelp3.OnlineId = "help012";
            this.onlineHelp3.Scheme = SIEVE.ControlLibrary.OnlineHelp.HColor.Light;
            this.onlineHelp3.Size = new System.Drawing.Size(20, 20);
            this.onlineHelp3.TabIndex = 21;
            // 
            // buttonAdvCEUpdate
            // 
            this.buttonAdvCEUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdvCEUpdate.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.buttonAdvCEUpdate.BackColor = System.Drawing.Color.SteelBlue;
            this.buttonAdvCEUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonAdvCEUpdate.ForeColor = System.Drawing.Color.White;
            this.buttonAdvCEUpdate.Location = new System.Drawing.Point(442, 575);
            this.buttonAdvCEUpdate.Name = "buttonAdvCEUpdate";
            this.buttonAdvCEUpdate.Size = new System.Drawing.Size(75, 29);
            this.buttonAdvCEUpdate.TabIndex = 16;
            this.buttonAdvCEUpdate.Text = "Update";
            this.toolTip1.SetToolTip(this.buttonAdvCEUpdate, "Update changes in SIEVE parameters.");
            this.buttonAdvCEUpdate.Click += new System.EventHandler(this.OnParamUpdate);
            // 
            // propertyGridCE
            // 
            this.propertyGridCE.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGridCE.BrowsableAttributes = null;
            this.propertyGridCE.BrowsableProperties = null;
            this.propertyGridCE.Diagram = null;
            this.propertyGridCE.HiddenAttributes = null;
            this.propertyGridCE.HiddenProperties = null;
            this.propertyGridCE.Location = new System.Drawing.Point(13, 30);
            this.propertyGridCE.Name = "propertyGridCE";
            this.propertyGridCE.SelectedObject = null;
            this.propertyGridCE.Size = new System.Drawing.Size(501, 539);
            this.propertyGridCE.TabIndex = 0;
            // 
            // buttonAdvCEParamExport
            // 
            this.buttonAdvCEParamExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdvCEParamExport.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.buttonAdvCEParamExport.BackColor = System.Drawing.Color.SteelBlue;
            this.buttonAdvCEParamExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonAdvCEParamExport.ForeColor = System.Drawing.Color.White;
            this.buttonAdvCEParamExport.Location = new System.Drawing.Point(361, 575);
            this.buttonAdvCEParamExport.Name = "buttonAdvCEParamExport";
            this.buttonAdvCEParamExport.Size = new System.Drawing.Size(75, 29);
            this.buttonAdvCEParamExport.TabIndex = 12;
            this.buttonAdvCEParamExport.Text = "Export";
            this.toolTip1.SetToolTip(this.buttonAdvCEParamExport, "Save SIEVE parameters as an XML template.");
            this.buttonAdvCEParamExport.Click += new System.EventHandler(this.OnExportParams);
            // 
            // fancyPanel1
            // 
            this.fancyPanel1.BackColor = System.Drawing.Color.Transparent;
            this.fancyPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fancyPanel1.Location = new System.Drawing.Point(0, 0);
            this.fancyPanel1.MaximumSize = new System.Drawing.Size(2000, 2000);
            this.fancyPanel1.MinimumSize = new System.Drawing.Size(50, 50);
            this.fancyPanel1.Name = "fancyPanel1";
            this.fancyPanel1.RPTitle = "SIEVE Parameters";
            this.fancyPanel1.Size = new System.Drawing.Size(528, 615);
            this.fancyPanel1.TabIndex = 20;
            // 
            // resourceMonitor2
            // 
            this.resourceMonitor2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resourceMonitor2.Location = new System.Drawing.Point(654, 624);
            this.resourceMonitor2.Name = "resourceMonitor2";
            this.resourceMonitor2.Size = new System.Drawing.Size(528, 116);
            this.resourceMonitor2.TabIndex = 21;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.onlineHelp4);
            this.panel2.Controls.Add(this.pictureBox3);
            this.panel2.Controls.Add(this.radioButtonAdvCEWorkflowID);
            this.panel2.Controls.Add(this.pictureBox4);
            this.panel2.Controls.Add(this.radioButtonAdvCEWorkflowExtract);
            this.panel2.Controls.Add(this.radioButtonAdvCEWorkflowAnalyze);
            this.panel2.Controls.Add(this.buttonAdvCERunWorkflow);
            this.panel2.Controls.Add(this.fancyPanel2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 624);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(645, 116);
            this.panel2.TabIndex = 25;
            // 
            // onlineHelp4
            // 
            this.onlineHelp4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.onlineHelp4.BackColor = System.Drawing.Color.White;
            this.onlineHelp4.ForeColor = System.Drawing.Color.SteelBlue;
            this.onlineHelp4.Location = new System.Drawing.Point(608, 14);
            this.onlineHelp4.Name = "onlineHelp4";
            this.onlineHelp4.OnlineId = "help013";
            this.onlineHelp4.Scheme = SIEVE.ControlLibrary.OnlineHelp.HColor.Light;
            this.onlineHelp4.Size = new System.Drawing.Size(20, 20);
            this.onlineHelp4.TabIndex = 24;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(372, 48);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(25, 25);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 23;
            this.pictureBox3.TabStop = false;
            // 
            // radioButtonAdvCEWorkflowID
            // 
            this.radioButtonAdvCEWorkflowID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonAdvCEWorkflowID.BackColor = System.Drawing.Color.White;
            this.radioButtonAdvCEWorkflowID.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.radioButtonAdvCEWorkflowID.Enabled = false;
            this.radioButtonAdvCEWorkflowID.Font = new System.Drawing.Font("Arial", 9F);
            this.radioButtonAdvCEWorkflowID.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.radioButtonAdvCEWorkflowID.Location = new System.Drawing.Point(402, 50);
            this.radioButtonAdvCEWorkflowID.Name = "radioButtonAdvCEWorkflowID";
            this.radioButtonAdvCEWorkflowID.Size = new System.Drawing.Size(60, 35);
            this.radioButtonAdvCEWorkflowID.Style = Syncfusion.Windows.Forms.Tools.RadioButtonAdvStyle.Metro;
            this.radioButtonAdvCEWorkflowID.TabIndex = 22;
            this.radioButtonAdvCEWorkflowID.TabStop = false;
            this.radioButtonAdvCEWorkflowID.Text = "Identify";
            this.radioButtonAdvCEWorkflowID.TextContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButtonAdvCEWorkflowID.ThemesEnabled = false;
            this.radioButtonAdvCEWorkflowID.WrapText = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(287, 50);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(25, 25);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox4.TabIndex = 23;
            this.pictureBox4.TabStop = false;
            // 
            // radioButtonAdvCEWorkflowExtract
            // 
            this.radioButtonAdvCEWorkflowExtract.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonAdvCEWorkflowExtract.BackColor = System.Drawing.Color.White;
            this.radioButtonAdvCEWorkflowExtract.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.radioButtonAdvCEWorkflowExtract.Checked = true;
            this.radioButtonAdvCEWorkflowExtract.Font = new System.Drawing.Font("Arial", 9F);
            this.radioButtonAdvCEWorkflowExtract.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.radioButtonAdvCEWorkflowExtract.Location = new System.Drawing.Point(235, 53);
            this.radioButtonAdvCEWorkflowExtract.Name = "radioButtonAdvCEWorkflowExtract";
            this.radioButtonAdvCEWorkflowExtract.Size = new System.Drawing.Size(60, 35);
            this.radioButtonAdvCEWorkflowExtract.Style = Syncfusion.Windows.Forms.Tools.RadioButtonAdvStyle.Metro;
            this.radioButtonAdvCEWorkflowExtract.TabIndex = 22;
            this.radioButtonAdvCEWorkflowExtract.Text = "Align";
            this.radioButtonAdvCEWorkflowExtract.TextContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButtonAdvCEWorkflowExtract.ThemesEnabled = false;
            this.radioButtonAdvCEWorkflowExtract.WrapText = false;
            // 
            // radioButtonAdvCEWorkflowAnalyze
            // 
            this.radioButtonAdvCEWorkflowAnalyze.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonAdvCEWorkflowAnalyze.BackColor = System.Drawing.Color.White;
            this.radioButtonAdvCEWorkflowAnalyze.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.radioButtonAdvCEWorkflowAnalyze.Enabled = false;
            this.radioButtonAdvCEWorkflowAnalyze.Font = new System.Drawing.Font("Arial", 9F);
            this.radioButtonAdvCEWorkflowAnalyze.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.radioButtonAdvCEWorkflowAnalyze.Location = new System.Drawing.Point(318, 53);
            this.radioButtonAdvCEWorkflowAnalyze.Name = "radioButtonAdvCEWorkflowAnalyze";
            this.radioButtonAdvCEWorkflowAnalyze.Size = new System.Drawing.Size(58, 35);
            this.radioButtonAdvCEWorkflowAnalyze.Style = Syncfusion.Windows.Forms.Tools.RadioButtonAdvStyle.Metro;
            this.radioButtonAdvCEWorkflowAnalyze.TabIndex = 22;
            this.radioButtonAdvCEWorkflowAnalyze.Text = "Extract";
            this.radioButtonAdvCEWorkflowAnalyze.TextContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButtonAdvCEWorkflowAnalyze.ThemesEnabled = false;
            this.radioButtonAdvCEWorkflowAnalyze.WrapText = false;
            // 
            // buttonAdvCERunWorkflow
            // 
            this.buttonAdvCERunWorkflow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdvCERunWorkflow.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.buttonAdvCERunWorkflow.BackColor = System.Drawing.Color.SteelBlue;
            this.buttonAdvCERunWorkflow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonAdvCERunWorkflow.ForeColor = System.Drawing.Color.White;
            this.buttonAdvCERunWorkflow.Location = new System.Drawing.Point(508, 48);
            this.buttonAdvCERunWorkflow.Name = "buttonAdvCERunWorkflow";
            this.buttonAdvCERunWorkflow.Size = new System.Drawing.Size(121, 32);
            this.buttonAdvCERunWorkflow.TabIndex = 15;
            this.buttonAdvCERunWorkflow.Text = "Run As Workflow";
            this.toolTip1.SetToolTip(this.buttonAdvCERunWorkflow, "SIEVE will process the workflow from the designated starting point");
            this.buttonAdvCERunWorkflow.UseVisualStyle = false;
            this.buttonAdvCERunWorkflow.Click += new System.EventHandler(this.OnRunAll);
            // 
            // fancyPanel2
            // 
            this.fancyPanel2.BackColor = System.Drawing.Color.Transparent;
            this.fancyPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fancyPanel2.Location = new System.Drawing.Point(0, 0);
            this.fancyPanel2.MaximumSize = new System.Drawing.Size(2000, 2000);
            this.fancyPanel2.MinimumSize = new System.Drawing.Size(50, 50);
            this.fancyPanel2.Name = "fancyPanel2";
            this.fancyPanel2.RPTitle = "Workflow Starting Point";
            this.fancyPanel2.Size = new System.Drawing.Size(645, 116);
            this.fancyPanel2.TabIndex = 19;
            // 
            // searchControlCE
            // 
            this.searchControlCE.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.searchControlCE.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(217)))), ((int)(((byte)(241)))));
            this.searchControlCE.Configuration = null;
            this.searchControlCE.DBConnection = null;
            this.searchControlCE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchControlCE.Location = new System.Drawing.Point(3, 417);
            this.searchControlCE.LogHTML = resources.GetString("searchControlCE.LogHTML");
            this.searchControlCE.Name = "searchControlCE";
            this.searchControlCE.ProgressOverallText = null;
            this.searchControlCE.ProgressTaskText = null;
            this.searchControlCE.Rerun = false;
            this.searchControlCE.RPEnable = false;
            this.searchControlCE.RPTitle = "Identify";
            this.searchControlCE.Size = new System.Drawing.Size(645, 201);
            this.searchControlCE.TabIndex = 28;
            // 
            // ceControlPanelExtract
            // 
            this.ceControlPanelExtract.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ceControlPanelExtract.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(217)))), ((int)(((byte)(241)))));
            this.ceControlPanelExtract.Configuration = null;
            this.ceControlPanelExtract.DBConnection = null;
            this.ceControlPanelExtract.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ceControlPanelExtract.Functionality = SIEVE.ControlLibrary.CEControlPanel.Function.Extract;
            this.ceControlPanelExtract.Location = new System.Drawing.Point(3, 210);
            this.ceControlPanelExtract.LogHTML = resources.GetString("ceControlPanelExtract.LogHTML");
            this.ceControlPanelExtract.Name = "ceControlPanelExtract";
            this.ceControlPanelExtract.ProgressOverallText = null;
            this.ceControlPanelExtract.ProgressTaskText = null;
            this.ceControlPanelExtract.Rerun = false;
            this.ceControlPanelExtract.RPEnable = false;
            this.ceControlPanelExtract.RPTitle = "Extract";
            this.ceControlPanelExtract.Size = new System.Drawing.Size(645, 201);
            this.ceControlPanelExtract.TabIndex = 26;
            // 
            // alignControlCE
            // 
            this.alignControlCE.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.alignControlCE.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(217)))), ((int)(((byte)(241)))));
            this.alignControlCE.Configuration = null;
            this.alignControlCE.DBConnection = null;
            this.alignControlCE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.alignControlCE.Location = new System.Drawing.Point(3, 3);
            this.alignControlCE.LogHTML = resources.GetString("alignControlCE.LogHTML");
            this.alignControlCE.Name = "alignControlCE";
            this.alignControlCE.ProgressOverallText = null;
            this.alignControlCE.ProgressTaskText = null;
            this.alignControlCE.Rerun = false;
            this.alignControlCE.RPEnable = false;
            this.alignControlCE.RPTitle = "Align";
            this.alignControlCE.Size = new System.Drawing.Size(645, 201);
            this.alignControlCE.TabIndex = 29;
            // 
            // tabAlignment
            // 
            this.tabAlignment.Controls.Add(this.basepeaks1);
            this.tabAlignment.Image = null;
            this.tabAlignment.ImageIndex = 4;
            this.tabAlignment.ImageSize = new System.Drawing.Size(16, 16);
            this.tabAlignment.Location = new System.Drawing.Point(0, -1);
            this.tabAlignment.Name = "tabAlignment";
            this.tabAlignment.Size = new System.Drawing.Size(1185, 743);
            this.tabAlignment.TabEnabled = false;
            this.tabAlignment.TabIndex = 4;
            this.tabAlignment.Text = "Alignment";
            this.tabAlignment.ThemesEnabled = false;
            // 
            // basepeaks1
            // 
            this.basepeaks1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.basepeaks1.Location = new System.Drawing.Point(0, 0);
            this.basepeaks1.Name = "basepeaks1";
            this.basepeaks1.Size = new System.Drawing.Size(1185, 743);
            this.basepeaks1.TabIndex = 0;
            // 
            // tabAnalysis
            // 
            this.tabAnalysis.Controls.Add(this.splitContainerAdvFilter);
            this.tabAnalysis.Image = null;
            this.tabAnalysis.ImageIndex = 4;
            this.tabAnalysis.ImageSize = new System.Drawing.Size(16, 16);
            this.tabAnalysis.Location = new System.Drawing.Point(0, -1);
            this.tabAnalysis.Name = "tabAnalysis";
            this.tabAnalysis.Size = new System.Drawing.Size(1185, 743);
            this.tabAnalysis.TabEnabled = false;
            this.tabAnalysis.TabIndex = 3;
            this.tabAnalysis.Text = "Analyze";
            this.tabAnalysis.ThemesEnabled = false;
            // 
            // splitContainerAdvFilter
            // 
            this.splitContainerAdvFilter.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Horizontal, System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255))))), System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207))))));
            this.splitContainerAdvFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerAdvFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerAdvFilter.FixedPanel = Syncfusion.Windows.Forms.Tools.Enums.FixedPanel.Panel2;
            this.splitContainerAdvFilter.HotBackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Horizontal, System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(151)))), ((int)(((byte)(61))))), System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(184)))), ((int)(((byte)(94))))));
            this.splitContainerAdvFilter.Location = new System.Drawing.Point(0, 0);
            this.splitContainerAdvFilter.Name = "splitContainerAdvFilter";
            this.splitContainerAdvFilter.Orientation = System.Windows.Forms.Orientation.Vertical;
            // 
            // splitContainerAdvFilter.Panel1
            // 
            this.splitContainerAdvFilter.Panel1.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(209)))), ((int)(((byte)(252))))), System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(242)))), ((int)(((byte)(255))))));
            this.splitContainerAdvFilter.Panel1.Controls.Add(this.splitContainerAdvAnalysis);
            // 
            // splitContainerAdvFilter.Panel2
            // 
            this.splitContainerAdvFilter.Panel2.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(209)))), ((int)(((byte)(252))))), System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(242)))), ((int)(((byte)(255))))));
            this.splitContainerAdvFilter.Panel2.Controls.Add(this.splitContainerAdvBottom);
            this.splitContainerAdvFilter.Size = new System.Drawing.Size(1185, 743);
            this.splitContainerAdvFilter.SplitterDistance = 631;
            this.splitContainerAdvFilter.Style = Syncfusion.Windows.Forms.Tools.Enums.Style.Metro;
            this.splitContainerAdvFilter.TabIndex = 2;
            this.splitContainerAdvFilter.Text = "splitContainerAdv1";
            // 
            // splitContainerAdvAnalysis
            // 
            this.splitContainerAdvAnalysis.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Horizontal, System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255))))), System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207))))));
            this.splitContainerAdvAnalysis.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerAdvAnalysis.HotBackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Horizontal, System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(151)))), ((int)(((byte)(61))))), System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(184)))), ((int)(((byte)(94))))));
            this.splitContainerAdvAnalysis.Location = new System.Drawing.Point(0, 0);
            this.splitContainerAdvAnalysis.Name = "splitContainerAdvAnalysis";
            this.splitContainerAdvAnalysis.Orientation = System.Windows.Forms.Orientation.Vertical;
            // 
            // splitContainerAdvAnalysis.Panel1
            // 
            this.splitContainerAdvAnalysis.Panel1.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(209)))), ((int)(((byte)(252))))), System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(242)))), ((int)(((byte)(255))))));
            this.splitContainerAdvAnalysis.Panel1.Controls.Add(this.tabControlAdvFionaDetails);
            // 
            // splitContainerAdvAnalysis.Panel2
            // 
            this.splitContainerAdvAnalysis.Panel2.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(209)))), ((int)(((byte)(252))))), System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(242)))), ((int)(((byte)(255))))));
            this.splitContainerAdvAnalysis.Panel2.Controls.Add(this.tabControlAdvReport);
            this.splitContainerAdvAnalysis.Size = new System.Drawing.Size(1183, 629);
            this.splitContainerAdvAnalysis.SplitterDistance = 254;
            this.splitContainerAdvAnalysis.Style = Syncfusion.Windows.Forms.Tools.Enums.Style.Metro;
            this.splitContainerAdvAnalysis.TabIndex = 1;
            this.splitContainerAdvAnalysis.Text = "splitContainerAdv2";
            // 
            // tabControlAdvFionaDetails
            // 
            this.tabControlAdvFionaDetails.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tabControlAdvFionaDetails.Controls.Add(this.tabPageAdvDetailsFrames);
            this.tabControlAdvFionaDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlAdvFionaDetails.ItemSize = new System.Drawing.Size(1, 20);
            this.tabControlAdvFionaDetails.Location = new System.Drawing.Point(0, 0);
            this.tabControlAdvFionaDetails.Name = "tabControlAdvFionaDetails";
            this.tabControlAdvFionaDetails.Size = new System.Drawing.Size(1183, 254);
            this.tabControlAdvFionaDetails.TabIndex = 1;
            // 
            // tabPageAdvDetailsFrames
            // 
            this.tabPageAdvDetailsFrames.Controls.Add(this.ricView1);
            this.tabPageAdvDetailsFrames.Image = null;
            this.tabPageAdvDetailsFrames.ImageSize = new System.Drawing.Size(16, 16);
            this.tabPageAdvDetailsFrames.Location = new System.Drawing.Point(23, 1);
            this.tabPageAdvDetailsFrames.MinimumSize = new System.Drawing.Size(4, 4);
            this.tabPageAdvDetailsFrames.Name = "tabPageAdvDetailsFrames";
            this.tabPageAdvDetailsFrames.Size = new System.Drawing.Size(1158, 239);
            this.tabPageAdvDetailsFrames.TabIndex = 1;
            this.tabPageAdvDetailsFrames.Text = "Frames";
            this.tabPageAdvDetailsFrames.ThemesEnabled = false;
            // 
            // ricView1
            // 
            this.ricView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(216)))), ((int)(((byte)(241)))));
            this.ricView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ricView1.Location = new System.Drawing.Point(0, 0);
            this.ricView1.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.ricView1.Name = "ricView1";
            this.ricView1.Size = new System.Drawing.Size(1158, 239);
            this.ricView1.TabIndex = 0;
            // 
            // tabControlAdvReport
            // 
            this.tabControlAdvReport.ActiveTabColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.tabControlAdvReport.ActiveTabFont = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.tabControlAdvReport.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tabControlAdvReport.Controls.Add(this.tabPageFrameDetails);
            this.tabControlAdvReport.Controls.Add(this.tabPageProtRep);
            this.tabControlAdvReport.Controls.Add(this.tabPageAdvChemSpi);
            this.tabControlAdvReport.Controls.Add(this.tabPageAdvMZLookup);
            this.tabControlAdvReport.Controls.Add(this.tabPageAdvPathways);
            this.tabControlAdvReport.Controls.Add(this.tabPageAdvComponentDetails);
            this.tabControlAdvReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlAdvReport.HotTrack = true;
            this.tabControlAdvReport.ImageAlignmentR = Syncfusion.Windows.Forms.Tools.RelativeImageAlignment.Center;
            this.tabControlAdvReport.ImageList = this.imageList2;
            this.tabControlAdvReport.Location = new System.Drawing.Point(0, 0);
            this.tabControlAdvReport.Name = "tabControlAdvReport";
            this.tabControlAdvReport.RotateTextWhenVertical = true;
            this.tabControlAdvReport.Size = new System.Drawing.Size(1183, 368);
            this.tabControlAdvReport.TabIndex = 0;
            this.tabControlAdvReport.TabPanelBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(217)))), ((int)(((byte)(241)))));
            this.tabControlAdvReport.TabStyle = typeof(Syncfusion.Windows.Forms.Tools.OneNoteStyleFlatTabsRenderer);
            // 
            // tabPageFrameDetails
            // 
            this.tabPageFrameDetails.Controls.Add(this.scatterPlotFrameSelector1);
            this.tabPageFrameDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tabPageFrameDetails.Image = null;
            this.tabPageFrameDetails.ImageIndex = 18;
            this.tabPageFrameDetails.ImageSize = new System.Drawing.Size(16, 16);
            this.tabPageFrameDetails.Location = new System.Drawing.Point(112, 1);
            this.tabPageFrameDetails.Name = "tabPageFrameDetails";
            this.tabPageFrameDetails.Size = new System.Drawing.Size(1069, 346);
            this.tabPageFrameDetails.TabFont = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.tabPageFrameDetails.TabIndex = 7;
            this.tabPageFrameDetails.Text = "Frame Report";
            this.tabPageFrameDetails.ThemesEnabled = false;
            // 
            // scatterPlotFrameSelector1
            // 
            this.scatterPlotFrameSelector1.AutoSize = true;
            this.scatterPlotFrameSelector1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scatterPlotFrameSelector1.Location = new System.Drawing.Point(0, 0);
            this.scatterPlotFrameSelector1.Margin = new System.Windows.Forms.Padding(1552, 315, 1552, 315);
            this.scatterPlotFrameSelector1.Name = "scatterPlotFrameSelector1";
            this.scatterPlotFrameSelector1.Size = new System.Drawing.Size(1069, 346);
            this.scatterPlotFrameSelector1.TabIndex = 0;
            // 
            // tabPageProtRep
            // 
            this.tabPageProtRep.Controls.Add(this.identification1);
            this.tabPageProtRep.Image = null;
            this.tabPageProtRep.ImageIndex = 19;
            this.tabPageProtRep.ImageSize = new System.Drawing.Size(16, 16);
            this.tabPageProtRep.Location = new System.Drawing.Point(112, 1);
            this.tabPageProtRep.Name = "tabPageProtRep";
            this.tabPageProtRep.Size = new System.Drawing.Size(1069, 346);
            this.tabPageProtRep.TabIndex = 1;
            this.tabPageProtRep.Text = "Protein Report";
            this.tabPageProtRep.ThemesEnabled = false;
            // 
            // identification1
            // 
            this.identification1.AutoSize = true;
            this.identification1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(217)))), ((int)(((byte)(241)))));
            this.identification1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.identification1.Location = new System.Drawing.Point(0, 0);
            this.identification1.Margin = new System.Windows.Forms.Padding(116, 48, 116, 48);
            this.identification1.Name = "identification1";
            this.identification1.Size = new System.Drawing.Size(1069, 346);
            this.identification1.TabIndex = 0;
            // 
            // tabPageAdvChemSpi
            // 
            this.tabPageAdvChemSpi.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tabPageAdvChemSpi.Controls.Add(this.chemSpiderResults1);
            this.tabPageAdvChemSpi.Image = null;
            this.tabPageAdvChemSpi.ImageIndex = 20;
            this.tabPageAdvChemSpi.ImageSize = new System.Drawing.Size(16, 16);
            this.tabPageAdvChemSpi.Location = new System.Drawing.Point(112, 1);
            this.tabPageAdvChemSpi.Name = "tabPageAdvChemSpi";
            this.tabPageAdvChemSpi.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tabPageAdvChemSpi.Size = new System.Drawing.Size(1069, 346);
            this.tabPageAdvChemSpi.TabIndex = 5;
            this.tabPageAdvChemSpi.Text = "ChemSpider";
            this.tabPageAdvChemSpi.ThemesEnabled = false;
            // 
            // chemSpiderResults1
            // 
            this.chemSpiderResults1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chemSpiderResults1.Location = new System.Drawing.Point(0, 0);
            this.chemSpiderResults1.Margin = new System.Windows.Forms.Padding(4);
            this.chemSpiderResults1.Name = "chemSpiderResults1";
            this.chemSpiderResults1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chemSpiderResults1.Size = new System.Drawing.Size(1069, 346);
            this.chemSpiderResults1.TabIndex = 0;
            // 
            // tabPageAdvMZLookup
            // 
            this.tabPageAdvMZLookup.Controls.Add(this.mzLookupResults1);
            this.tabPageAdvMZLookup.Image = null;
            this.tabPageAdvMZLookup.ImageIndex = 21;
            this.tabPageAdvMZLookup.ImageSize = new System.Drawing.Size(16, 16);
            this.tabPageAdvMZLookup.Location = new System.Drawing.Point(112, 1);
            this.tabPageAdvMZLookup.Name = "tabPageAdvMZLookup";
            this.tabPageAdvMZLookup.Size = new System.Drawing.Size(1069, 346);
            this.tabPageAdvMZLookup.TabIndex = 8;
            this.tabPageAdvMZLookup.TabVisible = false;
            this.tabPageAdvMZLookup.Text = "DB Lookup";
            this.tabPageAdvMZLookup.ThemesEnabled = false;
            // 
            // mzLookupResults1
            // 
            this.mzLookupResults1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mzLookupResults1.Location = new System.Drawing.Point(0, 0);
            this.mzLookupResults1.Name = "mzLookupResults1";
            this.mzLookupResults1.Size = new System.Drawing.Size(1069, 346);
            this.mzLookupResults1.TabIndex = 0;
            // 
            // tabPageAdvPathways
            // 
            this.tabPageAdvPathways.Controls.Add(this.pathwayView1);
            this.tabPageAdvPathways.Image = null;
            this.tabPageAdvPathways.ImageIndex = 22;
            this.tabPageAdvPathways.ImageSize = new System.Drawing.Size(16, 16);
            this.tabPageAdvPathways.Location = new System.Drawing.Point(112, 1);
            this.tabPageAdvPathways.Name = "tabPageAdvPathways";
            this.tabPageAdvPathways.Size = new System.Drawing.Size(1069, 346);
            this.tabPageAdvPathways.TabIndex = 10;
            this.tabPageAdvPathways.Text = "Pathways";
            this.tabPageAdvPathways.ThemesEnabled = false;
            // 
            // pathwayView1
            // 
            this.pathwayView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(217)))), ((int)(((byte)(241)))));
            this.pathwayView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pathwayView1.Location = new System.Drawing.Point(0, 0);
            this.pathwayView1.Name = "pathwayView1";
            this.pathwayView1.Size = new System.Drawing.Size(1069, 346);
            this.pathwayView1.TabIndex = 0;
            // 
            // tabPageAdvComponentDetails
            // 
            this.tabPageAdvComponentDetails.Image = null;
            this.tabPageAdvComponentDetails.ImageIndex = 17;
            this.tabPageAdvComponentDetails.ImageSize = new System.Drawing.Size(16, 16);
            this.tabPageAdvComponentDetails.Location = new System.Drawing.Point(112, 1);
            this.tabPageAdvComponentDetails.Name = "tabPageAdvComponentDetails";
            this.tabPageAdvComponentDetails.Size = new System.Drawing.Size(1069, 346);
            this.tabPageAdvComponentDetails.TabIndex = 9;
            this.tabPageAdvComponentDetails.TabVisible = false;
            this.tabPageAdvComponentDetails.Text = "Components";
            this.tabPageAdvComponentDetails.ThemesEnabled = false;
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "align.png");
            this.imageList2.Images.SetKeyName(1, "frame2.jpg");
            this.imageList2.Images.SetKeyName(2, "search.png");
            this.imageList2.Images.SetKeyName(3, "run.gif");
            this.imageList2.Images.SetKeyName(4, "overview.png");
            this.imageList2.Images.SetKeyName(5, "protein.jpg");
            this.imageList2.Images.SetKeyName(6, "trend.jpg");
            this.imageList2.Images.SetKeyName(7, "cluster.gif");
            this.imageList2.Images.SetKeyName(8, "submarine.gif");
            this.imageList2.Images.SetKeyName(9, "settings.gif");
            this.imageList2.Images.SetKeyName(10, "normalize.bmp");
            this.imageList2.Images.SetKeyName(11, "document_new.jpg");
            this.imageList2.Images.SetKeyName(12, "open.png");
            this.imageList2.Images.SetKeyName(13, "sieve_filter.gif");
            this.imageList2.Images.SetKeyName(14, "community.gif");
            this.imageList2.Images.SetKeyName(15, "frame_icon.png");
            this.imageList2.Images.SetKeyName(16, "protein.jpg");
            this.imageList2.Images.SetKeyName(17, "frame.jpg");
            this.imageList2.Images.SetKeyName(18, "frame0.gif");
            this.imageList2.Images.SetKeyName(19, "protein.gif");
            this.imageList2.Images.SetKeyName(20, "chemspider.gif");
            this.imageList2.Images.SetKeyName(21, "mzlookup.gif");
            this.imageList2.Images.SetKeyName(22, "Metabolism_790px_partly_labeled.png");

            // 
            // splitContainerAdvBottom
            // 
            this.splitContainerAdvBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerAdvBottom.Location = new System.Drawing.Point(0, 0);
            this.splitContainerAdvBottom.Name = "splitContainerAdvBottom";
            // 
            // splitContainerAdvBottom.Panel1
            // 
            this.splitContainerAdvBottom.Panel1.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(209)))), ((int)(((byte)(252))))), System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(242)))), ((int)(((byte)(255))))));
            this.splitContainerAdvBottom.Panel1.Controls.Add(this.sieveStatusBar1);
            // 
            // splitContainerAdvBottom.Panel2
            // 
            this.splitContainerAdvBottom.Panel2.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(209)))), ((int)(((byte)(252))))), System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(242)))), ((int)(((byte)(255))))));
            this.splitContainerAdvBottom.Panel2.Controls.Add(this.frameFilter1);
            this.splitContainerAdvBottom.Size = new System.Drawing.Size(1183, 103);
            this.splitContainerAdvBottom.SplitterDistance = 198;
            this.splitContainerAdvBottom.Style = Syncfusion.Windows.Forms.Tools.Enums.Style.Metro;
            this.splitContainerAdvBottom.TabIndex = 4;
            this.splitContainerAdvBottom.Text = "splitContainerAdv3";
            // 
            // sieveStatusBar1
            // 
            this.sieveStatusBar1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.sieveStatusBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sieveStatusBar1.Location = new System.Drawing.Point(0, 0);
            this.sieveStatusBar1.Name = "sieveStatusBar1";
            this.sieveStatusBar1.Size = new System.Drawing.Size(198, 103);
            this.sieveStatusBar1.TabIndex = 0;
            // 
            // frameFilter1
            // 
            this.frameFilter1.BackColor = System.Drawing.Color.Transparent;
            this.frameFilter1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.frameFilter1.Location = new System.Drawing.Point(0, 0);
            this.frameFilter1.Name = "frameFilter1";
            this.frameFilter1.Size = new System.Drawing.Size(978, 103);
            this.frameFilter1.TabIndex = 0;
            // 
            // tabPageAdvRawView
            // 
            this.tabPageAdvRawView.Image = null;
            this.tabPageAdvRawView.ImageSize = new System.Drawing.Size(16, 16);
            this.tabPageAdvRawView.Location = new System.Drawing.Point(0, -1);
            this.tabPageAdvRawView.Name = "tabPageAdvRawView";
            this.tabPageAdvRawView.Size = new System.Drawing.Size(1185, 743);
            this.tabPageAdvRawView.TabIndex = 6;
            this.tabPageAdvRawView.TabVisible = false;
            this.tabPageAdvRawView.ThemesEnabled = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "overview.png");
            this.imageList1.Images.SetKeyName(1, "define.bmp");
            this.imageList1.Images.SetKeyName(2, "process.gif");
            this.imageList1.Images.SetKeyName(3, "analyze2.gif");
            this.imageList1.Images.SetKeyName(4, "sbutton.gif");
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.Transparent;
            this.menuStrip1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sIEVEToolStripMenuItem,
            this.toolStripMenuItem1,
            this.toolsToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(1, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.menuStrip1.Size = new System.Drawing.Size(245, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // sIEVEToolStripMenuItem
            // 
            this.sIEVEToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(217)))), ((int)(((byte)(241)))));
            this.sIEVEToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openExistingExperimentToolStripMenuItem,
            this.toolStripSeparator3,
            this.newExperimentToolStripMenuItem,
            this.createNexExperimentFromXMLTemplateToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveExperimentTemplateToolStripMenuItem,
            this.saveAsMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.sIEVEToolStripMenuItem.Name = "sIEVEToolStripMenuItem";
            this.sIEVEToolStripMenuItem.Size = new System.Drawing.Size(42, 20);
            this.sIEVEToolStripMenuItem.Text = "File";
            // 
            // openExistingExperimentToolStripMenuItem
            // 
            this.openExistingExperimentToolStripMenuItem.Name = "openExistingExperimentToolStripMenuItem";
            this.openExistingExperimentToolStripMenuItem.Size = new System.Drawing.Size(327, 22);
            this.openExistingExperimentToolStripMenuItem.Text = "Open Existing Experiment";
            this.openExistingExperimentToolStripMenuItem.Click += new System.EventHandler(this.OnOpenExistingExp);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(324, 6);
            // 
            // newExperimentToolStripMenuItem
            // 
            this.newExperimentToolStripMenuItem.Name = "newExperimentToolStripMenuItem";
            this.newExperimentToolStripMenuItem.Size = new System.Drawing.Size(327, 22);
            this.newExperimentToolStripMenuItem.Text = "Create New Experiment";
            this.newExperimentToolStripMenuItem.Click += new System.EventHandler(this.NewExperimentClick);
            // 
            // createNexExperimentFromXMLTemplateToolStripMenuItem
            // 
            this.createNexExperimentFromXMLTemplateToolStripMenuItem.Name = "createNexExperimentFromXMLTemplateToolStripMenuItem";
            this.createNexExperimentFromXMLTemplateToolStripMenuItem.Size = new System.Drawing.Size(327, 22);
            this.createNexExperimentFromXMLTemplateToolStripMenuItem.Text = "Create New Experiment from template";
            this.createNexExperimentFromXMLTemplateToolStripMenuItem.Click += new System.EventHandler(this.OnNewFromTemplate);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(324, 6);
            // 
            // saveExperimentTemplateToolStripMenuItem
            // 
            this.saveExperimentTemplateToolStripMenuItem.Enabled = false;
            this.saveExperimentTemplateToolStripMenuItem.Name = "saveExperimentTemplateToolStripMenuItem";
            this.saveExperimentTemplateToolStripMenuItem.Size = new System.Drawing.Size(327, 22);
            this.saveExperimentTemplateToolStripMenuItem.Text = "Save Experiment template";
            this.saveExperimentTemplateToolStripMenuItem.Click += new System.EventHandler(this.OnExportParams);
            // 
            // saveAsMenuItem
            // 
            this.saveAsMenuItem.Enabled = false;
            this.saveAsMenuItem.Name = "saveAsMenuItem";
            this.saveAsMenuItem.Size = new System.Drawing.Size(327, 22);
            this.saveAsMenuItem.Text = "Save As...";
            this.saveAsMenuItem.Click += new System.EventHandler(this.OnSaveAs);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(324, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(327, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitClick);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.workspaceSettingsToolStripMenuItem,
            this.elementalFormulaSettingsToolStripMenuItem,
            this.iCISParameterSettingsToolStripMenuItem,
            this.genesisParameterSettingsToolStripMenuItem,
            this.spectralDistanceParameterSettingsToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(92, 20);
            this.toolStripMenuItem1.Text = "Workspace";
            // 
            // workspaceSettingsToolStripMenuItem
            // 
            this.workspaceSettingsToolStripMenuItem.Name = "workspaceSettingsToolStripMenuItem";
            this.workspaceSettingsToolStripMenuItem.Size = new System.Drawing.Size(325, 22);
            this.workspaceSettingsToolStripMenuItem.Text = "SIEVE Settings";
            this.workspaceSettingsToolStripMenuItem.Click += new System.EventHandler(this.OnSettings);
            // 
            // elementalFormulaSettingsToolStripMenuItem
            // 
            this.elementalFormulaSettingsToolStripMenuItem.Name = "elementalFormulaSettingsToolStripMenuItem";
            this.elementalFormulaSettingsToolStripMenuItem.Size = new System.Drawing.Size(325, 22);
            this.elementalFormulaSettingsToolStripMenuItem.Text = "Elemental Formula Settings";
            this.elementalFormulaSettingsToolStripMenuItem.Click += new System.EventHandler(this.OnElementalFormulaSettings);
            // 
            // iCISParameterSettingsToolStripMenuItem
            // 
            this.iCISParameterSettingsToolStripMenuItem.Name = "iCISParameterSettingsToolStripMenuItem";
            this.iCISParameterSettingsToolStripMenuItem.Size = new System.Drawing.Size(325, 22);
            this.iCISParameterSettingsToolStripMenuItem.Text = "ICIS Parameter Settings";
            this.iCISParameterSettingsToolStripMenuItem.Click += new System.EventHandler(this.OnICISParameterSettings);
            // 
            // genesisParameterSettingsToolStripMenuItem
            // 
            this.genesisParameterSettingsToolStripMenuItem.Name = "genesisParameterSettingsToolStripMenuItem";
            this.genesisParameterSettingsToolStripMenuItem.Size = new System.Drawing.Size(325, 22);
            this.genesisParameterSettingsToolStripMenuItem.Text = "Genesis Parameter Settings";
            this.genesisParameterSettingsToolStripMenuItem.Click += new System.EventHandler(this.OnGenesisParameterSettings);
            // 
            // spectralDistanceParameterSettingsToolStripMenuItem
            // 
            this.spectralDistanceParameterSettingsToolStripMenuItem.Name = "spectralDistanceParameterSettingsToolStripMenuItem";
            this.spectralDistanceParameterSettingsToolStripMenuItem.Size = new System.Drawing.Size(325, 22);
            this.spectralDistanceParameterSettingsToolStripMenuItem.Text = "Spectral Distance Parameter Settings";
            this.spectralDistanceParameterSettingsToolStripMenuItem.Click += new System.EventHandler(this.OnSDParameterSettings);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.launchSIEVEFractionMergerToolStripMenuItem,
            this.launchRawMeatRawFileAnalyzerToolStripMenuItem,
            this.toolStripMenuItemPDImport,
            this.viewExperimentLogFileToolStripMenuItem,
            this.rerunFrameAnnotationFiltersToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(55, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // launchSIEVEFractionMergerToolStripMenuItem
            // 
            this.launchSIEVEFractionMergerToolStripMenuItem.Name = "launchSIEVEFractionMergerToolStripMenuItem";
            this.launchSIEVEFractionMergerToolStripMenuItem.Size = new System.Drawing.Size(468, 22);
            this.launchSIEVEFractionMergerToolStripMenuItem.Text = "Launch SIEVE Fraction Merger";
            this.launchSIEVEFractionMergerToolStripMenuItem.Visible = false;
            this.launchSIEVEFractionMergerToolStripMenuItem.Click += new System.EventHandler(this.OnFractionMerge);
            // 
            // launchRawMeatRawFileAnalyzerToolStripMenuItem
            // 
            this.launchRawMeatRawFileAnalyzerToolStripMenuItem.Name = "launchRawMeatRawFileAnalyzerToolStripMenuItem";
            this.launchRawMeatRawFileAnalyzerToolStripMenuItem.Size = new System.Drawing.Size(468, 22);
            this.launchRawMeatRawFileAnalyzerToolStripMenuItem.Text = "Launch RawMeat Raw File Analyzer";
            this.launchRawMeatRawFileAnalyzerToolStripMenuItem.Visible = false;
            this.launchRawMeatRawFileAnalyzerToolStripMenuItem.Click += new System.EventHandler(this.OnOpenRawMeat);
            // 
            // toolStripMenuItemPDImport
            // 
            this.toolStripMenuItemPDImport.Enabled = false;
            this.toolStripMenuItemPDImport.Name = "toolStripMenuItemPDImport";
            this.toolStripMenuItemPDImport.Size = new System.Drawing.Size(468, 22);
            this.toolStripMenuItemPDImport.Text = "Import Search Results from Mascot or Proteome Discoverer";
            this.toolStripMenuItemPDImport.Click += new System.EventHandler(this.OnPDImport);
            // 
            // viewExperimentLogFileToolStripMenuItem
            // 
            this.viewExperimentLogFileToolStripMenuItem.Name = "viewExperimentLogFileToolStripMenuItem";
            this.viewExperimentLogFileToolStripMenuItem.Size = new System.Drawing.Size(468, 22);
            this.viewExperimentLogFileToolStripMenuItem.Text = "View Experiment Log File";
            this.viewExperimentLogFileToolStripMenuItem.Click += new System.EventHandler(this.OnOpenLogFile);
            // 
            // rerunFrameAnnotationFiltersToolStripMenuItem
            // 
            this.rerunFrameAnnotationFiltersToolStripMenuItem.Enabled = false;
            this.rerunFrameAnnotationFiltersToolStripMenuItem.Name = "rerunFrameAnnotationFiltersToolStripMenuItem";
            this.rerunFrameAnnotationFiltersToolStripMenuItem.Size = new System.Drawing.Size(468, 22);
            this.rerunFrameAnnotationFiltersToolStripMenuItem.Text = "Rerun Frame Annotation Filters";
            this.rerunFrameAnnotationFiltersToolStripMenuItem.ToolTipText = "Activates the filter processor to run ratio calculations, perfectpair, kmeans, an" +
                "d other frame annotations.";
            this.rerunFrameAnnotationFiltersToolStripMenuItem.Click += new System.EventHandler(this.OnRerunAnnotation);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sIEVEOnlineToolStripMenuItem,
            this.licenceAdministrationToolStripMenuItem,
            this.aboutToolStripMenuItem1});
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.aboutToolStripMenuItem.Text = "Help";
            // 
            // sIEVEOnlineToolStripMenuItem
            // 
            this.sIEVEOnlineToolStripMenuItem.Name = "sIEVEOnlineToolStripMenuItem";
            this.sIEVEOnlineToolStripMenuItem.Size = new System.Drawing.Size(223, 22);
            this.sIEVEOnlineToolStripMenuItem.Text = "SIEVE Online";
            this.sIEVEOnlineToolStripMenuItem.Click += new System.EventHandler(this.OnOpenWebPortal);
            // 
            // licenceAdministrationToolStripMenuItem
            // 
            this.licenceAdministrationToolStripMenuItem.Name = "licenceAdministrationToolStripMenuItem";
            this.licenceAdministrationToolStripMenuItem.Size = new System.Drawing.Size(223, 22);
            this.licenceAdministrationToolStripMenuItem.Text = "License Administration";
            this.licenceAdministrationToolStripMenuItem.Click += new System.EventHandler(this.OnLicenseAdmin);
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Size = new System.Drawing.Size(223, 22);
            this.aboutToolStripMenuItem1.Text = "About";
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.OnAbout);
            // 
            // splashControl1
            // 
            this.splashControl1.HostForm = this;
            this.splashControl1.SplashImage = ((System.Drawing.Image)(resources.GetObject("splashControl1.SplashImage")));
            this.splashControl1.TimerInterval = 1500;
            // 
            // runPanel1
            // 
            this.runPanel1.BackColor = System.Drawing.Color.Transparent;
            this.runPanel1.Location = new System.Drawing.Point(9, 15);
            this.runPanel1.Log = "";
            this.runPanel1.Name = "runPanel1";
            this.runPanel1.Rerun = false;
            this.runPanel1.RPEnable = true;
            this.runPanel1.RPTitle = "Align";
            this.runPanel1.Size = new System.Drawing.Size(422, 214);
            this.runPanel1.TabIndex = 9;
            // 
            // runPanel2
            // 
            this.runPanel2.BackColor = System.Drawing.Color.Transparent;
            this.runPanel2.Location = new System.Drawing.Point(9, 235);
            this.runPanel2.Log = "";
            this.runPanel2.Name = "runPanel2";
            this.runPanel2.Rerun = false;
            this.runPanel2.RPEnable = true;
            this.runPanel2.RPTitle = "Frame";
            this.runPanel2.Size = new System.Drawing.Size(396, 212);
            this.runPanel2.TabIndex = 10;
            // 
            // runPanel3
            // 
            this.runPanel3.BackColor = System.Drawing.Color.Transparent;
            this.runPanel3.Location = new System.Drawing.Point(9, 484);
            this.runPanel3.Log = "";
            this.runPanel3.Name = "runPanel3";
            this.runPanel3.Rerun = false;
            this.runPanel3.RPEnable = true;
            this.runPanel3.RPTitle = "Identify";
            this.runPanel3.Size = new System.Drawing.Size(396, 221);
            this.runPanel3.TabIndex = 11;
            // 
            // resmon1
            // 
            this.resmon1.BackColor = System.Drawing.Color.Transparent;
            this.resmon1.Location = new System.Drawing.Point(33, 33);
            this.resmon1.Name = "resmon1";
            this.resmon1.Size = new System.Drawing.Size(200, 200);
            this.resmon1.TabIndex = 12;
            // 
            // Fiona
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;

            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(217)))), ((int)(((byte)(241)))));
            this.ClientSize = new System.Drawing.Size(1184, 762);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.tabControlAdvTopNav);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Menu = this.mainMenu1;
            this.MinimumSize = new System.Drawing.Size(1024, 726);
            this.Name = "Fiona";
            this.Text = "SIEVE";
            ((System.ComponentModel.ISupportInitialize)(this.tabControlAdvTopNav)).EndInit();
            this.tabControlAdvTopNav.ResumeLayout(false);
            this.tabPageAdvHome.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHomePage)).EndInit();
            this.tabProcess.ResumeLayout(false);
            this.tableLayoutPanelProcess.ResumeLayout(false);
            this.panelParams.ResumeLayout(false);
            this.panelWorkflow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonWFID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonWFAlign)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonWFFrame)).EndInit();
            this.tabPageAdvCEProcess.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonAdvCEWorkflowID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonAdvCEWorkflowExtract)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonAdvCEWorkflowAnalyze)).EndInit();
            this.tabAlignment.ResumeLayout(false);
            this.tabAnalysis.ResumeLayout(false);
            this.splitContainerAdvFilter.Panel1.ResumeLayout(false);
            this.splitContainerAdvFilter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAdvFilter)).EndInit();
            this.splitContainerAdvFilter.ResumeLayout(false);
            this.splitContainerAdvAnalysis.Panel1.ResumeLayout(false);
            this.splitContainerAdvAnalysis.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAdvAnalysis)).EndInit();
            this.splitContainerAdvAnalysis.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlAdvFionaDetails)).EndInit();
            this.tabControlAdvFionaDetails.ResumeLayout(false);
            this.tabPageAdvDetailsFrames.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlAdvReport)).EndInit();
            this.tabControlAdvReport.ResumeLayout(false);
            this.tabPageFrameDetails.ResumeLayout(false);
            this.tabPageFrameDetails.PerformLayout();
            this.tabPageProtRep.ResumeLayout(false);
            this.tabPageProtRep.PerformLayout();
            this.tabPageAdvChemSpi.ResumeLayout(false);
            this.tabPageAdvMZLookup.ResumeLayout(false);
            this.tabPageAdvPathways.ResumeLayout(false);
            this.splitContainerAdvBottom.Panel1.ResumeLayout(false);
            this.splitContainerAdvBottom.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAdvBottom)).EndInit();
            this.splitContainerAdvBottom.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

}
}
