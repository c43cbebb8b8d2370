/*
 * Settings dialog that loads stored application settings into its controls when constructed, lets
 * the user edit them, and writes them back to Settings.Default when Save & Close is pressed. The
 * public properties are thin string views over the controls, with check boxes exposed as "1" or
 * "0", and the constructor fills the form through them after InitializeComponent has created the
 * controls. Three directory combo boxes share one folder browser opened from their drop-down
 * event, while the SEQUEST combo opens a file picker instead. Callers read IsOK after the dialog
 * closes to learn whether the values were saved.
 */
namespace Fiona
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using SIEVE.Data;
	using global::Fiona.Properties;
	/// <summary>
	/// Summary description for Settings.
	/// </summary>
	public class SIEVESettings : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owns components created with it, such as the tool tip, so Dispose can release them
		/// together.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button button1;
		private Syncfusion.Windows.Forms.Tools.NumericUpDownExt numericUpDownCPUs;
		private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabelCPUs;
		private Syncfusion.Windows.Forms.Tools.CheckBoxAdv checkBoxSmooth;
		/// <summary>
		/// Shared by all three directory combo boxes through OnDropDown.
		/// </summary>
		private FolderBrowserDialog folderBrowserDialog1;
		private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel1;
		private Syncfusion.Windows.Forms.Tools.ComboBoxAdv comboBoxRawFile;
		private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel2;
		private Syncfusion.Windows.Forms.Tools.ComboBoxAdv comboBoxParamsPath;
		private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel4;
		private Syncfusion.Windows.Forms.Tools.ComboBoxAdv comboBoxWorkDir;
		private System.Windows.Forms.CheckBox checkBoxSeq;
		private Syncfusion.Windows.Forms.Tools.ComboBoxAdv comboBoxAdvSeq;
		private System.Windows.Forms.GroupBox groupBoxRICSettings;
		private System.Windows.Forms.GroupBox groupBoxDirSettings;
		private System.Windows.Forms.GroupBox groupBoxProxySettings;
		private Syncfusion.Windows.Forms.Tools.CheckBoxAdv checkBoxProxy;
		private System.Windows.Forms.TextBox textBoxProxy;
		private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabelProxy;
		private System.Windows.Forms.ToolTip toolTip1;
		private SIEVE.ControlLibrary.OnlineHelp onlineHelp1;

		#region Field
		/// <summary>
		/// Set only by OnSave; it stays false when the form is closed any other way, and IsOK
		/// reports it to the caller.
		/// </summary>
		private bool _IsOK;
		#endregion

		#region Constructor
		/// <summary>Constructor</summary>
		public SIEVESettings()
		{
			//
			// Required for Windows Form Designer support
			//
			this._IsOK = false;
			// Must run before any property below, since every property reads or writes a control
			// that InitializeComponent creates.
			InitializeComponent();
			this.comboBoxAdvSeq.Text = global::Fiona.Properties.Settings.Default.SEQUESTEXE;
			// Checking the box in the else branch raises CheckedChanged, whose handler hides the
			// combo and rewrites its text to LOCAL; a stored path therefore does not survive into
			// the combo.
			if (this.comboBoxAdvSeq.Text.Equals("LOCAL"))
				this.checkBoxSeq.Checked = false;
			else
				this.checkBoxSeq.Checked = true;
			// Leaves the box unchecked whatever was stored; if the branch above had checked it,
			// this raises CheckedChanged again, so the combo always ends hidden with the text
			// LOCAL.
			this.checkBoxSeq.Checked = false;
			// The stored value is passed as text and parsed by the CPUs setter with
			// Convert.ToDecimal, so a non-numeric stored value throws FormatException here.
			this.CPUs = global::Fiona.Properties.Settings.Default.CPUS.ToString();
			// Stored booleans are turned into the "1" or "0" strings that the properties expect.
			this.IsSmooth = (global::Fiona.Properties.Settings.Default.SMOOTH ? "1" : "0");
			
			this.WorkPath = global::Fiona.Properties.Settings.Default.WORKPATH;
			this.ParamPath = global::Fiona.Properties.Settings.Default.PARAMPATH;
			this.RawPath = global::Fiona.Properties.Settings.Default.RAWPATH;

			// Keeps the processor count hidden even though it is still loaded and saved.
			this.numericUpDownCPUs.Visible = false;

			this.ChemSpiderProxy = (global::Fiona.Properties.Settings.Default.USEPROXY ? "1" : "0");
			this.ChemSpiderProxyURL = global::Fiona.Properties.Settings.Default.PROXYURL;


		}
		#endregion
		#region Disposer
		/// <summary>dispose</summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.button1 = new System.Windows.Forms.Button();
            this.numericUpDownCPUs = new Syncfusion.Windows.Forms.Tools.NumericUpDownExt();
            this.autoLabelCPUs = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.checkBoxSmooth = new Syncfusion.Windows.Forms.Tools.CheckBoxAdv();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.autoLabel1 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.comboBoxRawFile = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
            this.autoLabel2 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.comboBoxParamsPath = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
            this.autoLabel4 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.comboBoxWorkDir = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
            this.checkBoxSeq = new System.Windows.Forms.CheckBox();
            this.comboBoxAdvSeq = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
            this.groupBoxRICSettings = new System.Windows.Forms.GroupBox();
            this.groupBoxDirSettings = new System.Windows.Forms.GroupBox();
            this.groupBoxProxySettings = new System.Windows.Forms.GroupBox();
            this.autoLabelProxy = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.textBoxProxy = new System.Windows.Forms.TextBox();
            this.checkBoxProxy = new Syncfusion.Windows.Forms.Tools.CheckBoxAdv();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.onlineHelp1 = new SIEVE.ControlLibrary.OnlineHelp();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCPUs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxSmooth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxRawFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxParamsPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxWorkDir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAdvSeq)).BeginInit();
            this.groupBoxRICSettings.SuspendLayout();
            this.groupBoxDirSettings.SuspendLayout();
            this.groupBoxProxySettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxProxy)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(320, 434);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(112, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Save && Close";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.OnSave);
            // 
            // numericUpDownCPUs
            // 
            this.numericUpDownCPUs.Location = new System.Drawing.Point(90, 424);
            this.numericUpDownCPUs.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.numericUpDownCPUs.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownCPUs.Name = "numericUpDownCPUs";
            this.numericUpDownCPUs.Size = new System.Drawing.Size(48, 20);
            this.numericUpDownCPUs.TabIndex = 3;
            this.numericUpDownCPUs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownCPUs.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numericUpDownCPUs.Visible = false;
            // 
            // autoLabelCPUs
            // 
            this.autoLabelCPUs.DX = -66;
            this.autoLabelCPUs.DY = 3;
            this.autoLabelCPUs.LabeledControl = this.numericUpDownCPUs;
            this.autoLabelCPUs.Location = new System.Drawing.Point(24, 427);
            this.autoLabelCPUs.Name = "autoLabelCPUs";
            this.autoLabelCPUs.Size = new System.Drawing.Size(62, 13);
            this.autoLabelCPUs.TabIndex = 4;
            this.autoLabelCPUs.Text = "Processors:";
            this.autoLabelCPUs.Visible = false;
            // 
            // checkBoxSmooth
            // 
            this.checkBoxSmooth.Checked = true;
            this.checkBoxSmooth.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSmooth.Location = new System.Drawing.Point(25, 37);
            this.checkBoxSmooth.Name = "checkBoxSmooth";
            this.checkBoxSmooth.Size = new System.Drawing.Size(194, 21);
            this.checkBoxSmooth.TabIndex = 5;
            this.checkBoxSmooth.Text = "Use line smoothing on RIC plots:";
            this.checkBoxSmooth.ThemesEnabled = false;
            // 
            // autoLabel1
            // 
            this.autoLabel1.DY = -17;
            this.autoLabel1.LabeledControl = this.comboBoxRawFile;
            this.autoLabel1.Location = new System.Drawing.Point(17, 65);
            this.autoLabel1.Name = "autoLabel1";
            this.autoLabel1.Position = Syncfusion.Windows.Forms.Tools.AutoLabelPosition.TopLeft;
            this.autoLabel1.Size = new System.Drawing.Size(126, 13);
            this.autoLabel1.TabIndex = 7;
            this.autoLabel1.Text = "Raw file default directory:";
            // 
            // comboBoxRawFile
            // 
            this.comboBoxRawFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxRawFile.Location = new System.Drawing.Point(17, 82);
            this.comboBoxRawFile.Name = "comboBoxRawFile";
            this.comboBoxRawFile.Size = new System.Drawing.Size(384, 21);
            this.comboBoxRawFile.TabIndex = 8;
            this.comboBoxRawFile.Text = "c:\\";
            this.comboBoxRawFile.DropDown += new System.EventHandler(this.OnDropDown);
            // 
            // autoLabel2
            // 
            this.autoLabel2.DY = -17;
            this.autoLabel2.LabeledControl = this.comboBoxParamsPath;
            this.autoLabel2.Location = new System.Drawing.Point(17, 111);
            this.autoLabel2.Name = "autoLabel2";
            this.autoLabel2.Position = Syncfusion.Windows.Forms.Tools.AutoLabelPosition.TopLeft;
            this.autoLabel2.Size = new System.Drawing.Size(176, 13);
            this.autoLabel2.TabIndex = 7;
            this.autoLabel2.Text = "SEQUEST params default directory:";
            this.autoLabel2.Visible = false;
            // 
            // comboBoxParamsPath
            // 
            this.comboBoxParamsPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxParamsPath.Location = new System.Drawing.Point(17, 128);
            this.comboBoxParamsPath.Name = "comboBoxParamsPath";
            this.comboBoxParamsPath.Size = new System.Drawing.Size(384, 21);
            this.comboBoxParamsPath.TabIndex = 8;
            this.comboBoxParamsPath.Text = "c:\\";
            this.comboBoxParamsPath.Visible = false;
            this.comboBoxParamsPath.DropDown += new System.EventHandler(this.OnDropDown);
            // 
            // autoLabel4
            // 
            this.autoLabel4.DY = -17;
            this.autoLabel4.LabeledControl = this.comboBoxWorkDir;
            this.autoLabel4.Location = new System.Drawing.Point(17, 24);
            this.autoLabel4.Name = "autoLabel4";
            this.autoLabel4.Position = Syncfusion.Windows.Forms.Tools.AutoLabelPosition.TopLeft;
            this.autoLabel4.Size = new System.Drawing.Size(143, 13);
            this.autoLabel4.TabIndex = 7;
            this.autoLabel4.Text = "Workspace default directory:";
            // 
            // comboBoxWorkDir
            // 
            this.comboBoxWorkDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxWorkDir.Location = new System.Drawing.Point(17, 41);
            this.comboBoxWorkDir.Name = "comboBoxWorkDir";
            this.comboBoxWorkDir.Size = new System.Drawing.Size(384, 21);
            this.comboBoxWorkDir.TabIndex = 8;
            this.comboBoxWorkDir.Text = "c:\\";
            this.comboBoxWorkDir.DropDown += new System.EventHandler(this.OnDropDown);
            // 
            // checkBoxSeq
            // 
            this.checkBoxSeq.AutoSize = true;
            this.checkBoxSeq.Location = new System.Drawing.Point(12, 374);
            this.checkBoxSeq.Name = "checkBoxSeq";
            this.checkBoxSeq.Size = new System.Drawing.Size(219, 17);
            this.checkBoxSeq.TabIndex = 9;
            this.checkBoxSeq.Text = "Use external SEQUEST binary (full path):";
            this.checkBoxSeq.UseVisualStyleBackColor = true;
            this.checkBoxSeq.Visible = false;
            this.checkBoxSeq.CheckedChanged += new System.EventHandler(this.OnCheckSeqChanged);
            // 
            // comboBoxAdvSeq
            // 
            this.comboBoxAdvSeq.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxAdvSeq.Location = new System.Drawing.Point(12, 397);
            this.comboBoxAdvSeq.Name = "comboBoxAdvSeq";
            this.comboBoxAdvSeq.Size = new System.Drawing.Size(420, 21);
            this.comboBoxAdvSeq.TabIndex = 8;
            this.comboBoxAdvSeq.Text = "c:\\";
            this.comboBoxAdvSeq.Visible = false;
            this.comboBoxAdvSeq.DropDown += new System.EventHandler(this.OnDropDownFile);
            // 
            // groupBoxRICSettings
            // 
            this.groupBoxRICSettings.Controls.Add(this.checkBoxSmooth);
            this.groupBoxRICSettings.Location = new System.Drawing.Point(12, 194);
            this.groupBoxRICSettings.Name = "groupBoxRICSettings";
            this.groupBoxRICSettings.Size = new System.Drawing.Size(420, 84);
            this.groupBoxRICSettings.TabIndex = 10;
            this.groupBoxRICSettings.TabStop = false;
            this.groupBoxRICSettings.Text = "RIC Plot Generation Option";
            // 
            // groupBoxDirSettings
            // 
            this.groupBoxDirSettings.Controls.Add(this.autoLabel4);
            this.groupBoxDirSettings.Controls.Add(this.autoLabel1);
            this.groupBoxDirSettings.Controls.Add(this.comboBoxRawFile);
            this.groupBoxDirSettings.Controls.Add(this.comboBoxWorkDir);
            this.groupBoxDirSettings.Controls.Add(this.comboBoxParamsPath);
            this.groupBoxDirSettings.Controls.Add(this.autoLabel2);
            this.groupBoxDirSettings.Location = new System.Drawing.Point(12, 12);
            this.groupBoxDirSettings.Name = "groupBoxDirSettings";
            this.groupBoxDirSettings.Size = new System.Drawing.Size(420, 176);
            this.groupBoxDirSettings.TabIndex = 11;
            this.groupBoxDirSettings.TabStop = false;
            this.groupBoxDirSettings.Text = "Default Directories";
            // 
            // groupBoxProxySettings
            // 
            this.groupBoxProxySettings.Controls.Add(this.autoLabelProxy);
            this.groupBoxProxySettings.Controls.Add(this.textBoxProxy);
            this.groupBoxProxySettings.Controls.Add(this.checkBoxProxy);
            this.groupBoxProxySettings.Location = new System.Drawing.Point(13, 284);
            this.groupBoxProxySettings.Name = "groupBoxProxySettings";
            this.groupBoxProxySettings.Size = new System.Drawing.Size(419, 84);
            this.groupBoxProxySettings.TabIndex = 12;
            this.groupBoxProxySettings.TabStop = false;
            this.groupBoxProxySettings.Text = "Proxy Settings";
            // 
            // autoLabelProxy
            // 
            this.autoLabelProxy.DX = -65;
            this.autoLabelProxy.DY = 3;
            this.autoLabelProxy.LabeledControl = this.textBoxProxy;
            this.autoLabelProxy.Location = new System.Drawing.Point(24, 52);
            this.autoLabelProxy.Name = "autoLabelProxy";
            this.autoLabelProxy.Size = new System.Drawing.Size(61, 13);
            this.autoLabelProxy.TabIndex = 3;
            this.autoLabelProxy.Text = "Proxy URL:";
            this.toolTip1.SetToolTip(this.autoLabelProxy, "URL should be of the form http://myproxy.server.net:12345");
            // 
            // textBoxProxy
            // 
            this.textBoxProxy.Location = new System.Drawing.Point(89, 49);
            this.textBoxProxy.Name = "textBoxProxy";
            this.textBoxProxy.Size = new System.Drawing.Size(311, 20);
            this.textBoxProxy.TabIndex = 2;
            // 
            // checkBoxProxy
            // 
            this.checkBoxProxy.Location = new System.Drawing.Point(24, 19);
            this.checkBoxProxy.Name = "checkBoxProxy";
            this.checkBoxProxy.Size = new System.Drawing.Size(293, 21);
            this.checkBoxProxy.TabIndex = 1;
            this.checkBoxProxy.Text = "Use system web proxy settings for ChemSpider";
            this.checkBoxProxy.ThemesEnabled = false;
            // 
            // onlineHelp1
            // 
            this.onlineHelp1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(217)))), ((int)(((byte)(241)))));
            this.onlineHelp1.Location = new System.Drawing.Point(413, 0);
            this.onlineHelp1.Name = "onlineHelp1";
            this.onlineHelp1.OnlineId = "help001";
            this.onlineHelp1.Scheme = SIEVE.ControlLibrary.OnlineHelp.HColor.Blue;
            this.onlineHelp1.Size = new System.Drawing.Size(13, 19);
            this.onlineHelp1.TabIndex = 13;
            // 
            // SIEVESettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(214)))), ((int)(((byte)(241)))));
            this.ClientSize = new System.Drawing.Size(444, 472);
            this.Controls.Add(this.onlineHelp1);
            this.Controls.Add(this.groupBoxProxySettings);
            this.Controls.Add(this.groupBoxDirSettings);
            this.Controls.Add(this.groupBoxRICSettings);
            this.Controls.Add(this.checkBoxSeq);
            this.Controls.Add(this.comboBoxAdvSeq);
            this.Controls.Add(this.autoLabelCPUs);
            this.Controls.Add(this.numericUpDownCPUs);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(450, 500);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(450, 500);
            this.Name = "SIEVESettings";
            this.ShowIcon = false;
            this.Text = "SIEVE Settings";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCPUs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxSmooth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxRawFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxParamsPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxWorkDir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAdvSeq)).EndInit();
            this.groupBoxRICSettings.ResumeLayout(false);
            this.groupBoxDirSettings.ResumeLayout(false);
            this.groupBoxDirSettings.PerformLayout();
            this.groupBoxProxySettings.ResumeLayout(false);
            this.groupBoxProxySettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxProxy)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region Public Properties
		/// <summary>OK</summary>
		public bool IsOK
		{
			get
			{
				return this._IsOK;
			}
		}

		/// <summary>
		/// String form of the smoothing check box: "1" means checked; the setter treats any other
		/// text, including "0" or "true", as unchecked, and a null value throws
		/// NullReferenceException from value.Equals.
		/// </summary>
		public string IsSmooth
		{
			get
			{
				if( this.checkBoxSmooth.Checked )
					return "1";
				else
					return "0";
			}
			set
			{
				if(value.Equals("1"))
					this.checkBoxSmooth.Checked = true;
				else
					this.checkBoxSmooth.Checked = false;
				return;
			}
		}
		public string CPUs
		{
			get
			{
				return this.numericUpDownCPUs.Value.ToString();
			}
			set
			{
				// Convert.ToDecimal returns 0 for null and throws FormatException for text that is
				// not a number; the result then goes to the control's Value.
				this.numericUpDownCPUs.Value = Convert.ToDecimal(value);
				return;
			}
		}
		///<summary>Path for SEQUEST executable</summary>
		public string SEQUEST
		{
			get
			{
				// Reads the combo text, which the check-box handler keeps at LOCAL.
				return this.comboBoxAdvSeq.Text;
			}
			set
			{
				return;
			}
		}


		///<summary>Path for Virtual Data Folder</summary>
		public string WorkPath
		{
			// Passes the text straight through with no check that the directory exists; ParamPath
			// and RawPath behave the same.
			get
			{
				return this.comboBoxWorkDir.Text;
			}
			set
			{
				this.comboBoxWorkDir.Text = value;
				return;
			}
		}
		///<summary>Path for Parameters files</summary>
		public string ParamPath
		{
			get
			{
				return this.comboBoxParamsPath.Text;
			}
			set
			{
				this.comboBoxParamsPath.Text = value;
				return;
			}
		}
		///<summary>Path for Peakmap/User files</summary>
		public string RawPath
		{
			get
			{
				return this.comboBoxRawFile.Text;
			}
			set
			{
				this.comboBoxRawFile.Text = value;
				return;
			}
		}


		#region ChemSpider Proxy Settings

		/// <summary>
		/// Sets and gets whether the system web proxy settings are used for ChemSpider ("1") or not ("0").
		/// </summary>
		public string ChemSpiderProxy
		{
			get
			{
				if( this.checkBoxProxy.Checked )
					return "1";
				else
					return "0";
			}
			set
			{
				// Only the exact string "1" checks the box; a null value throws.
				if( value.Equals("1") )
					this.checkBoxProxy.Checked = true;
				else
					this.checkBoxProxy.Checked = false;
				return;
			}
		}

		/// <summary>
		/// Sets and gets the proxy URL used for connections to ChemSpider.
		/// </summary>
		public string ChemSpiderProxyURL
		{
			get
			{
				// Returned as typed; the expected form is only suggested by the label's tool tip,
				// never validated.
				return this.textBoxProxy.Text;
			}
			set
			{
				this.textBoxProxy.Text = value;
			}
		}
		#endregion



		/// <summary>Default extract parameters</summary>
		public string EXTRACT
		{
			get
			{
				return "wrong";
			}
			set
			{
				return;
			}
		}
		#endregion

		#region Events handler
		// Save and Close
		private void OnSave(object sender, EventArgs e)
		{
			// Marked before anything is written, so IsOK is true even if saving below throws.
			this._IsOK = true;
			if( this.checkBoxSeq.Checked )
				Settings.Default.SEQUESTEXE = this.comboBoxAdvSeq.Text;
			else
				Settings.Default.SEQUESTEXE = "LOCAL";
		
			// Overwrites the branch above, so the stored SEQUEST executable is always LOCAL.
			Settings.Default.SEQUESTEXE = "LOCAL";
		
			Settings.Default.CPUS = this.CPUs;
		 
			// The "1" or "0" strings are turned back into the booleans the settings hold.
			Settings.Default.SMOOTH = (this.IsSmooth.Equals("1") ? true : false);
			Settings.Default.USEPROXY = (this.ChemSpiderProxy.Equals("1") ? true : false);
			// These values are read from the controls directly rather than through their
			// properties; both give the same text.
			Settings.Default.PROXYURL = this.textBoxProxy.Text;
			Settings.Default.WORKPATH = this.comboBoxWorkDir.Text;
			Settings.Default.PARAMPATH = this.comboBoxParamsPath.Text;
			Settings.Default.RAWPATH = this.comboBoxRawFile.Text; 
			// Persists the values assigned above; until this call they live only in memory.
			Settings.Default.Save();

			this.Close();
		}

		private void OnDropDown(object sender, EventArgs e)
		{
			// The handler is shared, so the sender tells which directory combo to update; wiring
			// it to another control type makes this cast throw.
			Syncfusion.Windows.Forms.Tools.ComboBoxAdv cb = (Syncfusion.Windows.Forms.Tools.ComboBoxAdv)sender;
			// Seeding with the current text opens the browser at that folder.
			this.folderBrowserDialog1.SelectedPath = cb.Text;
			this.folderBrowserDialog1.ShowNewFolderButton = true;
			// The dialog result is ignored; on Cancel SelectedPath keeps the seeded value, so the
			// text is rewritten unchanged.
			this.folderBrowserDialog1.ShowDialog();
			cb.Text = this.folderBrowserDialog1.SelectedPath;
			// Gives focus back to the combo after the modal dialog.
			cb.Select();
			return;
		}

		private void OnCheckSeqChanged(object sender, EventArgs e)
		{
			// The branch is overridden by the two lines after it, so the combo ends hidden and set
			// to LOCAL whichever way the box changes.
			if( this.checkBoxSeq.Checked )
			{
				this.comboBoxAdvSeq.Visible = true;
			}
			else
			{
				this.comboBoxAdvSeq.Visible = false; 
				this.comboBoxAdvSeq.Text = "LOCAL";
			}
			this.comboBoxAdvSeq.Visible = false; 
			this.comboBoxAdvSeq.Text = "LOCAL";
		}
		private void OnDropDownFile(object sender, EventArgs e)
		{
			Syncfusion.Windows.Forms.Tools.ComboBoxAdv cb = (Syncfusion.Windows.Forms.Tools.ComboBoxAdv)sender;
			// A new dialog is made on each drop-down, starting at the C drive and accepting only
			// an existing file.
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.CheckFileExists = true;
			dlg.DefaultExt = ".exe";
			dlg.InitialDirectory = @"C:\";
			dlg.Multiselect = false;
			dlg.Title = "Select SEQUEST biniary";
			// The result is not checked, so cancelling still copies FileName into the combo.
			dlg.ShowDialog();
			cb.Text = dlg.FileName;
			cb.Select();
			return;
		}


		#endregion
	}
}
