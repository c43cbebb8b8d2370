/*
 * Wraps a numeric spin box as a peak parameter holding a double. Getters read straight from the
 * control, which stores decimals, so every read and write converts between double and decimal.
 * Writes through Value or FromDouble are clamped to the control's limits and then raise
 * ValueModified through the base class. The constructors set the limits first and the clamped
 * start value last, and they do not raise the event.
 */
using System;
using System.Windows.Forms;
using Norrato.TOFDS.UserInterface;

namespace Norrato.TOFDS
{
    public class DoubleParameter : PeakParameter, IPeakParameter<Double>, IPeakParameterMin<Double>
        , IPeakParameterMax<Double>
    {
        private NumericUpDownPrecision m_Control;

        public int DecimalPlaces
        {
            get { return m_Control.DecimalPlaces; }
            // The step follows the precision: 3 places gives 1 / 10^3, so each arrow press moves
            // the value by 0.001.
            set { m_Control.DecimalPlaces = value; m_Control.Increment = (Decimal)(1 / Math.Pow(10, value)); }
        }

        public Double Value
        {
            get { return (Double)m_Control.Value; }
            set
            {
                try
                {
                    // Double.MinValue and Double.MaxValue are checked before any decimal cast
                    // because they lie outside the decimal range, and the cast would throw. Here
                    // they simply stand for the lower or upper limit.
                    if (value == Double.MinValue)
                    {
                        m_Control.Value = m_Control.Minimum;
                    }
                    else if (value == Double.MaxValue)
                    {
                        m_Control.Value = m_Control.Maximum;
                    }
                    else if ((Decimal)value < m_Control.Minimum)
                    {
                        m_Control.Value = m_Control.Minimum;
                    }
                    else if ((Decimal)value > m_Control.Maximum)
                    {
                        m_Control.Value = m_Control.Maximum;
                    }
                    else
                    {
                        m_Control.Value = (Decimal)value;
                    }
                    // This is reached only after the write succeeds. If a cast or the write
                    // throws, for instance on NaN, the empty catch keeps the old value and no
                    // event is raised.
                    UpdateValue();
                }
                catch { }
            }
        }

        public Double Minimum
        {
            get { return (Double)m_Control.Minimum; }
            set { m_Control.Minimum = (Decimal)value; }
        }

        public Double Maximum
        {
            get { return (Double)m_Control.Maximum; }
            set { m_Control.Maximum = (Decimal)value; }
        }

        public override System.Windows.Forms.Control Control
        {
            get { return m_Control; }
        }

        public DoubleParameter()
            : this(String.Empty, 0, 0, 0, 2)
        {
        }

        public DoubleParameter(String _displayName)
            : this(_displayName, 0, 0, 0, 2)
        {
        }

        public DoubleParameter(String _displayName, Double _initialValue)
            : this(_displayName, _initialValue, 0, 0, 2)
        {
        }

        public DoubleParameter(String _displayName, Double _initialValue, Double _minimumValue, Double _maximumValue)
            : this(_displayName, _initialValue, _minimumValue, _maximumValue, 2)
        {
        }

        public DoubleParameter(String _displayName, Double _initialValue, Double _minimumValue, Double _maximumValue, Int32 _decimalPlaces)
        {
            m_Control = new NumericUpDownPrecision();
            m_Control.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            m_Control.DecimalPlaces = _decimalPlaces;
            DisplayName = _displayName;
            // The limits are set before the value, and the value is pulled to the nearest
            // limit if it lies outside them.
            m_Control.Minimum = (Decimal)_minimumValue;
            m_Control.Maximum = (Decimal)_maximumValue;
            m_Control.Value = Math.Max(m_Control.Minimum, Math.Min(m_Control.Maximum, (Decimal)_initialValue));
        }

        public override Double ToDouble()
        {
            return Value;
        }

        public override void FromDouble(Double _value)
        {
            Value = _value;
        }
    }
}
