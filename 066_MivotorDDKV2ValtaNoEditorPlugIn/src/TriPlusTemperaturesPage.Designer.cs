namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
    partial class TriPlusTemperaturesPage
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriPlusTemperaturesPage));
            this.flowLayoutPanelTemperatures = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flowLayoutPanelTemperatures
            // 
            resources.ApplyResources(this.flowLayoutPanelTemperatures, "flowLayoutPanelTemperatures");
            this.flowLayoutPanelTemperatures.Name = "flowLayoutPanelTemperatures";
            // 
            // TriPlusTemperaturesPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanelTemperatures);
            this.Name = "TriPlusTemperaturesPage";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelTemperatures;
    }
}
