using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Mivotor.DDK.V2.AS3000.EditorPlugIn
{
    /// <summary>
    /// Numeric entry that validates the raw edit text against Minimum and Maximum instead of
    /// letting NumericUpDown silently clamp it, and flags bad text while the user types.
    /// </summary>
    public class CustomNumericUpDown : NumericUpDown
    {
        private System.ComponentModel.IContainer components;
        private ErrorProvider m_ErrorProvider = new ErrorProvider();

        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            // Validate the text without considering the clamping of the numeric value.
            e.Cancel = !IsTextValid();

            // Call the base impl. to ensure that validation failures are propagated.
            base.OnValidating(e);
        }

        protected override void OnTextBoxTextChanged(object source, EventArgs e)
        {
            // Handle the case when the edit text is changed. This is chance to respond to a condition
            // before validation is performed on the text. If the text is invalid, it is an appropriate
            // time to inform the user so they can correct before more of the UI is used. Note that this is not
            // enough to prevent the validation error, but a good UI practice.
            if (IsTextValid())
            {
                // Clearing the error with an empty string removes the icon; both colour and error
                // must be reset together or a stale warning remains.
                this.BackColor = System.Drawing.Color.White;
                m_ErrorProvider.SetError(this, string.Empty);
            }
            else
            {
                this.BackColor = System.Drawing.Color.Pink;
                m_ErrorProvider.SetError(this, Mivotor.DDK.V2.AS3000.EditorPlugIn.Properties.Resources.OutOfRange);
            }
            base.OnTextBoxTextChanged(source, e);
        }

        protected override void UpdateEditText()
        {
            // Handle the case when the text needs to be updated. This is not necessarily a result
            // of programmatically changing the Value property but also of the user incrementing/
            // decrementing the value with the up/down arrows. If the current text is invalid we
            // need to reset the text otherwise the arrows won't work at all to correct the problem.
            if (IsHandleCreated && !IsTextValid())
            {
                // Selecting is deferred through the message queue so the invalid text stays
                // visible and selected for the user to retype, rather than being replaced with a
                // clamped value.
                BeginInvoke(new Action(Select));
            }
            else
            {
                base.UpdateEditText();
            }

            // Note: if the current edit text is valid but out of range, we could eliminate
            // the UpdateEditText override altogether and show the out-of-range value, but
            // clamp when it is retrieved from the UI. We saw that as being a poor UI experience.
        }

        // UpdateEditText keeps invalid text, so the arrows reset it from the value before they step
        // from it; otherwise they could not correct it.
        public override void UpButton()
        {
            if (!IsTextValid())
            {
                base.UpdateEditText();
            }
            base.UpButton();
        }

        public override void DownButton()
        {
            if (!IsTextValid())
            {
                base.UpdateEditText();
            }
            base.DownButton();
        }

        /// <summary>
        /// Empty text, unparsable text and values outside Minimum..Maximum all count as invalid;
        /// the bounds are inclusive, so 0 passes when Minimum is 0.
        /// </summary>
        private bool IsTextValid()
        {
            decimal value;
            // Parses with the current culture, so a decimal separator that differs from the user's
            // locale makes the text invalid.
            return decimal.TryParse(Text, out value) && value >= Minimum && value <= Maximum;
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ErrorProvider
            // 
            this.m_ErrorProvider.ContainerControl = this;
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
