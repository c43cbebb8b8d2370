/*
 * Shows a fixed-size licensing dialog that lists features and user details in two grids, then
 * either activates online or lets the user request and paste an activation code. On Load, the
 * feature rows come from a static list filled once from Features.xml, and the user rows come from
 * fixed defaults. ShowInternetActWnd, read only during Load, decides which controls are shown. The
 * request path reads the grids back into a LicenseRequest XML document with the host ID from
 * FlexnetUtil and passes it to the clipboard or a mailto link. The add path cuts a Licenses block
 * out of pasted text and writes its Client text to a .lic file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

namespace ZallaTix
{
	public class LicenseForm : Form
	{
		/// <summary>
		/// Static, so it is shared by every LicenseForm instance: once filled, later forms reuse it
		/// and the feature file is not read again.
		/// </summary>
		private static List<string> m_listFeatureString = new List<string>();

		private object m_protectFLEXnet = new object();

		private const string featureFile = "Features.xml";

		private const int formHeight = 677;

		private const string xmlElemLicenses = "Licenses";

		private const string xmlElemHostIDs = "HostIDs";

		private const string xmlElemServer = "Server";

		private const string xmlElemClient = "Client";

		private const string xmlElemLicenseRequest = "LicenseRequest";

		private const string xmlElemFeatures = "Features";

		private const string xmlElemFeature = "Feature";

		private const string xmlAttribFeatureName = "name";

		private const string xmlElemUserInfos = "UserInfos";

		private const string xmlElemUserInfo = "UserInfo";

		private const string xmlAttribUserInfoName = "name";

		public List<FeatureRowItem> m_listFeature = new List<FeatureRowItem>();

		public List<UserInfoItem> m_listUserInfo = new List<UserInfoItem>();

		/// <summary>
		/// Never assigned, so it keeps the default 0 and the column width math subtracts nothing.
		/// </summary>
		private readonly int m_column_shrink;

		private bool showInternetActWnd;

		private IContainer components;

		private DataGridView dataGridView_Feature;

		private DataGridView dataGridView_UserInfo;

		private GroupBox group_add_act_code;

		private Button buttonBrowseForLicenses;

		private Button buttonAddLicenses;

		private TextBox textBoxLicense;

		private Label label_add_license;

		private GroupBox group_req_act_code;

		private Button buttonCopyToClipboard;

		private Label label3;

		private Label label_act_code_req;

		private Button buttonComposeEmail;

		private Label label1;

		private Label label2;

		private Button btn_submit;

		private Button btn_cancel;

		/// <summary>
		/// Must be set before the form is shown, because only LicenseForm_Load reads it.
		/// </summary>
		public bool ShowInternetActWnd
		{
			get
			{
				return this.showInternetActWnd;
			}
			set
			{
				this.showInternetActWnd = value;
			}
		}

		public LicenseForm()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Both grids are filled first, because Load_UserInfo_Grid resizes its grid from its row
		/// count. Both buttons then move to 5 pixels below the request group's top: 431 + 5 = 436.
		/// The form height becomes 436 + 4 * 23 = 528. In online mode this leaves only the grids
		/// and the two buttons. Otherwise the form uses the fixed height of 677 and the buttons
		/// stay hidden.
		/// </summary>
		private void LicenseForm_Load(object sender, EventArgs e)
		{
			this.Load_Feature_Grid();
			this.Load_UserInfo_Grid();
			Point location = default(Point);
			location.X = this.btn_submit.Location.X;
			location.Y = this.group_req_act_code.Location.Y + 5;
			this.btn_submit.Location = location;
			location.X = this.btn_cancel.Location.X;
			this.btn_cancel.Location = location;
			this.Height = location.Y + 4 * this.btn_submit.Height;
			if (this.showInternetActWnd)
			{
				this.group_req_act_code.Visible = false;
				this.group_add_act_code.Visible = false;
				this.Height = location.Y + 4 * this.btn_submit.Height;
				this.btn_submit.Visible = true;
				this.btn_cancel.Visible = true;
			}
			else
			{
				this.Load_Labe_HostInfo();
				this.group_req_act_code.Visible = true;
				this.group_add_act_code.Visible = true;
				this.btn_submit.Visible = false;
				this.btn_cancel.Visible = false;
				this.Height = formHeight;
			}
		}

		private void Load_Labe_HostInfo()
		{
			this.label_act_code_req.Text = Properties.Resources.An_Activation_Code_Req;
			this.label_add_license.Text = Properties.Resources.Enter_Act_Code;
		}

		/// <summary>
		/// The early return keeps an already filled cache untouched. Any exception from FlexnetUtil
		/// is swallowed, so the method returns true even if no features were read.
		/// </summary>
		private bool Load_Feature_from_Flexnet()
		{
			if (LicenseForm.m_listFeatureString.Count > 0)
			{
				return true;
			}

			try
			{
				FlexnetUtil.FlexnetInitTS();
				int numFeatures = FlexnetUtil.GetNumFeatures();
				for (int i = 0; i < numFeatures; i++)
				{
					string str = FlexnetUtil.FLEXnetGetFeature(i);
					LicenseForm.m_listFeatureString.Add(str);
				}

				FlexnetUtil.FlexnetDeInit();
			}
			catch (Exception)
			{
			}

			return true;
		}

		/// <summary>
		/// The relative path is resolved against the current directory, and a missing or malformed
		/// file throws out of Load. Only Feature elements that carry a kind attribute are kept, and
		/// for each one only its inner text is stored.
		/// </summary>
		private void LoadFeatureFromXmlFile(string file)
		{
			if (LicenseForm.m_listFeatureString.Count > 0)
			{
				return;
			}

			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.Load(file);
			foreach (XmlNode xmlNode in xmlDocument.SelectNodes("/Features/Feature"))
			{
				XmlAttribute xmlAttribute = xmlNode.Attributes["kind"];
				if (xmlAttribute != null)
				{
					string innerText = xmlNode.InnerText;
					LicenseForm.m_listFeatureString.Add(innerText);
				}
			}
		}

		/// <summary>
		/// Each cached name becomes a row with the same fixed license type and product key. The
		/// grid keeps a trailing empty new-row entry, and Rows.Add inserts before it, so the row
		/// just added sits at Count - 2. For example, with 558 pixels and 3 columns, each column is
		/// 186 pixels wide.
		/// </summary>
		private void Load_Feature_Grid()
		{
			this.LoadFeatureFromXmlFile(featureFile);
			foreach (string current in LicenseForm.m_listFeatureString)
			{
				this.m_listFeature.Add(new FeatureRowItem(current, "permanent", "1111-2222-3333"));
			}
			this.dataGridView_Feature.ColumnCount = 3;
			this.dataGridView_Feature.Columns[0].Name = xmlElemFeature;
			this.dataGridView_Feature.Columns[1].Name = "License Type";
			this.dataGridView_Feature.Columns[2].Name = "Product Key";
			this.dataGridView_Feature.Rows.Clear();
			foreach (FeatureRowItem current2 in this.m_listFeature)
			{
				this.dataGridView_Feature.Rows.Add();
				int index = this.dataGridView_Feature.Rows.Count - 2;
				this.dataGridView_Feature.Rows[index].Cells[0].Value = current2.name;
				this.dataGridView_Feature.Rows[index].Cells[1].Value = current2.licensed;
				this.dataGridView_Feature.Rows[index].Cells[2].Value = current2.bar_code;
				this.dataGridView_Feature.Rows[index].Cells[0].ReadOnly = true;
				this.dataGridView_Feature.Rows[index].Cells[1].ReadOnly = true;
			}
			int count = this.dataGridView_Feature.Columns.Count;
			int num = this.dataGridView_Feature.Width / count - this.m_column_shrink;
			this.dataGridView_Feature.RowHeadersVisible = false;
			for (int i = 0; i < count; i++)
			{
				this.dataGridView_Feature.Columns[i].Width = num;
			}
		}

		/// <summary>
		/// The user info column is left editable so the user can overwrite the default values. The
		/// title column gets a quarter of 558 (139) and the info column three quarters (418). The
		/// grid height is the row count, including the trailing new row, times the height of row 1.
		/// </summary>
		private void Load_UserInfo_Grid()
		{
			this.m_listUserInfo.Add(new UserInfoItem("Name", "Jane Doe"));
			this.m_listUserInfo.Add(new UserInfoItem("Company", "Example Corp"));
			this.m_listUserInfo.Add(new UserInfoItem("Street", "100 Main Street"));
			this.m_listUserInfo.Add(new UserInfoItem("City", "Springfield"));
			this.m_listUserInfo.Add(new UserInfoItem("County", "U.S"));
			this.m_listUserInfo.Add(new UserInfoItem("Zip Code", "00000"));
			this.m_listUserInfo.Add(new UserInfoItem("Email", "jane.doe@company.example"));
			this.m_listUserInfo.Add(new UserInfoItem("Telephone", "(555) 010 - 0000"));
			this.dataGridView_UserInfo.ColumnCount = 2;
			this.dataGridView_UserInfo.Columns[0].Name = "Title";
			this.dataGridView_UserInfo.Columns[1].Name = "Information";
			foreach (UserInfoItem current in this.m_listUserInfo)
			{
				this.dataGridView_UserInfo.Rows.Add();
				int index = this.dataGridView_UserInfo.Rows.Count - 2;
				this.dataGridView_UserInfo.Rows[index].Cells[0].Value = current.title;
				this.dataGridView_UserInfo.Rows[index].Cells[1].Value = current.info;
				this.dataGridView_UserInfo.Rows[index].Cells[0].ReadOnly = true;
			}
			this.dataGridView_UserInfo.RowHeadersVisible = false;
			int width = this.dataGridView_UserInfo.Width;
			this.dataGridView_UserInfo.Columns[0].Width = width / 4 - this.m_column_shrink;
			this.dataGridView_UserInfo.Columns[1].Width = width * 3 / 4 - this.m_column_shrink;
			int rowCount = this.dataGridView_UserInfo.Rows.Count;
			int height = this.dataGridView_UserInfo.Rows[1].Height;
			int height2 = rowCount * height;
			this.dataGridView_UserInfo.Height = height2;
		}

		/// <summary>
		/// Uses the XML without URL encoding, because the clipboard text is pasted as is.
		/// </summary>
		private void buttonCopyToClipboard_Click(object sender, EventArgs e)
		{
			string s = this.BuildLicensingString(false);
			Clipboard.SetDataObject(s);
			MessageBox.Show("Copy to clipboard completed successfully");
		}

		/// <summary>
		/// Only the XML part of the body is URL-encoded. The subject and the leading sentence go
		/// into the mailto string unencoded.
		/// </summary>
		private void buttonComposeEmail_Click(object sender, EventArgs e)
		{
			string fileName = string.Format("mailto:{0}?subject={1}&body={2}", "license@vendor.example", "Request License for Brimerel Discoverer", this.BuildLicensingString(true));
			Process.Start(fileName);
		}

		/// <summary>
		/// The dialog closes with OK only when SetLicenses succeeded, so the user can correct the
		/// text after a failure.
		/// </summary>
		private void buttonAddLicenses_Click(object sender, EventArgs e)
		{
			if (this.SetLicenses(this.textBoxLicense.Text))
			{
				this.DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Keeps everything from the first opening Licenses tag through the end of the first
		/// closing tag. For example,
		/// "x&lt;Licenses&gt;&lt;Client&gt;A&lt;/Client&gt;&lt;/Licenses&gt;y" becomes
		/// "&lt;Licenses&gt;&lt;Client&gt;A&lt;/Client&gt;&lt;/Licenses&gt;", and A is written. The
		/// method still returns true when Client is missing or empty, but in that case nothing is
		/// written.
		/// </summary>
		private bool SetLicenses(string licenses)
		{
			string text = "<Licenses>";
			string text2 = "</Licenses>";
			int num = licenses.IndexOf(text);
			int num2 = licenses.IndexOf(text2);
			if (num == -1 || num2 == -1)
			{
				MessageBox.Show("The entered license is invalid. Please paste a valid license into the input field.");
				return false;
			}
			licenses = licenses.Substring(num, num2 - num + text2.Length);
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			try
			{
				xmlDocument.LoadXml(licenses);
				XmlNode xmlNode = xmlDocument.SelectSingleNode("/Licenses/Client");
				if (xmlNode != null && xmlNode.InnerText != string.Empty)
				{
					this.WriteLicensesClient(xmlNode.InnerText);
				}
			}
			catch (XmlException ex)
			{
				MessageBox.Show("Invalid license file: " + ex.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Encoding.ASCII replaces any non-ASCII character with '?'.
		/// </summary>
		private void WriteLicensesClient(string licenses)
		{
			string currentDirectory = Environment.CurrentDirectory;
			string fileName = "ZallaTix";
			// Writes ZallaTix.lic into the process's current directory, not the executable folder,
			// and overwrites any existing file.
			using (StreamWriter streamWriter = new StreamWriter(Path.Combine(currentDirectory, fileName) + ".lic", false, Encoding.ASCII))
			{
				streamWriter.WriteLine(licenses);
			}
			MessageBox.Show("License file activated.");
		}

		/// <summary>
		/// Each Prepend puts the new element before the earlier ones, so LicenseRequest ends up
		/// holding UserInfos, Features and HostIDs in that order. Feature and UserInfo entries also
		/// come out in reverse grid order. The same host ID fills both Client and Server. Both
		/// loops stop one row early to skip the grid's empty new row. On any exception, the
		/// returned text is the exception message, and FlexnetUtil is deinitialised again.
		/// </summary>
		private string BuildLicensingString(bool urlEncodeXml)
		{
			string text = string.Empty;
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				XPathNavigator xPathNavigator = xmlDocument.CreateNavigator();
				xPathNavigator.AppendChildElement(string.Empty, xmlElemLicenseRequest, null, null);
				xPathNavigator.MoveToFirstChild();
				string text2 = string.Empty;
				xPathNavigator.PrependChildElement(string.Empty, xmlElemHostIDs, null, null);
				xPathNavigator.MoveToFirstChild();
				FlexnetUtil.FlexnetInitTS();
				string text3 = FlexnetUtil.FLEXnetHostId();
				FlexnetUtil.FlexnetDeInit();
				xPathNavigator.AppendChildElement(string.Empty, xmlElemClient, null, text3);
				xPathNavigator.AppendChildElement(string.Empty, xmlElemServer, null, text3);
				xPathNavigator.MoveToParent();
				xPathNavigator.PrependChildElement(string.Empty, xmlElemFeatures, null, null);
				xPathNavigator.MoveToFirstChild();
				int num = this.dataGridView_Feature.Rows.Count;
				for (int i = 0; i < num - 1; i++)
				{
					string text4 = this.dataGridView_Feature.Rows[i].Cells[0].Value.ToString();
					string text5 = this.dataGridView_Feature.Rows[i].Cells[2].Value.ToString();
					text2 = text2 + text4 + ", ";
					xPathNavigator.PrependChildElement(string.Empty, xmlElemFeature, null, text5);
					xPathNavigator.MoveToFirstChild();
					xPathNavigator.CreateAttribute(string.Empty, xmlAttribFeatureName, null, text4);
					xPathNavigator.MoveToParent();
				}
				xPathNavigator.MoveToParent();
				if (text2 != string.Empty)
				{
					// Drops the trailing ", ", so "A, B, " becomes "A, B".
					text2 = text2.Substring(0, text2.Length - 2);
				}
				xPathNavigator.PrependChildElement(string.Empty, xmlElemUserInfos, string.Empty, null);
				xPathNavigator.MoveToFirstChild();
				string text6 = "unknown company";
				string text7 = "unknown user";
				int rowCount = this.dataGridView_UserInfo.Rows.Count;
				for (int i = 0; i < rowCount - 1; i++)
				{
					string text8 = this.dataGridView_UserInfo.Rows[i].Cells[0].Value.ToString();
					string text9 = this.dataGridView_UserInfo.Rows[i].Cells[1].Value.ToString();
					if (text8 == "Name")
					{
						text7 = text9;
					}
					else if (text8 == "Company")
					{
						text6 = text9;
					}
					xPathNavigator.PrependChildElement(string.Empty, xmlElemUserInfo, null, text9);
					xPathNavigator.MoveToFirstChild();
					xPathNavigator.CreateAttribute(string.Empty, xmlAttribUserInfoName, null, text8);
					xPathNavigator.MoveToParent();
				}
				string xml = "\n\n" + xmlDocument.OuterXml;
				text = string.Format("User {0}, {1}, requests {2}{3}{4}", text7, text6, text2 == string.Empty ? "no features" : "the following features: ", text2, urlEncodeXml ? HttpUtility.UrlEncode(xml) : xml);
			}
			catch (Exception ex)
			{
				text = ex.Message;
				FlexnetUtil.FlexnetDeInit();
			}
			return text;
		}

		/// <summary>
		/// Only fills the text box with the whole file. Activation still waits for the Activate
		/// License button.
		/// </summary>
		private void buttonBrowseForLicenses_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.InitialDirectory = "C:\\BrimerelApp\\Programs\\AppOne";
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				string fileName = openFileDialog.FileName;
				StreamReader streamReader = new StreamReader(fileName);
				this.textBoxLicense.Text = streamReader.ReadToEnd();
				streamReader.Close();
			}
		}

		/// <summary>
		/// Reads only the first feature row. Any exception from the activation call is reported as
		/// a network problem and closes the dialog with Cancel.
		/// </summary>
		private void btn_submit_Click(object sender, EventArgs e)
		{
			string s = this.dataGridView_Feature.Rows[0].Cells[2].Value.ToString();
			string licenseType = this.dataGridView_Feature.Rows[0].Cells[1].Value.ToString();
			try
			{
				FlexnetUtil.FlexnetSiteActivation(s, licenseType);
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception)
			{
				MessageBox.Show("Please check network connection");
				this.DialogResult = DialogResult.Cancel;
			}
		}

		private void btn_cancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The grid widths of 558 feed the column width math in the Load helpers. The button
		/// positions set here are overwritten in LicenseForm_Load.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGridView_Feature = new DataGridView();
			this.dataGridView_UserInfo = new DataGridView();
			this.group_add_act_code = new GroupBox();
			this.buttonBrowseForLicenses = new Button();
			this.buttonAddLicenses = new Button();
			this.textBoxLicense = new TextBox();
			this.label_add_license = new Label();
			this.group_req_act_code = new GroupBox();
			this.buttonCopyToClipboard = new Button();
			this.label3 = new Label();
			this.label_act_code_req = new Label();
			this.buttonComposeEmail = new Button();
			this.label1 = new Label();
			this.label2 = new Label();
			this.btn_submit = new Button();
			this.btn_cancel = new Button();
			((ISupportInitialize)(this.dataGridView_Feature)).BeginInit();
			((ISupportInitialize)(this.dataGridView_UserInfo)).BeginInit();
			this.group_add_act_code.SuspendLayout();
			this.group_req_act_code.SuspendLayout();
			base.SuspendLayout();
			this.dataGridView_Feature.BorderStyle = BorderStyle.None;
			this.dataGridView_Feature.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView_Feature.Location = new Point(22, 25);
			this.dataGridView_Feature.Name = "dataGridView_Feature";
			this.dataGridView_Feature.ScrollBars = ScrollBars.Vertical;
			this.dataGridView_Feature.Size = new Size(558, 172);
			this.dataGridView_Feature.TabIndex = 0;
			this.dataGridView_UserInfo.BorderStyle = BorderStyle.None;
			this.dataGridView_UserInfo.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView_UserInfo.Location = new Point(22, 224);
			this.dataGridView_UserInfo.Name = "dataGridView_UserInfo";
			this.dataGridView_UserInfo.ScrollBars = ScrollBars.None;
			this.dataGridView_UserInfo.Size = new Size(558, 201);
			this.dataGridView_UserInfo.TabIndex = 1;
			this.group_add_act_code.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
			this.group_add_act_code.Controls.Add(this.buttonBrowseForLicenses);
			this.group_add_act_code.Controls.Add(this.buttonAddLicenses);
			this.group_add_act_code.Controls.Add(this.textBoxLicense);
			this.group_add_act_code.Controls.Add(this.label_add_license);
			this.group_add_act_code.Location = new Point(308, 431);
			this.group_add_act_code.Name = "group_add_act_code";
			this.group_add_act_code.Size = new Size(272, 174);
			this.group_add_act_code.TabIndex = 8;
			this.group_add_act_code.TabStop = false;
			this.group_add_act_code.Text = "2. Add Activation Codes";
			this.buttonBrowseForLicenses.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);
			this.buttonBrowseForLicenses.Location = new Point(151, 149);
			this.buttonBrowseForLicenses.Name = "buttonBrowseForLicenses";
			this.buttonBrowseForLicenses.Size = new Size(117, 23);
			this.buttonBrowseForLicenses.TabIndex = 3;
			this.buttonBrowseForLicenses.Text = "Browse For Licenses";
			this.buttonBrowseForLicenses.UseVisualStyleBackColor = true;
			this.buttonBrowseForLicenses.Click += new EventHandler(this.buttonBrowseForLicenses_Click);
			this.buttonAddLicenses.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);
			this.buttonAddLicenses.Location = new Point(4, 149);
			this.buttonAddLicenses.Name = "buttonAddLicenses";
			this.buttonAddLicenses.Size = new Size(117, 23);
			this.buttonAddLicenses.TabIndex = 2;
			this.buttonAddLicenses.Text = "Activate License";
			this.buttonAddLicenses.UseVisualStyleBackColor = true;
			this.buttonAddLicenses.Click += new EventHandler(this.buttonAddLicenses_Click);
			this.textBoxLicense.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
			this.textBoxLicense.Location = new Point(4, 83);
			this.textBoxLicense.Multiline = true;
			this.textBoxLicense.Name = "textBoxLicense";
			this.textBoxLicense.Size = new Size(264, 49);
			this.textBoxLicense.TabIndex = 1;
			this.label_add_license.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
			this.label_add_license.Location = new Point(3, 16);
			this.label_add_license.Name = "label_add_license";
			this.label_add_license.Size = new Size(264, 64);
			this.label_add_license.TabIndex = 0;
			this.group_req_act_code.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
			this.group_req_act_code.Controls.Add(this.buttonCopyToClipboard);
			this.group_req_act_code.Controls.Add(this.label3);
			this.group_req_act_code.Controls.Add(this.label_act_code_req);
			this.group_req_act_code.Controls.Add(this.buttonComposeEmail);
			this.group_req_act_code.Location = new Point(22, 431);
			this.group_req_act_code.Name = "group_req_act_code";
			this.group_req_act_code.Size = new Size(272, 174);
			this.group_req_act_code.TabIndex = 9;
			this.group_req_act_code.TabStop = false;
			this.group_req_act_code.Text = "1. Request Activation Code";
			this.buttonCopyToClipboard.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
			this.buttonCopyToClipboard.Location = new Point(6, 149);
			this.buttonCopyToClipboard.Name = "buttonCopyToClipboard";
			this.buttonCopyToClipboard.Size = new Size(109, 22);
			this.buttonCopyToClipboard.TabIndex = 4;
			this.buttonCopyToClipboard.Text = "Copy to Clipboard";
			this.buttonCopyToClipboard.UseVisualStyleBackColor = true;
			this.buttonCopyToClipboard.Click += new EventHandler(this.buttonCopyToClipboard_Click);
			this.label3.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
			this.label3.AutoSize = true;
			this.label3.Location = new Point(125, 152);
			this.label3.Name = "label3";
			this.label3.Size = new Size(28, 13);
			this.label3.TabIndex = 3;
			this.label3.Text = "- or -";
			this.label_act_code_req.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
			this.label_act_code_req.Location = new Point(6, 13);
			this.label_act_code_req.Name = "label_act_code_req";
			this.label_act_code_req.Size = new Size(262, 119);
			this.label_act_code_req.TabIndex = 2;
			this.buttonComposeEmail.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
			this.buttonComposeEmail.Location = new Point(159, 149);
			this.buttonComposeEmail.Name = "buttonComposeEmail";
			this.buttonComposeEmail.Size = new Size(109, 22);
			this.buttonComposeEmail.TabIndex = 1;
			this.buttonComposeEmail.Text = "Compose Email";
			this.buttonComposeEmail.UseVisualStyleBackColor = true;
			this.buttonComposeEmail.Click += new EventHandler(this.buttonComposeEmail_Click);
			this.label1.AutoSize = true;
			this.label1.ForeColor = SystemColors.ActiveCaption;
			this.label1.Location = new Point(18, 9);
			this.label1.Name = "label1";
			this.label1.Size = new Size(98, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "Feature Information";
			this.label2.AutoSize = true;
			this.label2.ForeColor = SystemColors.ActiveCaption;
			this.label2.Location = new Point(18, 208);
			this.label2.Name = "label2";
			this.label2.Size = new Size(84, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "User Information";
			this.btn_submit.Location = new Point(403, 620);
			this.btn_submit.Name = "btn_submit";
			this.btn_submit.Size = new Size(107, 23);
			this.btn_submit.TabIndex = 10;
			this.btn_submit.Text = "Submit";
			this.btn_submit.UseVisualStyleBackColor = true;
			this.btn_submit.Click += new EventHandler(this.btn_submit_Click);
			this.btn_cancel.Location = new Point(101, 620);
			this.btn_cancel.Name = "btn_cancel";
			this.btn_cancel.Size = new Size(107, 23);
			this.btn_cancel.TabIndex = 11;
			this.btn_cancel.Text = "Cancel";
			this.btn_cancel.UseVisualStyleBackColor = true;
			this.btn_cancel.Click += new EventHandler(this.btn_cancel_Click);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(602, 653);
			base.Controls.Add(this.btn_cancel);
			base.Controls.Add(this.btn_submit);
			base.Controls.Add(this.group_add_act_code);
			base.Controls.Add(this.group_req_act_code);
			base.Controls.Add(this.dataGridView_UserInfo);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.dataGridView_Feature);
			base.Controls.Add(this.label1);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "LicenseForm";
			this.Text = "License Information";
			base.Load += new EventHandler(this.LicenseForm_Load);
			((ISupportInitialize)(this.dataGridView_Feature)).EndInit();
			((ISupportInitialize)(this.dataGridView_UserInfo)).EndInit();
			this.group_add_act_code.ResumeLayout(false);
			this.group_add_act_code.PerformLayout();
			this.group_req_act_code.ResumeLayout(false);
			this.group_req_act_code.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}

	/// <summary>
	/// Holds one feature row: its name, license type and product key. These map to grid columns 0,
	/// 1 and 2 in that order.
	/// </summary>
	public class FeatureRowItem
	{
		public string name;

		public string licensed;

		public string bar_code;

		public FeatureRowItem(string nm, string lic, string barC)
		{
			this.name = nm;
			this.licensed = lic;
			this.bar_code = barC;
		}
	}

	/// <summary>
	/// Holds one user info row: a title shown read-only in column 0 and a value shown in column 1.
	/// BuildLicensingString treats the titles Name and Company as special.
	/// </summary>
	public class UserInfoItem
	{
		public string title;

		public string info;

		public UserInfoItem(string sTitle, string sInfo)
		{
			this.title = sTitle;
			this.info = sInfo;
		}
	}
}
