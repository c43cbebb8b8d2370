namespace Brimerel.Chromeleon.ChromeleonDashboard
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private InstrumentViewUserControl instrumentViewUserControl1;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Initializes the components.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.instrumentViewUserControl1 = new InstrumentViewUserControl();
            this.SuspendLayout();
            // 
            // instrumentViewUserControl1
            // 
            resources.ApplyResources(this.instrumentViewUserControl1, "instrumentViewUserControl1");
            this.instrumentViewUserControl1.Name = "instrumentViewUserControl1";
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.instrumentViewUserControl1);
            this.Icon = global::Brimerel.Chromeleon.ChromeleonDashboard.Properties.Resources.ChromeleonDashboard;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnApplicationClosing);
            this.Shown += new System.EventHandler(this.MainFormShown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
