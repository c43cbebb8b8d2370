namespace ConfigHelpers
{
    partial class InstrumentComboCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentComboCtrl));
            this.coBo_Instruments = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // coBo_Instruments
            // 
            resources.ApplyResources(this.coBo_Instruments, "coBo_Instruments");
            this.coBo_Instruments.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coBo_Instruments.FormattingEnabled = true;
            this.coBo_Instruments.Name = "coBo_Instruments";
            this.coBo_Instruments.Validating += new System.ComponentModel.CancelEventHandler(this.coBo_Instruments_Validating);
            // 
            // InstrumentComboCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.coBo_Instruments);
            this.Name = "InstrumentComboCtrl";
            this.Load += new System.EventHandler(this.InstrumentComboCtrl_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ComboBox coBo_Instruments;
    }
}
