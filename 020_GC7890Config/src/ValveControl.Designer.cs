namespace GC7890Config
{
    partial class ValveControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValveControl));
            System.Windows.Forms.DataGridViewCellStyle channelCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.InstalledColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ChannelColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.labelFirstValve = new System.Windows.Forms.Label();
            this.groupBoxFirst = new System.Windows.Forms.GroupBox();
            this.comboBoxFirstValveLocation = new System.Windows.Forms.ComboBox();
            this.groupBoxSecond = new System.Windows.Forms.GroupBox();
            this.comboBoxSecondValveLocation = new System.Windows.Forms.ComboBox();
            this.labelSecondValve = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.groupBoxFirst.SuspendLayout();
            this.groupBoxSecond.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.InstalledColumn,
            this.ChannelColumn,
            this.DeviceNameColumn,
            this.TypeColumn});
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView1_CellValidating);
            this.dataGridView1.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridView1_DataBindingComplete);
            // 
            // InstalledColumn
            // 
            resources.ApplyResources(this.InstalledColumn, "InstalledColumn");
            this.InstalledColumn.Name = "InstalledColumn";
            this.InstalledColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // ChannelColumn
            // 
            channelCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            channelCellStyle.BackColor = System.Drawing.SystemColors.Control;
            channelCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            channelCellStyle.SelectionBackColor = System.Drawing.SystemColors.Control;
            channelCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.ChannelColumn.DefaultCellStyle = channelCellStyle;
            resources.ApplyResources(this.ChannelColumn, "ChannelColumn");
            this.ChannelColumn.Name = "ChannelColumn";
            this.ChannelColumn.ReadOnly = true;
            this.ChannelColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // DeviceNameColumn
            // 
            this.DeviceNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DeviceNameColumn.FillWeight = 15F;
            resources.ApplyResources(this.DeviceNameColumn, "DeviceNameColumn");
            this.DeviceNameColumn.Name = "DeviceNameColumn";
            this.DeviceNameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // TypeColumn
            // 
            this.TypeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.TypeColumn.FillWeight = 27F;
            resources.ApplyResources(this.TypeColumn, "TypeColumn");
            this.TypeColumn.Name = "TypeColumn";
            this.TypeColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // labelFirstValve
            // 
            resources.ApplyResources(this.labelFirstValve, "labelFirstValve");
            this.labelFirstValve.Name = "labelFirstValve";
            // 
            // groupBoxFirst
            // 
            this.groupBoxFirst.Controls.Add(this.comboBoxFirstValveLocation);
            this.groupBoxFirst.Controls.Add(this.labelFirstValve);
            resources.ApplyResources(this.groupBoxFirst, "groupBoxFirst");
            this.groupBoxFirst.Name = "groupBoxFirst";
            this.groupBoxFirst.TabStop = false;
            // 
            // comboBoxFirstValveLocation
            // 
            resources.ApplyResources(this.comboBoxFirstValveLocation, "comboBoxFirstValveLocation");
            this.comboBoxFirstValveLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFirstValveLocation.FormattingEnabled = true;
            this.comboBoxFirstValveLocation.Name = "comboBoxFirstValveLocation";
            // 
            // groupBoxSecond
            // 
            this.groupBoxSecond.Controls.Add(this.comboBoxSecondValveLocation);
            this.groupBoxSecond.Controls.Add(this.labelSecondValve);
            resources.ApplyResources(this.groupBoxSecond, "groupBoxSecond");
            this.groupBoxSecond.Name = "groupBoxSecond";
            this.groupBoxSecond.TabStop = false;
            // 
            // comboBoxSecondValveLocation
            // 
            resources.ApplyResources(this.comboBoxSecondValveLocation, "comboBoxSecondValveLocation");
            this.comboBoxSecondValveLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSecondValveLocation.FormattingEnabled = true;
            this.comboBoxSecondValveLocation.Name = "comboBoxSecondValveLocation";
            // 
            // labelSecondValve
            // 
            resources.ApplyResources(this.labelSecondValve, "labelSecondValve");
            this.labelSecondValve.Name = "labelSecondValve";
            // 
            // ValveControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxSecond);
            this.Controls.Add(this.groupBoxFirst);
            this.Controls.Add(this.dataGridView1);
            this.Name = "ValveControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.groupBoxFirst.ResumeLayout(false);
            this.groupBoxFirst.PerformLayout();
            this.groupBoxSecond.ResumeLayout(false);
            this.groupBoxSecond.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn InstalledColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ChannelColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceNameColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn TypeColumn;
        private System.Windows.Forms.Label labelFirstValve;
        private System.Windows.Forms.GroupBox groupBoxFirst;
        private System.Windows.Forms.ComboBox comboBoxFirstValveLocation;
        private System.Windows.Forms.GroupBox groupBoxSecond;
        private System.Windows.Forms.ComboBox comboBoxSecondValveLocation;
        private System.Windows.Forms.Label labelSecondValve;
    }
}
