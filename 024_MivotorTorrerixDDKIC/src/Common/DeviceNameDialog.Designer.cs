namespace Mivotor.Torrerix.DDK.IC.Common
{
  partial class DeviceNameDialog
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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceNameDialog));
      this.m_ButtonOK = new System.Windows.Forms.Button();
      this.m_ButtonCancel = new System.Windows.Forms.Button();
      this.m_LabelDeviceName = new System.Windows.Forms.Label();
      this.m_TextBoxDeviceName = new System.Windows.Forms.TextBox();
      this.m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // m_ButtonOK
      // 
      this.m_ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.m_ButtonOK, "m_ButtonOK");
      this.m_ButtonOK.Name = "m_ButtonOK";
      this.m_ButtonOK.UseVisualStyleBackColor = true;
      this.m_ButtonOK.Click += new System.EventHandler(this.OnButtonOKClick);
      // 
      // m_ButtonCancel
      // 
      this.m_ButtonCancel.CausesValidation = false;
      this.m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.m_ButtonCancel, "m_ButtonCancel");
      this.m_ButtonCancel.Name = "m_ButtonCancel";
      this.m_ButtonCancel.UseVisualStyleBackColor = true;
      // 
      // m_LabelDeviceName
      // 
      resources.ApplyResources(this.m_LabelDeviceName, "m_LabelDeviceName");
      this.m_LabelDeviceName.Name = "m_LabelDeviceName";
      // 
      // m_TextBoxDeviceName
      // 
      resources.ApplyResources(this.m_TextBoxDeviceName, "m_TextBoxDeviceName");
      this.m_TextBoxDeviceName.Name = "m_TextBoxDeviceName";
      this.m_TextBoxDeviceName.Validating += new System.ComponentModel.CancelEventHandler(this.OnDeviceNameValidating);
      this.m_TextBoxDeviceName.Validated += new System.EventHandler(this.OnDeviceNameValidated);
      // 
      // m_ErrorProvider
      // 
      this.m_ErrorProvider.ContainerControl = this;
      // 
      // DeviceNameDialog
      // 
      this.AcceptButton = this.m_ButtonOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.m_ButtonCancel;
      this.Controls.Add(this.m_TextBoxDeviceName);
      this.Controls.Add(this.m_LabelDeviceName);
      this.Controls.Add(this.m_ButtonCancel);
      this.Controls.Add(this.m_ButtonOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DeviceNameDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.OnDeviceNameDialogLoad);
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Button m_ButtonOK;
    private System.Windows.Forms.Button m_ButtonCancel;
    private System.Windows.Forms.Label m_LabelDeviceName;
    private System.Windows.Forms.TextBox m_TextBoxDeviceName;
    private System.Windows.Forms.ErrorProvider m_ErrorProvider;
  }
}
