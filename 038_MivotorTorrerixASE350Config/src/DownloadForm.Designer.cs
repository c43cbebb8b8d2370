#pragma warning disable 1591

namespace Mivotor.Torrerix.ASE350Config
{
    partial class DownloadForm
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadForm));
            this.m_ButtonClose = new System.Windows.Forms.Button();
            this.m_LabelDownloadStatus = new System.Windows.Forms.Label();
            this.m_LabelDownload = new System.Windows.Forms.Label();
            this.m_ProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_LabelDisconnect = new System.Windows.Forms.Label();
            this.m_LabelConnect = new System.Windows.Forms.Label();
            this.m_DelayStartDownloadTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // m_ButtonClose
            // 
            this.m_ButtonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_ButtonClose, "m_ButtonClose");
            this.m_ButtonClose.Name = "m_ButtonClose";
            this.m_ButtonClose.UseVisualStyleBackColor = true;
            // 
            // m_LabelDownloadStatus
            // 
            resources.ApplyResources(this.m_LabelDownloadStatus, "m_LabelDownloadStatus");
            this.m_LabelDownloadStatus.Name = "m_LabelDownloadStatus";
            // 
            // m_LabelDownload
            // 
            resources.ApplyResources(this.m_LabelDownload, "m_LabelDownload");
            this.m_LabelDownload.Name = "m_LabelDownload";
            // 
            // m_ProgressBar
            // 
            resources.ApplyResources(this.m_ProgressBar, "m_ProgressBar");
            this.m_ProgressBar.Name = "m_ProgressBar";
            this.m_ProgressBar.Step = 1;
            this.m_ProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // m_LabelDisconnect
            // 
            resources.ApplyResources(this.m_LabelDisconnect, "m_LabelDisconnect");
            this.m_LabelDisconnect.Name = "m_LabelDisconnect";
            // 
            // m_LabelConnect
            // 
            resources.ApplyResources(this.m_LabelConnect, "m_LabelConnect");
            this.m_LabelConnect.Name = "m_LabelConnect";
            // 
            // m_DelayStartDownloadTimer
            // 
            this.m_DelayStartDownloadTimer.Interval = 1000;
            // 
            // DownloadForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.m_ButtonClose);
            this.Controls.Add(this.m_LabelDownloadStatus);
            this.Controls.Add(this.m_LabelDownload);
            this.Controls.Add(this.m_ProgressBar);
            this.Controls.Add(this.m_LabelDisconnect);
            this.Controls.Add(this.m_LabelConnect);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.OnDownloadLoad);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button m_ButtonClose;
        private System.Windows.Forms.Label m_LabelDownloadStatus;
        private System.Windows.Forms.Label m_LabelDownload;
        private System.Windows.Forms.ProgressBar m_ProgressBar;
        private System.Windows.Forms.Label m_LabelDisconnect;
        private System.Windows.Forms.Label m_LabelConnect;
        private System.Windows.Forms.Timer m_DelayStartDownloadTimer;
    }
}
#pragma warning restore 1591
