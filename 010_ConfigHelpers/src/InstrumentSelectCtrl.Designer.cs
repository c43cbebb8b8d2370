namespace ConfigHelpers
{
    partial class InstrumentSelectCtrl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentSelectCtrl));
            this.listViewInstruments = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.labelInstrumentListDescr = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listViewInstruments
            // 
            this.listViewInstruments.CheckBoxes = true;
            this.listViewInstruments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewInstruments.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            resources.ApplyResources(this.listViewInstruments, "listViewInstruments");
            this.listViewInstruments.Name = "listViewInstruments";
            this.listViewInstruments.UseCompatibleStateImageBehavior = false;
            this.listViewInstruments.View = System.Windows.Forms.View.Details;
            this.listViewInstruments.Validating += new System.ComponentModel.CancelEventHandler(this.listViewInstruments_Validating);
            this.listViewInstruments.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewInstruments_ItemChecked);
            this.listViewInstruments.Validated += new System.EventHandler(this.listViewInstruments_Validated);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // labelInstrumentListDescr
            // 
            resources.ApplyResources(this.labelInstrumentListDescr, "labelInstrumentListDescr");
            this.labelInstrumentListDescr.Name = "labelInstrumentListDescr";
            // 
            // InstrumentSelectCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelInstrumentListDescr);
            this.Controls.Add(this.listViewInstruments);
            this.Name = "InstrumentSelectCtrl";
            this.Load += new System.EventHandler(this.InstrumentSelectCtrl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListView listViewInstruments;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Label labelInstrumentListDescr;
    }
}
