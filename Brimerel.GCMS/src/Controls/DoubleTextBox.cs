using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Brimerel.GCMS.Controls
{
    /// <summary>A text box for a number: <see cref="Value"/> is the typed number, shown in <see cref="Format"/>.</summary>
    public class DoubleTextBox : TextBox
    {
        private double m_value;
        private string m_format = "G";
        private bool m_updating;

        /// <summary>Raised when <see cref="Value"/> changes, by typing or by code.</summary>
        public event EventHandler ValueChanged;

        /// <summary>The numeric format the value is shown in (e.g. "F1").</summary>
        [DefaultValue("G")]
        public string Format
        {
            get { return m_format; }
            set { m_format = string.IsNullOrEmpty(value) ? "G" : value; ShowValue(); }
        }

        [DefaultValue(0.0)]
        public double Value
        {
            get { return m_value; }
            set
            {
                bool changed = m_value != value;
                m_value = value;
                ShowValue();
                if (changed)
                {
                    OnValueChanged(EventArgs.Empty);
                }
            }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            double typed;
            if (!m_updating && double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out typed) && typed != m_value)
            {
                m_value = typed;
                OnValueChanged(EventArgs.Empty);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // digits, sign, separators and editing keys only
            string separators = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "-+eE";
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && separators.IndexOf(e.KeyChar) < 0)
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            ShowValue();
            base.OnLeave(e);
        }

        private void ShowValue()
        {
            m_updating = true;
            try
            {
                // the whole-number formats (e.g. "D0") take an integer
                Text = "DdXx".IndexOf(m_format[0]) >= 0 ? ((long)Math.Round(m_value)).ToString(m_format, CultureInfo.CurrentCulture) : m_value.ToString(m_format, CultureInfo.CurrentCulture);
            }
            finally
            {
                m_updating = false;
            }
        }
    }

    /// <summary>A text box for a whole number.</summary>
    public class IntegerTextBox : DoubleTextBox
    {
        public IntegerTextBox()
        {
            Format = "F0";
        }

        public new int Value
        {
            get { return (int)Math.Round(base.Value); }
            set { base.Value = value; }
        }
    }
}
