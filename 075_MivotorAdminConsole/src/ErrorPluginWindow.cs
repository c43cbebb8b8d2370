/*
 * User control that shows an error message and its details in two labels. It copies both to the
 * clipboard from either the copy button or Ctrl+C. The text properties read and write the labels
 * directly, so the copied text is always what the labels currently show.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Mivotor.AdminConsole
{
	internal class ErrorPluginWindow : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
        private Label labelErrorMessage;
        private Label labelErrorDetails;
        private Button buttonCopy;

        public ErrorPluginWindow()
		{
			// This call is required by the designer.
			InitializeComponent();
        }

        public string ErrorMessage
        {
            get
            {
                return labelErrorMessage.Text;
            }
            set
            {
                labelErrorMessage.Text = value;
            }
        }

        public string ErrorDetails
        {
            get
            {
                return labelErrorDetails.Text;
            }
            set
            {
                labelErrorDetails.Text = value;
            }
        }

        private void CopyToClipboard()
        {
            // Message and details are joined by a blank line, so "Failed" and "at X" copy as
            // "Failed\n\nat X".
            Clipboard.SetText(ErrorMessage + "\n\n" + ErrorDetails);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Leaves the key alone when a base handler or event subscriber has already marked it
            // handled.
            if (e.Handled)
                return;

            // Modifiers must equal Control exactly, so Ctrl+Shift+C does not copy.
            if (e.KeyCode == Keys.C && e.Modifiers == Keys.Control)
            {
                CopyToClipboard();
                // Marked handled so the key press is not processed further.
                e.Handled = true;
            }
        }

        private void buttonCopy_Click(object sender, EventArgs e)
        {
            CopyToClipboard();
        }

		/// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base call runs whether or not disposing is set, while components are released
			// only on an explicit Dispose.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorPluginWindow));
            this.labelErrorMessage = new System.Windows.Forms.Label();
            this.labelErrorDetails = new System.Windows.Forms.Label();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelErrorMessage
            // 
            resources.ApplyResources(this.labelErrorMessage, "labelErrorMessage");
            this.labelErrorMessage.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelErrorMessage.Name = "labelErrorMessage";
            // 
            // labelErrorDetails
            // 
            resources.ApplyResources(this.labelErrorDetails, "labelErrorDetails");
            this.labelErrorDetails.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelErrorDetails.Name = "labelErrorDetails";
            // 
            // buttonCopy
            // 
            resources.ApplyResources(this.buttonCopy, "buttonCopy");
            this.buttonCopy.Image = global::Mivotor.AdminConsole.Properties.Resources.Copy_16x16;
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.UseVisualStyleBackColor = true;
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // ErrorPluginWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.buttonCopy);
            this.Controls.Add(this.labelErrorDetails);
            this.Controls.Add(this.labelErrorMessage);
            this.Name = "ErrorPluginWindow";
            this.ResumeLayout(false);

		}
		#endregion
    }
}
