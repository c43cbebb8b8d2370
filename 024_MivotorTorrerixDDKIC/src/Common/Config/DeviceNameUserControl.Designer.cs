namespace Mivotor.Torrerix.DDK.IC.Common.Config
{
  using System.ComponentModel;
  using System.Windows.Forms;
  public class DeviceNameUserControl : UserControl
  {
    private IContainer components;
    private TextBox m_TextBoxDeviceName;
    private Label m_LabelDeviceName;
    private ErrorProvider m_ErrorProvider;

    public string DeviceName
    {
      get { return m_TextBoxDeviceName.Text; }
      set { m_TextBoxDeviceName.Text = value; }
    }

    public DeviceNameUserControl()
    {
      InitializeComponent();
    }

    public DeviceNameUserControl(string deviceName)
    {
      InitializeComponent();
      this.DeviceName = deviceName;
    }

    public void OnDeviceNameValidated(object sender, System.EventArgs e)
    {
      m_ErrorProvider.SetError((Control)sender, string.Empty);
    }

    public void OnDeviceNameValidating(object sender, CancelEventArgs e)
    {
      ConfigHelper.ValidateDeviceNameControl(sender as Control, e, m_ErrorProvider);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (DeviceNameUserControl));
      this.m_TextBoxDeviceName = new TextBox();
      this.m_LabelDeviceName = new Label();
      this.m_ErrorProvider = new ErrorProvider(this.components);
      ((ISupportInitialize) this.m_ErrorProvider).BeginInit();
      this.SuspendLayout();
      resources.ApplyResources(this.m_TextBoxDeviceName, "m_TextBoxDeviceName");
      this.m_TextBoxDeviceName.Name = "m_TextBoxDeviceName";
      this.m_TextBoxDeviceName.Validating += new CancelEventHandler(this.OnDeviceNameValidating);
      this.m_TextBoxDeviceName.Validated += new System.EventHandler(this.OnDeviceNameValidated);
      resources.ApplyResources(this.m_LabelDeviceName, "m_LabelDeviceName");
      this.m_LabelDeviceName.Name = "m_LabelDeviceName";
      this.m_ErrorProvider.ContainerControl = this;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.m_TextBoxDeviceName);
      this.Controls.Add(this.m_LabelDeviceName);
      this.Name = nameof (DeviceNameUserControl);
      ((ISupportInitialize) this.m_ErrorProvider).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
