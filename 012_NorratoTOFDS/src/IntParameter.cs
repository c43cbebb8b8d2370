/*
 * Wraps a spin box with no decimal places as a peak parameter holding an int. The field is typed
 * as the standard NumericUpDown but is built as a NumericUpDownPrecision. Writes through Value or
 * FromDouble are clamped to the limits and raise ValueModified. The constructors set the limits
 * and then the clamped start value, without raising the event.
 */
using System;
using System.Windows.Forms;
using Norrato.TOFDS.UserInterface;

namespace Norrato.TOFDS
{
    public class IntParameter : PeakParameter, IPeakParameter<int>, IPeakParameterMin<int>
        , IPeakParameterMax<int>
    {
        private NumericUpDown m_Control;

        public override System.Windows.Forms.Control Control
        {
            get { return m_Control; }
        }

        public int Value
        {
            get { return (int)m_Control.Value; }
            set
            {
                try
                {
                    // The int is widened to decimal for these comparisons. If the write throws,
                    // the empty catch keeps the old value and skips the event.
                    if (value < m_Control.Minimum)
                    {
                        m_Control.Value = m_Control.Minimum;
                    }
                    else if (value > m_Control.Maximum)
                    {
                        m_Control.Value = m_Control.Maximum;
                    }
                    else
                    {
                        m_Control.Value = value;
                    }
                    UpdateValue();
                }
                catch { }
            }
        }

        public int Minimum
        {
            get { return (int)m_Control.Minimum; }
            set { m_Control.Minimum = value; }
        }

        public int Maximum
        {
            get { return (int)m_Control.Maximum; }
            set { m_Control.Maximum = value; }
        }


        public IntParameter()
            : this(String.Empty, 0, 0, 0)
        {
        }

        public IntParameter(String _displayName)
            : this(_displayName, 0, 0, 0)
        {
        }

        public IntParameter(String _displayName, int _initialValue)
            : this(_displayName, _initialValue, 0, 0)
        {
        }

        public IntParameter(String _displayName, int _initialValue, int _minimumValue, int _maximumValue)
        {
            m_Control = new NumericUpDownPrecision();
            m_Control.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            m_Control.DecimalPlaces = 0;
            DisplayName = _displayName;
            // The limits are set before the value, and the value is pulled to the nearest
            // limit if it lies outside them.
            m_Control.Minimum = _minimumValue;
            m_Control.Maximum = _maximumValue;
            // Example: limits of 1 and 10 with a start of 25 give Min(10, 25) = 10, then Max(1,
            // 10) = 10.
            m_Control.Value = Math.Max(m_Control.Minimum, Math.Min(m_Control.Maximum, (decimal)_initialValue));
        }

        public override Double ToDouble()
        {
            return (Double)Value;
        }

        public override void FromDouble(Double _value)
        {
            // The cast truncates toward zero, so -3.7 becomes -3 before clamping.
            Value = (int)_value;
        }
    }
}
