using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using Mivotor.Torrerix.DDK.IC.Common.Properties;

namespace Mivotor.Torrerix.DDK.IC.Common
{
  /// <summary>
  /// Download Module Firmware Dialog
  ///
  /// Steps
  /// 1.   Download 
  ///      Sends download commands to the server
  ///      for each packet.
  /// 2.   Notifies the user that firmware has been
  ///      downloaded and reads back the new
  ///      firmware version.
  /// </summary>
  internal partial class DownloadForm : Form
  {
    /// <summary>
    /// Initializes the firmware download form
    /// </summary>
    /// <param name="fileName">file name to download</param>
    /// <param name="usbAddress">USB address of module</param>
    /// <param name="sendReceive">interface used to send command</param>
    public DownloadForm(string fileName, string usbAddress, IConfigSendReceive sendReceive)
    {
      // Empty strings are rejected the same way as null.
      if (String.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException("fileName");
      }

      if (String.IsNullOrEmpty(usbAddress))
      {
        throw new ArgumentNullException("usbAddress");
      }

      if (sendReceive == null)
      {
        throw new ArgumentNullException("sendReceive");
      }

      InitializeComponent();

      m_FileName = fileName;
      m_UsbAddress = usbAddress;
      m_SendReceive = sendReceive;
    }


    #region Properties

    /// <summary>
    /// The firmware version downloaded
    /// </summary>
    internal string FirmwareVersion { get; set; }

    /// <summary>
    /// Returns true if firmware is successfully downloaded
    /// </summary>
    public bool FirmwareDownloaded { get; private set; }

    #endregion Properties

    #region Event Handlers

    /// <summary>
    /// Download form load event
    /// </summary>
    /// <param name="sender">event source</param>
    /// <param name="e">event arguments</param>
    private void OnLoad(object sender, EventArgs e)
    {
      // Only the file name, without its folder, is shown until a status message replaces it.
      m_LabelDownloadStatus.Text = Path.GetFileName(m_FileName);
      m_LabelDownloadStatus.Update();

      // give the user a chance to see the form and progress bar before starting the download.
      m_DelayStartDownloadTimer.Tick += OnDownloadTimerTick;
      // The designer sets the timer interval to 1000 ms, so the download starts about one second
      // after the form loads.
      m_DelayStartDownloadTimer.Start();
    }

    /// <summary>
    /// Delay timer tick event. Starts the download after the delay.
    /// </summary>
    /// <param name="sender">event source</param>
    /// <param name="args">event arguments</param>
    private void OnDownloadTimerTick(System.Object sender, EventArgs args)
    {
      // Stop first. The download runs on the UI thread and pumps messages with DoEvents, so a
      // running timer would tick again and start a second download inside the first.
      m_DelayStartDownloadTimer.Stop();
      DownloadModuleware();
    }
    #endregion Event Handlers

    #region Private member

    /// <summary>
    /// Milliseconds to wait after EndDownloadFirmware before the new version is queried.
    /// </summary>
    private readonly int FirmwareResetTime = 2000;
    private readonly String m_FileName;      // File name to download
    private readonly String m_UsbAddress;    // USB address of module
    private readonly IConfigSendReceive m_SendReceive; // Send to server

    /// <summary>
    /// Status update
    /// </summary>
    private void ShowDownloadStatus(string message)
    {
      m_LabelDownloadStatus.Text = message;
      m_LabelDownloadStatus.Refresh();
    }

    /// <summary>
    /// Disconnect device status update
    /// </summary>
    /// <param name="message">Label text to display</param>
    private void ShowDisconnectStatus(string message)
    {
      m_LabelDisconnect.Text = message;
      m_LabelDisconnect.Visible = true;
      m_LabelDisconnect.Refresh();
    }

    /// <summary>
    /// Downloads the firmware file to the device. Once done the new firmware is
    /// activated and the new firmware version is read back.
    /// </summary>
    private void DownloadModuleware()
    {
      Cursor currentCursor = Cursor.Current;
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        var file = new FileInfo(m_FileName);
        var length = file.Length;
        // The cast applies to length before the division, giving one step per whole kilobyte. A
        // 10,500-byte file gives a maximum of 10, and a file under 1024 bytes gives 0.
        m_ProgressBar.Maximum = (int)length / CommonConstants.Size1K;
        // Sent as "StartDownloadFirmware#usbAddress#fileName", with the full path.
        String message = "StartDownloadFirmware" +
                         CommonConstants.Delimiter +
                         m_UsbAddress +
                         CommonConstants.Delimiter +
                         m_FileName;

        ShowDisconnectStatus(Resources.Disconnecting);
        string response;
        m_SendReceive.SendReceive(message, out response);
        // Only Abort counts as a failed start; any other reply goes on to the download loop.
        if (response != CommonConstants.Abort)
        {
          ShowDisconnectStatus(Resources.DisconnectingDone);
          // Each DownloadFirmware request advances the bar by one step. The loop runs while the
          // server answers OK.
          do
          {
            m_SendReceive.SendReceive("DownloadFirmware", out response);
            // The guard keeps Value within Maximum, which ProgressBar enforces by throwing.
            if (m_ProgressBar.Value < m_ProgressBar.Maximum)
            {
              ++m_ProgressBar.Value;
              m_ProgressBar.Update();
            }

            // Given time for user to read the changing progress bar.
            Thread.Sleep(10);
            // Keeps the form painting while the loop holds the UI thread.
            Application.DoEvents();
          } while (response == CommonConstants.OK);

          // A reply other than OK or Abort ends the loop as a completed download.
          if (response != CommonConstants.Abort)
          {
            ShowDownloadStatus(Resources.DownloadWaitRestart);
            m_SendReceive.SendReceive("EndDownloadFirmware", out response);
            m_LabelDownloadStatus.Text = response;

            // wait for firmware reset
            Thread.Sleep(FirmwareResetTime);

            // read back the new firmware version
            message = "GetSerialNumber_FirmwareVersion_HardwareOptions" + CommonConstants.Delimiter +
                      m_UsbAddress;
            // The reply is split on '#', and the second field is the version. With fewer than two
            // fields, FirmwareVersion is left as it was; an empty field becomes "0.0.0".
            m_SendReceive.SendReceive(message, out response);
            string[] words = response.Split(CommonConstants.DelimiterChar);
            if (words.Length >= 2)
            {
              FirmwareVersion = String.IsNullOrEmpty(words[1]) ?
                CommonConstants.DefaultFirmwareVersion : words[1];
            }

            // Set even when the version could not be read back.
            FirmwareDownloaded = true;
          }
          else
          {
            ShowDownloadStatus(Resources.DownloadFailed);
            FirmwareDownloaded = false;
          }
        }
        else
        {
          ShowDisconnectStatus(Resources.DisconnectingFailed);
          ShowDownloadStatus(Resources.FailedToStartDownload);
          FirmwareDownloaded = false;
        }

        // ControlBox is off, so the user closes the form with this button. It is enabled once the
        // download has finished or failed.
        m_ButtonClose.Enabled = true;
      }
      finally
      {
        // Restores the cursor even when reading the file or a server call throws.
        Cursor.Current = currentCursor;
      }
    }
    #endregion Private member
  }
}
