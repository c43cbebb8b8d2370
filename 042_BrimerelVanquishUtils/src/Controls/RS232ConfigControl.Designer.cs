namespace Brimerel.Vanquish.Utils.Controls
{
    partial class RS232ConfigControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RS232ConfigControl));
            this.coBoCOMPort = new System.Windows.Forms.ComboBox();
            this.labelCOMPort = new System.Windows.Forms.Label();
            this.buTryConnect = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // coBoCOMPort
            // 
            this.coBoCOMPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coBoCOMPort.FormattingEnabled = true;
            resources.ApplyResources(this.coBoCOMPort, "coBoCOMPort");
            this.coBoCOMPort.Name = "coBoCOMPort";
            this.coBoCOMPort.SelectedValueChanged += new System.EventHandler(this.coBoCOMPort_SelectedValueChanged);
            // 
            // labelCOMPort
            // 
            resources.ApplyResources(this.labelCOMPort, "labelCOMPort");
            this.labelCOMPort.Name = "labelCOMPort";
            // 
            // buTryConnect
            // 
            resources.ApplyResources(this.buTryConnect, "buTryConnect");
            this.buTryConnect.Name = "buTryConnect";
            this.buTryConnect.UseVisualStyleBackColor = true;
            this.buTryConnect.Click += new System.EventHandler(this.buTryConnect_Click);
            // 
            // RS232ConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buTryConnect);
            this.Controls.Add(this.coBoCOMPort);
            this.Controls.Add(this.labelCOMPort);
            this.Name = "RS232ConfigControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox coBoCOMPort;
        private System.Windows.Forms.Label labelCOMPort;
        private System.Windows.Forms.Button buTryConnect;

    }
}
