/*
 * A WinForms user control that edits a solvents XML node by reading a range and a count, showing
 * up to six solvent-name text boxes, and writing the edits back. The caller assigns SolventsNode
 * before the control's Load event, which runs LoadSettings to fill the spinner and the boxes. The
 * spinner's value then enables the first N boxes and their labels. SaveSettings writes back only
 * after a load succeeded, and an explicitly set MaxNumberOfSolvents overrides the range-based
 * spinner limit. GenerateReport reads a separately passed node and appends a text summary.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;
using ConfigHelpers.Properties;
using System.Text;

namespace ConfigHelpers
{
    public class PumpConfigSolventsCtrl : UserControl
    {
        /// <summary>
        /// Node supplied by the caller, with children RangeNumber, Number and A to F; it is read on
        /// Load and written by SaveSettings.
        /// </summary>
        XmlNode m_SolventsNode;
        /// <summary>
        /// Set only when LoadSettings reads a non-null node without throwing; it gates SaveSettings
        /// and Initialized.
        /// </summary>
        bool m_loadedXML = false;
        /// <summary>
        /// Once MaxNumberOfSolvents has been set, LoadSettings keeps that maximum and label instead
        /// of deriving them from RangeNumber.
        /// </summary>
        bool m_maxNoOfSolventsSetExplicitly = false;

        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private TextBox txtSolvent4;
        private TextBox txtSolvent3;
        private TextBox txtSolvent2;
        private TextBox txtSolvent1;
        private Label labelSolvent4;
        private Label labelSolvent3;
        private Label labelSolvent2;
        private Label labelSolvent1;
        private Label label2;
        private NumericUpDown nudNofSolvents;
        private Label lblNofSolvents;
        private TextBox txtSolvent6;
        private TextBox txtSolvent5;
        private Label labelSolvent6;
        private Label labelSolvent5;

        public bool Initialized
        {
            get { return m_loadedXML; }
        }

        bool m_canChangeNumberOfSolvents = true;
        /// <summary>
        /// Control for changing number of solvents
        /// </summary>
        public bool CanChangeNumberOfSolvents
        {
            // Setter only; disabling the spinner stops the user from changing the count, while the
            // text boxes stay editable.
            set
            {
                m_canChangeNumberOfSolvents = value;
                nudNofSolvents.Enabled =m_canChangeNumberOfSolvents;
            }
        }

        public PumpConfigSolventsCtrl()
        {
            InitializeComponent();
        }

        public XmlNode SolventsNode
        {
            get { return m_SolventsNode; }
            set { m_SolventsNode = value; }
        }

        /// <summary>
        /// A parse failure, a missing child node or an out-of-range count is swallowed by the empty
        /// catch, which leaves m_loadedXML false so SaveSettings does nothing.
        /// </summary>
        void LoadSettings()
        {
            try
            {
                if (m_SolventsNode != null)
                {
                    int range = int.Parse(m_SolventsNode.SelectSingleNode("RangeNumber").InnerText, CultureInfo.InvariantCulture);
                    int solventCount = int.Parse(m_SolventsNode.SelectSingleNode("Number").InnerText, CultureInfo.InvariantCulture);   

                    nudNofSolvents.Minimum = 1;
                    if (!m_maxNoOfSolventsSetExplicitly)
                    {
                        nudNofSolvents.Maximum = range;
                        string nofSolventsMessage = string.Format(Resources.NofSolvents, range);
                        lblNofSolvents.Text = nofSolventsMessage;
                    }
                    // Clamps the stored count to the spinner maximum, so range 4 with Number 6
                    // shows 4; a count below 1 makes the Value setter throw into the catch.
                    nudNofSolvents.Value = (solventCount <= nudNofSolvents.Maximum) ? solventCount : nudNofSolvents.Maximum;

                    // Boxes beyond the range are blanked and their letter elements are never read,
                    // so those elements need not exist.
                    this.txtSolvent1.Text = (range >= 1) ? this.m_SolventsNode.SelectSingleNode("A").InnerText : "";
                    this.txtSolvent2.Text = (range >= 2) ? this.m_SolventsNode.SelectSingleNode("B").InnerText : "";
                    this.txtSolvent3.Text = (range >= 3) ? this.m_SolventsNode.SelectSingleNode("C").InnerText : "";
                    this.txtSolvent4.Text = (range >= 4) ? this.m_SolventsNode.SelectSingleNode("D").InnerText : "";
                    this.txtSolvent5.Text = (range >= 5) ? this.m_SolventsNode.SelectSingleNode("E").InnerText : "";
                    this.txtSolvent6.Text = (range >= 6) ? this.m_SolventsNode.SelectSingleNode("F").InnerText : "";

                    m_loadedXML = true;
                }
                else
                {
                    // Without a node, the spinner defaults to limit six and one solvent, and
                    // Initialized stays false.
                    nudNofSolvents.Minimum = 1;
                    nudNofSolvents.Maximum = 6;
                    nudNofSolvents.Value = 1;
                }

                // Runs in both branches so enablement matches the count even when setting Value
                // raised no ValueChanged.
                UpdateSolventControls();
            }
            catch
            {
            }
        }

        public void SaveSettings()
        {
            try
            {
                if (m_loadedXML)
                {
                    // The count comes from the spinner, whose maximum may be lower than
                    // RangeNumber.
                    m_SolventsNode.SelectSingleNode("Number").InnerText = this.nudNofSolvents.Value.ToString(CultureInfo.InvariantCulture);

                    // Letters up to the spinner maximum are written, including disabled boxes; a
                    // maximum of 4 writes A to D and leaves E and F untouched.
                    if (nudNofSolvents.Maximum >= 1)
                    {
                        m_SolventsNode.SelectSingleNode("A").InnerText = this.txtSolvent1.Text;
                    }
                    if (nudNofSolvents.Maximum >= 2)
                    {
                        m_SolventsNode.SelectSingleNode("B").InnerText = this.txtSolvent2.Text;
                    }
                    if (nudNofSolvents.Maximum >= 3)
                    {
                        m_SolventsNode.SelectSingleNode("C").InnerText = this.txtSolvent3.Text;
                    }
                    if (nudNofSolvents.Maximum >= 4)
                    {
                        m_SolventsNode.SelectSingleNode("D").InnerText = this.txtSolvent4.Text;
                    }
                    if (nudNofSolvents.Maximum >= 5)
                    {
                        m_SolventsNode.SelectSingleNode("E").InnerText = this.txtSolvent5.Text;
                    }
                    if (nudNofSolvents.Maximum >= 6)
                    {
                        m_SolventsNode.SelectSingleNode("F").InnerText = this.txtSolvent6.Text;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the passed node rather than m_SolventsNode. For i from 0 to Number minus 1 the
        /// element name is 'A' plus i, so Number 3 visits A, B and C, and empty names are skipped.
        /// An exception ends the report early but keeps the lines already appended.
        /// </summary>
        public void GenerateReport(StringBuilder sb, string ident, XmlNode solventsNode)
        {
            if (sb == null || solventsNode == null)
                return;
            string secondTabulation = ident + "\t";

            try
            {
                sb.AppendLine(ident + Resources.Rep_Solvents);

                // Convert.ToInt32 parses with the current culture, whereas LoadSettings uses the
                // invariant culture.
                int solventCount = Convert.ToInt32(solventsNode.SelectSingleNode("Number").InnerText);

                for (int i = 0; i < solventCount; i++)
                {
                    char c = (char)('A' + i);
                    string nodeName = new string(c, 1);
                    string val = solventsNode.SelectSingleNode(nodeName).InnerText;
                    if (!string.IsNullOrEmpty(val))
                    {
                        sb.AppendLine(string.Format(secondTabulation + Resources.Rep_SolventName, c.ToString(), val));
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Defines the maximum number of solvents. This control can handle
        /// configurations up to 6 solvents.
        /// </summary>
        public int MaxNumberOfSolvents
        {
            get 
            { 
                return (int) this.nudNofSolvents.Maximum; 
            }
            set
            {
                if (value > 6)
                {
                    throw new Exception("This control can only handle up to 6 solvents.");
                }
                // Lowers the current count and refreshes the boxes before shrinking the limit;
                // setting 3 while 5 is selected leaves only boxes 1 to 3 enabled.
                if (this.nudNofSolvents.Value > value)
                {
                    this.nudNofSolvents.Value = value;
                    UpdateSolventControls();
                }
                this.nudNofSolvents.Maximum = value;

                string nofSolventsMessage = string.Format(Resources.NofSolvents, nudNofSolvents.Maximum);
                lblNofSolvents.Text = nofSolventsMessage;
                // Makes later LoadSettings calls keep this limit and label.
                m_maxNoOfSolventsSetExplicitly = true;
            }
        }

        public int CurrentNumberOfSolvents
        {
            get
            {
                return (int)this.nudNofSolvents.Value;
            }
        }

        /// <summary>
        /// The XML is read here, so SolventsNode must be assigned before the control is first
        /// loaded.
        /// </summary>
        private void PumpConfigSolventsCtrl_Load(object sender, EventArgs e)
        {
            LoadSettings();
        }

        private void nudNofSolvents_ValueChanged(object sender, EventArgs e)
        {
            UpdateSolventControls();
        }

        /// <summary>
        /// Box and label N are enabled when the count is at least N, so a count of 3 enables 1 to 3
        /// and disables 4 to 6; disabled boxes keep their text.
        /// </summary>
        private void UpdateSolventControls()
        {
            this.txtSolvent1.Enabled = (nudNofSolvents.Value >= 1);
            this.txtSolvent2.Enabled = (nudNofSolvents.Value >= 2);
            this.txtSolvent3.Enabled = (nudNofSolvents.Value >= 3);
            this.txtSolvent4.Enabled = (nudNofSolvents.Value >= 4);
            this.txtSolvent5.Enabled = (nudNofSolvents.Value >= 5);
            this.txtSolvent6.Enabled = (nudNofSolvents.Value >= 6);

            this.labelSolvent1.Enabled = (nudNofSolvents.Value >= 1);
            this.labelSolvent2.Enabled = (nudNofSolvents.Value >= 2);
            this.labelSolvent3.Enabled = (nudNofSolvents.Value >= 3);
            this.labelSolvent4.Enabled = (nudNofSolvents.Value >= 4);
            this.labelSolvent5.Enabled = (nudNofSolvents.Value >= 5);
            this.labelSolvent6.Enabled = (nudNofSolvents.Value >= 6);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initial spinner range is 1 to 4 with value 1 until LoadSettings or MaxNumberOfSolvents
        /// changes it; this method also wires the Load and ValueChanged handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PumpConfigSolventsCtrl));
            this.groupBox1 = new GroupBox();
            this.txtSolvent6 = new TextBox();
            this.txtSolvent5 = new TextBox();
            this.labelSolvent6 = new Label();
            this.labelSolvent5 = new Label();
            this.txtSolvent4 = new TextBox();
            this.txtSolvent3 = new TextBox();
            this.txtSolvent2 = new TextBox();
            this.txtSolvent1 = new TextBox();
            this.labelSolvent4 = new Label();
            this.labelSolvent3 = new Label();
            this.labelSolvent2 = new Label();
            this.labelSolvent1 = new Label();
            this.label2 = new Label();
            this.nudNofSolvents = new NumericUpDown();
            this.lblNofSolvents = new Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNofSolvents)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtSolvent6);
            this.groupBox1.Controls.Add(this.txtSolvent5);
            this.groupBox1.Controls.Add(this.labelSolvent6);
            this.groupBox1.Controls.Add(this.labelSolvent5);
            this.groupBox1.Controls.Add(this.txtSolvent4);
            this.groupBox1.Controls.Add(this.txtSolvent3);
            this.groupBox1.Controls.Add(this.txtSolvent2);
            this.groupBox1.Controls.Add(this.txtSolvent1);
            this.groupBox1.Controls.Add(this.labelSolvent4);
            this.groupBox1.Controls.Add(this.labelSolvent3);
            this.groupBox1.Controls.Add(this.labelSolvent2);
            this.groupBox1.Controls.Add(this.labelSolvent1);
            this.groupBox1.Controls.Add(this.label2);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // txtSolvent6
            // 
            resources.ApplyResources(this.txtSolvent6, "txtSolvent6");
            this.txtSolvent6.Name = "txtSolvent6";
            // 
            // txtSolvent5
            // 
            resources.ApplyResources(this.txtSolvent5, "txtSolvent5");
            this.txtSolvent5.Name = "txtSolvent5";
            // 
            // labelSolvent6
            // 
            resources.ApplyResources(this.labelSolvent6, "labelSolvent6");
            this.labelSolvent6.Name = "labelSolvent6";
            // 
            // labelSolvent5
            // 
            resources.ApplyResources(this.labelSolvent5, "labelSolvent5");
            this.labelSolvent5.Name = "labelSolvent5";
            // 
            // txtSolvent4
            // 
            resources.ApplyResources(this.txtSolvent4, "txtSolvent4");
            this.txtSolvent4.Name = "txtSolvent4";
            // 
            // txtSolvent3
            // 
            resources.ApplyResources(this.txtSolvent3, "txtSolvent3");
            this.txtSolvent3.Name = "txtSolvent3";
            // 
            // txtSolvent2
            // 
            resources.ApplyResources(this.txtSolvent2, "txtSolvent2");
            this.txtSolvent2.Name = "txtSolvent2";
            // 
            // txtSolvent1
            // 
            resources.ApplyResources(this.txtSolvent1, "txtSolvent1");
            this.txtSolvent1.Name = "txtSolvent1";
            // 
            // labelSolvent4
            // 
            resources.ApplyResources(this.labelSolvent4, "labelSolvent4");
            this.labelSolvent4.Name = "labelSolvent4";
            // 
            // labelSolvent3
            // 
            resources.ApplyResources(this.labelSolvent3, "labelSolvent3");
            this.labelSolvent3.Name = "labelSolvent3";
            // 
            // labelSolvent2
            // 
            resources.ApplyResources(this.labelSolvent2, "labelSolvent2");
            this.labelSolvent2.Name = "labelSolvent2";
            // 
            // labelSolvent1
            // 
            resources.ApplyResources(this.labelSolvent1, "labelSolvent1");
            this.labelSolvent1.Name = "labelSolvent1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // nudNofSolvents
            // 
            resources.ApplyResources(this.nudNofSolvents, "nudNofSolvents");
            this.nudNofSolvents.Maximum = 4;
            this.nudNofSolvents.Minimum = 1;
            this.nudNofSolvents.Name = "nudNofSolvents";
            this.nudNofSolvents.Value = 1;
            this.nudNofSolvents.ValueChanged += new EventHandler(this.nudNofSolvents_ValueChanged);
            // 
            // lblNofSolvents
            // 
            resources.ApplyResources(this.lblNofSolvents, "lblNofSolvents");
            this.lblNofSolvents.Name = "lblNofSolvents";
            // 
            // PumpConfigSolventsCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.nudNofSolvents);
            this.Controls.Add(this.lblNofSolvents);
            this.Name = "PumpConfigSolventsCtrl";
            this.Load += new EventHandler(this.PumpConfigSolventsCtrl_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNofSolvents)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
