/*
 * Runs a firmware download to a device over an IConfigSendReceive channel while this dialog shows
 * progress. When the form loads, it shows the file name and starts a one-second timer. The first
 * tick runs the whole exchange on the UI thread: a start command, repeated download commands while
 * the reply is OK, an end command, a pause, then a query whose reply fills FirmwareVersion. The
 * Close button is enabled once the exchange returns, whatever the outcome.
 */
#pragma warning disable 1591

using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.ASE350Config.Properties;

namespace Mivotor.Torrerix.ASE350Config
{
    internal partial class DownloadForm : Form
    {
        /// <summary>
        /// Set only when the version reply splits into exactly two fields; otherwise it keeps its
        /// previous value.
        /// </summary>
        internal string FirmwareVersion { get;  set; }
        private string m_FileName;
        private string m_USBAddress;
        private IConfigSendReceive m_SendReceive;
        /// <summary>
        /// Pause after EndDownloadFirmware before the version query is sent.
        /// </summary>
        private int FirmwareResetTime = 2000; // in ms
        /// <summary>
        /// Empty strings are rejected like null ones, each with ArgumentNullException naming the
        /// parameter.
        /// </summary>
        public DownloadForm(string fileName, string usbAddress, IConfigSendReceive sendReceive)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }
            if (string.IsNullOrEmpty(usbAddress))
            {
                throw new ArgumentNullException("usbAddress");
            }
            if (null == sendReceive)
            {
                throw new ArgumentNullException("sendReceive");
            }
            InitializeComponent();

            m_FileName = fileName;
            m_USBAddress = usbAddress;
            m_SendReceive = sendReceive;
        }

        private void OnDownloadTimerTick(object sender, EventArgs args)
        {
            // Stopped first because DoEvents inside the download loop could otherwise dispatch
            // another tick and start a second, nested download.
            m_DelayStartDownloadTimer.Stop();
            DownloadModuleware();
        }

        private void ShowDownloadStatus(string message)
        {
            m_LabelDownloadStatus.Text = message;
            // Update repaints at once, since the blocking download keeps normal painting from
            // running.
            m_LabelDownloadStatus.Update();
        }
        private void ShowDisconnectStatus(string message)
        {
            m_LabelDisconnect.Text = message;
            m_LabelDisconnect.Visible = true;
            m_LabelDisconnect.Update();

        }
        private void DownloadModuleware()
        {
            Cursor cursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // set max value of progress bar by firmware file size
                // init progress bar
                // download  firmware file

                FileInfo fileInfo = new FileInfo(m_FileName);
                long size = fileInfo.Length;
                // One progress step per Size1K bytes, with the remainder truncated; the cast
                // applies to size before the division.
                m_ProgressBar.Maximum = (int)size / Define.Size1K;

                string cmd = "StartDownloadFirmware" + Define.Delimiter + m_USBAddress + Define.Delimiter + m_FileName;
                ShowDisconnectStatus(Resources.Disconnecting);
                string msgRecevied;

                m_SendReceive.SendReceive(cmd, out msgRecevied);
                // An Abort reply means the device refused to start, so nothing more is sent.
                if (msgRecevied != Define.Abort)
                {
                    ShowDisconnectStatus(Resources.DisconnectingDone);
                    do
                    {
                        // read 1K from 
                        m_SendReceive.SendReceive("DownloadFirmware", out msgRecevied);

                        if (m_ProgressBar.Value < m_ProgressBar.Maximum)
                        {
                            // Capped at Maximum because the device may answer OK more times than
                            // there are whole Size1K blocks.
                            m_ProgressBar.Value++;
                            m_ProgressBar.Update();
                        }
                        Thread.Sleep(10);
                        // Keeps the window responsive while the loop blocks the UI thread.
                        System.Windows.Forms.Application.DoEvents();
                    } while (msgRecevied == Define.OK);

                    // Only Abort counts as failure; any other non-OK reply is taken as the end of
                    // the data.
                    if (msgRecevied != Define.Abort)
                    {
                        ShowDownloadStatus(Resources.DownloadWaitRestart);
                        m_SendReceive.SendReceive("EndDownloadFirmware", out msgRecevied);
                        // The device's reply to the end command replaces the wait message.
                        m_LabelDownloadStatus.Text = msgRecevied;

                        // wait 2 seconds and send command to get firmware version
                        Thread.Sleep(FirmwareResetTime);

                        cmd = "GetSerialNoAndFirmwareVersion" + Define.Delimiter + m_USBAddress;
                        m_SendReceive.SendReceive(cmd, out msgRecevied);
                        string[] strVersion = msgRecevied.Split(Define.DelimiterChar);
                        if (strVersion.Length == 2)
                        {
                            // An empty second field falls back to the default version string.
                            FirmwareVersion = string.IsNullOrEmpty(strVersion[1]) ? Define.DefaultFirmwareVersion : strVersion[1];
                        }
                    }
                    else
                    {
                        ShowDownloadStatus(Resources.DownloadFailed);
                    }
                }
                else
                {
                    ShowDisconnectStatus(Resources.DisconnectingFailed);
                    ShowDownloadStatus(Resources.FailedToStartDownload);
                }
                // Skipped if an exception escapes, leaving the dialog's Close button as it was.
                m_ButtonClose.Enabled = true;
            }
            finally
            {
                // Restored on every exit path, including exceptions.
                Cursor.Current = cursor;
            }
        }

        #region EventHandlers

        private void OnDownloadLoad(object sender, EventArgs e)
        {
            m_LabelDownloadStatus.Text = Path.GetFileName(m_FileName);
            m_LabelDownloadStatus.Update();
            // The delay lets the form appear before the blocking download begins.
            m_DelayStartDownloadTimer.Tick += OnDownloadTimerTick;
            m_DelayStartDownloadTimer.Start();
        }

        #endregion EventHandlers
    }
}
#pragma warning restore 1591
