namespace Brimerel.TriPlusII.Controls
{
    partial class TemplateCtrl
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateCtrl));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.ListTemplate = new System.Windows.Forms.ListView();
            this._ListTemplate_ColumnHeader_1 = new System.Windows.Forms.ColumnHeader();
            this._ListTemplate_ColumnHeader_2 = new System.Windows.Forms.ColumnHeader();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.ListTemplate, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // ListTemplate
            // 
            this.ListTemplate.BackColor = System.Drawing.SystemColors.Window;
            this.ListTemplate.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._ListTemplate_ColumnHeader_1,
            this._ListTemplate_ColumnHeader_2});
            resources.ApplyResources(this.ListTemplate, "ListTemplate");
            this.ListTemplate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ListTemplate.FullRowSelect = true;
            this.ListTemplate.HideSelection = false;
            this.ListTemplate.Name = "ListTemplate";
            this.ListTemplate.UseCompatibleStateImageBehavior = false;
            this.ListTemplate.View = System.Windows.Forms.View.Details;
            // 
            // _ListTemplate_ColumnHeader_1
            // 
            resources.ApplyResources(this._ListTemplate_ColumnHeader_1, "_ListTemplate_ColumnHeader_1");
            // 
            // _ListTemplate_ColumnHeader_2
            // 
            resources.ApplyResources(this._ListTemplate_ColumnHeader_2, "_ListTemplate_ColumnHeader_2");
            // 
            // TemplateCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "TemplateCtrl";
            this.tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        public System.Windows.Forms.ListView ListTemplate;
        public System.Windows.Forms.ColumnHeader _ListTemplate_ColumnHeader_1;
        public System.Windows.Forms.ColumnHeader _ListTemplate_ColumnHeader_2;
    }
}
