namespace Mivotor.DDK.V2.GC5890.EditorPlugIn
{
    partial class InletPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InletPage));
            this.m_FlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_UseInjCheckBo = new System.Windows.Forms.CheckBox();
            this.m_FlowPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_FlowPanel
            // 
            resources.ApplyResources(this.m_FlowPanel, "m_FlowPanel");
            this.m_FlowPanel.Controls.Add(this.m_UseInjCheckBo);
            this.m_FlowPanel.Name = "m_FlowPanel";
            // 
            // m_UseInjCheckBo
            // 
            resources.ApplyResources(this.m_UseInjCheckBo, "m_UseInjCheckBo");
            this.m_UseInjCheckBo.Name = "m_UseInjCheckBo";
            this.m_UseInjCheckBo.UseVisualStyleBackColor = true;
            this.m_UseInjCheckBo.CheckedChanged += new System.EventHandler(this.m_UseInjCheckBo_CheckedChanged);
            // 
            // InletPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_FlowPanel);
            this.Name = "InletPage";
            this.m_FlowPanel.ResumeLayout(false);
            this.m_FlowPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel m_FlowPanel;
        private System.Windows.Forms.CheckBox m_UseInjCheckBo;
    }
}
