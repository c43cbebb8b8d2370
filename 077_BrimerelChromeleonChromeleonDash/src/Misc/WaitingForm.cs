using System;
using System.Windows.Forms;

namespace Brimerel.Chromeleon.ChromeleonDashboard.Misc
{
    /// <summary>
    /// Simple form for showing progress bar.
    /// </summary>
    public partial class WaitingForm : Form
    {
        /// <summary>
        /// Event manager to handle button click cancel event.
        /// </summary>
        public event EventHandler<EventArgs> Canceled;

        /// <summary>
        /// Show Waiting form in the center of monitor.
        /// </summary>
        public WaitingForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Show message which is displaced next to progress bar.
        /// </summary>
        public string ProgressMessage
        {
            set
            {
                ProgressLabel.Text = value;
            }
        }

        /// <summary>
        /// Set the current value of the progress bar.
        /// </summary>
        public int ProgressValue
        {
            set
            {
                // Each set pauses the UI thread for 50 ms through SetProgressNoAnimation, and
                // values are subject to the same range limits.
                ExtensionMethods.SetProgressNoAnimation(this.progressBar, value);
            }
        }

        /// <summary>
        /// Remove Cancel button and adjust the height of the form without Cancel button.
        /// </summary>
        public void HideCancelButton()
        {
            this.btnCancel.Visible = false;
            // Gap between the bottom of the progress bar and the top of the button; it is removed
            // along with the button height so no empty strip remains.
            int deltaHeight = this.btnCancel.Location.Y - (this.progressBar.Location.Y + this.progressBar.Height);
            this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - this.btnCancel.Height - deltaHeight);
        }

        /// <summary>
        /// Click event handler for cancel button.
        /// </summary>
        private void OnBtnCancelClick(object sender, EventArgs e)
        {
            // Disabled first so repeated clicks cannot raise Canceled more than once.
            this.btnCancel.Enabled = false;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            // Copied to a local so a subscriber removed between the null check and the call cannot
            // cause a null reference.
            var handler = Canceled;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
                // Resets the wait cursor set by a cancel click, but only when components exist.
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
            base.Dispose(disposing);
        }
    }
}
