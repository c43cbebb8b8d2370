namespace Mivotor.Torrerix.Shell
{
  partial class MainStatus
  {
    private System.ComponentModel.IContainer components;
    private Syncfusion.Windows.Forms.Tools.StatusStripEx m_StatusStrip;
    private System.Windows.Forms.ToolStripStatusLabel m_UserName;
    private Syncfusion.Windows.Forms.Tools.StatusStripLabel m_StatusLabel;

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainStatus));
      this.m_StatusStrip = new Syncfusion.Windows.Forms.Tools.StatusStripEx();
      this.m_UserName = new System.Windows.Forms.ToolStripStatusLabel();
      this.m_StatusLabel = new Syncfusion.Windows.Forms.Tools.StatusStripLabel();
      this.m_StatusStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_StatusStrip
      // 
      this.m_StatusStrip.Dock = Syncfusion.Windows.Forms.Tools.DockStyleEx.Bottom;
      this.m_StatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_UserName,
            this.m_StatusLabel});
      resources.ApplyResources(this.m_StatusStrip, "m_StatusStrip");
      this.m_StatusStrip.MetroColor = System.Drawing.Color.Empty;
      this.m_StatusStrip.Name = "m_StatusStrip";
      // 
      // m_UserName
      // 
      this.m_UserName.Name = "m_UserName";
      resources.ApplyResources(this.m_UserName, "m_UserName");
      // 
      // m_StatusLabel
      // 
      this.m_StatusLabel.Margin = new System.Windows.Forms.Padding(0, 4, 0, 2);
      this.m_StatusLabel.Name = "m_StatusLabel";
      resources.ApplyResources(this.m_StatusLabel, "m_StatusLabel");
      // 
      // MainStatus
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_StatusStrip);
      this.Name = "MainStatus";
      this.m_StatusStrip.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
