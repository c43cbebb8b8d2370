using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivotor.Torrerix.DDK.IC.Common
{
  /// <summary>
  /// Form for jaguar device name input dialog.
  /// </summary>
  public partial class DeviceNameDialog : Form
  {
    /// <summary>
    /// Initializes device name user input dialog
    /// </summary>
    /// <param name="name">Existing device name to display in text box</param>
    public DeviceNameDialog(string name)
    {
      // Set before the controls exist. The Load handler copies it into the text box, so the dialog
      // opens showing this name.
      DeviceName = name;

      // Initialization that builds screen elements.
      InitializeComponent();
    }

    #region Properties
    public string DeviceName
    {
      get;
      private set;
    }
    #endregion

    /// <summary>
    /// Handles form Load event, displays device name
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnDeviceNameDialogLoad(object sender, EventArgs e)
    {
      m_TextBoxDeviceName.Text = DeviceName;
    }

    /// <summary>
    /// Handles DeviceName OK button event, saves device name
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnButtonOKClick(object sender, EventArgs e)
    {
      // Only OK writes the text back. Cancel has CausesValidation off, so it closes without
      // validating, and DeviceName keeps the value passed in.
      DeviceName = m_TextBoxDeviceName.Text;
    }

    /// <summary>
    /// Clears the validation error on the device name text box
    /// </summary>
    /// <param name="sender">Event source</param>
    /// <param name="e">Event data</param>
    private void OnDeviceNameValidated(object sender, EventArgs e)
    {
      // Validated is raised only when Validating was not cancelled, so the error mark is cleared
      // once the name passes.
      m_ErrorProvider.SetError(sender as Control, String.Empty);
    }

    /// <summary>
    /// Handles text box Validating event to determine if the
    /// device name is valid.
    /// </summary>
    /// <param name="sender">Event source</param>
    /// <param name="e">Event data</param>
    private void OnDeviceNameValidating(object sender, CancelEventArgs e)
    {
      ConfigHelper.ValidateDeviceNameControl(sender as Control, e, m_ErrorProvider); 
    }
  }
}
