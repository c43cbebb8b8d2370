/*
 * Builds a small fixed-size modal dialog in code with a single text box for a flow in ml/min. The
 * OK handler parses the text in the current culture and accepts only a positive number. Otherwise
 * it shows a message and keeps the dialog open. An accepted value is stored in MeasuredFlow, which
 * the caller reads after ShowDialog returns OK.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Brimerel.GCMS.Data.PhysicalQuantity;

namespace Brimerel.GCMS.Hermes.Controls.InstControl
{
    /// <summary>
    /// Asks for the column flow the user measured at the column outlet during a column evaluation
    /// (ColumnSetupDlg sends it to the GC).
    /// </summary>
    public class ColumnEvalFlowDlg : Form
    {
        private readonly TextBox txtMeasuredFlow;

        public ColumnEvalFlowDlg()
        {
            Text = "Measured column flow";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(300, 80);
            var label = new Label { Text = "Measured flow (ml/min):", Left = 8, Top = 12, Width = 150 };
            txtMeasuredFlow = new TextBox { Name = "txtMeasuredFlow", Left = 160, Top = 10, Width = 80 };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 120, Top = 45, Width = 80 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 210, Top = 45, Width = 80 };
            ok.Click += (sender, e) =>
            {
                double flow;
                // NumberStyles.Float allows a sign, a decimal point and an exponent but no
                // thousands separator, so "1e-1" gives 0.1. Under a culture with a comma decimal
                // separator, "1,5" gives 1.5. "0", "-2", "abc" and an empty box are all rejected.
                if (!double.TryParse(txtMeasuredFlow.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out flow) || flow <= 0)
                {
                    MessageBox.Show(this, "Enter the measured flow in ml/min.", Text);
                    // None cancels the close that the OK button's own DialogResult would otherwise
                    // cause, so the user stays in the dialog to correct the entry.
                    DialogResult = DialogResult.None;
                    return;
                }
                MeasuredFlow = VolumeFlow.FromMilPerMinute(flow);
            };
            Controls.AddRange(new Control[] { label, txtMeasuredFlow, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The flow typed, when the dialog closed with OK.</summary>
        public VolumeFlow MeasuredFlow { get; private set; }
    }
}
