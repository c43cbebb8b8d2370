/*
 * A modal dialog that sends a firmware file to the device at a USB address through
 * IConfigSendReceive and shows progress. Load displays the file name and starts a 500 ms one-shot
 * timer. Its tick runs the whole download synchronously on the UI thread. That download sends a
 * start command, repeats a chunk command while the reply is "OK", then sends an end command and
 * asks for the firmware version. The Close button is enabled only when that sequence ends, and the
 * form has no control box.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK;

namespace Mivotor.Torrerix.IntegralSP.Config
{
    public class Download : Form
    {
        /// <summary>
        /// Exact replies from the driver. Commands that carry data join their fields with '#'.
        /// </summary>
        private static readonly string m_DownloadOK = "OK";
        private static readonly string m_DownloadAbort = "ABORT";
        private static readonly string m_StartDownload = "StartDownloadFW";
        private static readonly string m_Download = "DownloadFW";
        private static readonly string m_EndDownload = "EndDownloadFW";
        private static readonly string m_GetDownloadFW = "GetDownloadFW";

        private readonly string m_FileName;
        private readonly string m_UsbAddress;
        private readonly IConfigSendReceive m_SendReceive;
        /// <summary>
        /// Set only when the version query's reply is not "ABORT". Otherwise it keeps its earlier
        /// value, null unless set through the property.
        /// </summary>
        private string m_FirmwareVersion;
        private Timer m_DownloadTimer;

        private IContainer components;
        private Label label1;
        private Label labelDisconnect;
        private ProgressBar progressBar;
        private Label label2;
        private Label labelDownloadStatus;
        private Button buttonClose;

        #region Constructors
        public string FirmwareVersion
        {
            get { return m_FirmwareVersion; }
            set { m_FirmwareVersion = value; }
        }

        public Download(string fileName, string usbAddress, IConfigSendReceive sendReceive)
        {
            InitializeComponent();
            m_FileName = fileName;
            m_UsbAddress = usbAddress;
            m_SendReceive = sendReceive;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The timer is stopped and disposed so the download runs once. Starting it from a tick
        /// lets the form appear before the blocking loop begins.
        /// </summary>
        private void OnDownloadTimerTick(object sender, EventArgs args)
        {
            m_DownloadTimer.Stop();
            m_DownloadTimer.Dispose();
            DownloadModuleware();
        }

        private void ShowDownloadStatus(string message)
        {
            labelDownloadStatus.Text = message;
            // Update repaints right away, because the UI thread stays busy in the loop and would
            // not otherwise process paint messages.
            labelDownloadStatus.Update();
        }

        private void ShowDisconnectStatus(string message)
        {
            labelDisconnect.Text = message;
            labelDisconnect.Visible = true;
            labelDisconnect.Update();
        }

        private void DownloadModuleware()
        {
            var reply = string.Empty;
            var message = string.Empty;
            var fileInfo = new FileInfo(m_FileName);
            var length = fileInfo.Length;

            progressBar.Minimum = 0;
            // The bar counts kilobytes. A 10240-byte file gives a maximum of 10, and a file under
            // 1024 bytes gives 0.
            progressBar.Maximum = (int)length / 1024 ; 
            progressBar.Step = 1 ;
            progressBar.Value = 0; 
            message = m_StartDownload + "#" + m_UsbAddress + "#" + m_FileName;
            m_SendReceive.SendReceive( message, out reply );
            // Any reply other than "ABORT", including an empty one, counts as a started download.
            if(reply != m_DownloadAbort)
            {
                ShowDisconnectStatus(StringResource.MSG_Download_Success);
                // At least one DownloadFW command is sent. The loop continues only while the reply
                // is exactly "OK", and the bar stops advancing at its maximum.
                do
                {
                    m_SendReceive.SendReceive(m_Download, out reply);
                    if (progressBar.Value < progressBar.Maximum)
                    {
                        progressBar.Value += 1;
                        progressBar.Update();
                    }
                } while(reply == m_DownloadOK);

                // The loop ended on a non-"OK" reply. "ABORT" means failure, and any other reply
                // goes on to the end and version steps.
                if (reply != m_DownloadAbort)
                {
                    ShowDownloadStatus(StringResource.MSG_DownloadWaitRestart);

                    m_SendReceive.SendReceive( m_EndDownload, out reply );
                    // The end command's reply is shown as-is in the status label.
                    labelDownloadStatus.Text = reply;

                    message = m_GetDownloadFW + "#" + m_UsbAddress;
                    m_SendReceive.SendReceive(message, out reply);
                    if (reply != m_DownloadAbort)
                    {
                        FirmwareVersion = reply;
                    }
                }
                else
                {
                    ShowDownloadStatus(StringResource.MSG_DownloadUnknownModule);
                }
            }
            else
            {
                ShowDisconnectStatus(StringResource.MSG_Download_Fail);
                ShowDownloadStatus(StringResource.MSG_DownloadUnknownModule);
            }
            // Reached on every path through the method. This button, which closes with
            // DialogResult.OK, is the only close control.
            buttonClose.Enabled = true;
        }

        protected override void OnClosed(EventArgs e)
        {
            Trace.WriteLine("Closing the 'download' dialog ");
            base.OnClosed(e);
        }

        #endregion Methods

        private void OnDownloadLoad(object sender, EventArgs e)
        {
            labelDownloadStatus.Text = Path.GetFileName(m_FileName);
            labelDownloadStatus.Update();
            m_DownloadTimer = new Timer();
            m_DownloadTimer.Interval = 500;
            m_DownloadTimer.Tick += new EventHandler(OnDownloadTimerTick);
            m_DownloadTimer.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }

                if (m_DownloadTimer != null)
                {
                    m_DownloadTimer.Dispose();
                    m_DownloadTimer = null;
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(Download));
            this.label1 = new Label();
            this.labelDisconnect = new Label();
            this.progressBar = new ProgressBar();
            this.label2 = new Label();
            this.labelDownloadStatus = new Label();
            this.buttonClose = new Button();
            this.SuspendLayout();
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // labelDisconnect
            //
            resources.ApplyResources(this.labelDisconnect, "labelDisconnect");
            this.labelDisconnect.Name = "labelDisconnect";
            //
            // progressBar
            //
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = ProgressBarStyle.Continuous;
            //
            // label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            //
            // labelDownloadStatus
            //
            resources.ApplyResources(this.labelDownloadStatus, "labelDownloadStatus");
            this.labelDownloadStatus.Name = "labelDownloadStatus";
            //
            // buttonClose
            //
            this.buttonClose.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            //
            // Download
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.labelDownloadStatus);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelDisconnect);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Download";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.TopMost = true;
            this.Load += new EventHandler(this.OnDownloadLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
