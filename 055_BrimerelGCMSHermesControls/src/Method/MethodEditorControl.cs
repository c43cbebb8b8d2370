/*
 * Base for the method editor panels: holds the modified flag, the instrument's pressure units and
 * helpers to clamp, convert and validate values. SetConfig stores the pressure units first, which
 * fires OnPressureUnitsChanged, and derived editors such as AuxCarrierControl call it last so
 * their own controls are ready. BeginInit and EndInit bracket bulk updates; while Initializing,
 * IsModified ignores writes and SetTextBoxEnable does not move focus. Validation failures show a
 * warning box built from a caller-supplied format string and return false. ShowMethod and
 * CommitMethod throw here, so each derived editor overrides them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Brimerel.GCMS.Data;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Method
{
    public class MethodEditorControl : UserControl, IMethodEditor, ISupportInitialize
    {
        #region Constructors

        public MethodEditorControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "MethodEditorControl";
            this.ResumeLayout(false);
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised through OnIsModifiedChanged only when IsModified actually flips outside
        /// initialization.
        /// </summary>
        [Category("Method Editor")]
        public event EventHandler IsModifiedChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The location where the inlet or detector is connected.
        /// The user interface is shown or not depending on this location.
        /// </summary>
        [DefaultValue(typeof(Location), "Main")]
        [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Location InletDetectorLocation
        {
            get
            {
                return m_location;
            }
            set
            {
                m_location = value;
            }
        }

        protected bool Initializing { get; private set; }

        /// <summary>
        /// Current pressure units of instrument
        /// </summary>
        protected virtual PressureUnits PressureUnits
        {
            get
            {
                return m_pressureUnits;
            }
            // Every assignment fires OnPressureUnitsChanged, even when the value is unchanged.
            private set
            {
                m_pressureUnits = value;
                OnPressureUnitsChanged();
            }
        }

        /// <summary>
        /// Current pressure units format of instrument
        /// </summary>
        protected string PressureUnitsFormat
        {
            get
            {
                // Units without a case give an empty format.
                switch (PressureUnits)
                {
                    case PressureUnits.KPA:
                        return Brimerel.GCMS.Hermes.Controls.Properties.Resources.PressureFormat_KPA;
                    case PressureUnits.BAR:
                        return Brimerel.GCMS.Hermes.Controls.Properties.Resources.PressureFormat_BAR;
                    case PressureUnits.PSI:
                        return Brimerel.GCMS.Hermes.Controls.Properties.Resources.PressureFormat_PSI;
                    default:
                        return string.Empty;
                }
            }
        }

        #endregion

        #region Methods

        protected bool AreEqual(double value1, double value2)
        {
            // The exact-equality test runs first, so two zeros return true without the 0/0
            // division. Otherwise the difference is compared to the mean magnitude: 1.0 and
            // 1.0+1e-15 give about 1e-15, under 1e-14, so they count as equal; 1 and -1 give 2, so
            // they don't.
            return value1 == value2 || (Math.Abs(value1 - value2) / ((Math.Abs(value1) + Math.Abs(value2)) / 2.0)) < 1e-14;
        }

        protected int MinMaxValue(int value, int min, int max)
        {
            // Clamps to [min, max]: 15 with 0..10 gives 10 and -3 gives 0. If min exceeds max, min
            // is returned.
            return Math.Max(min,Math.Min(max, value));
        }


        protected double MinMaxValue(double value, double min, double max)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        protected TimeSpan MinMaxValue(TimeSpan value, TimeSpan min, TimeSpan max)
        {
            // Each typed overload clamps in one fixed unit (minutes, Celsius, mL/min, volts, amps)
            // and rebuilds the quantity from it.
            return TimeSpan.FromMinutes(MinMaxValue(value.TotalMinutes, min.TotalMinutes, max.TotalMinutes));
        }

        protected Temperature MinMaxValue(Temperature value, Temperature min, Temperature max)
        {
            return Temperature.FromCelsius(MinMaxValue(value.Celsius, min.Celsius, max.Celsius));
        }

        protected TemperatureRate MinMaxValue(TemperatureRate value, TemperatureRate min, TemperatureRate max)
        {
            return TemperatureRate.FromCelsiusPerMinute(MinMaxValue(value.PerMinute.Celsius, min.PerMinute.Celsius, max.PerMinute.Celsius));
        }

        protected VolumeFlow MinMaxValue(VolumeFlow value, VolumeFlow min, VolumeFlow max)
        {
            return VolumeFlow.FromMilPerMinute(MinMaxValue(value.MilPerMinute, min.MilPerMinute, max.MilPerMinute));
        }

        protected Voltage MinMaxValue(Voltage value, Voltage min, Voltage max)
        {
            return Voltage.FromVolts(MinMaxValue(value.Volts, min.Volts, max.Volts));
        }

        protected Current MinMaxValue(Current value, Current min, Current max)
        {
            return Current.FromAmps(MinMaxValue(value.Amps, min.Amps, max.Amps));
        }

        protected double MinMaxUserPressure(Pressure value, Pressure min, Pressure max)
        {
            // Clamps in kPa and only then converts to the user's units, so the bounds hold
            // whatever units are shown.
            return ToUserPressure(Pressure.FromKPA(MinMaxValue(value.KPA, min.KPA, max.KPA)));
        }

        protected double MinMaxUserPressureRate(PressureRate value, PressureRate min, PressureRate max)
        {
            // The per-minute kPa value is clamped and then converted as if it were a plain
            // pressure, giving the user-unit rate per minute.
            return ToUserPressure(Pressure.FromKPA(MinMaxValue(value.PerMinute.KPA, min.PerMinute.KPA, max.PerMinute.KPA)));
        }

        protected double ToUserPressure(Pressure pressure)
        {
            return HermesMethod.ToUserPressure(pressure, PressureUnits);
        }

        protected Pressure FromUserPressure(double value)
        {
            return HermesMethod.FromUserPressure(value, PressureUnits);
        }

        protected void SetTextBoxEnable(bool enable, params TextBox[] txtBoxes)
        {
            Array.ForEach(txtBoxes, txtBox => txtBox.Enabled = enable);

            // Text is selected and focus moved only when enabling outside initialization, and only
            // in the first box passed.
            if (!this.Initializing && enable && txtBoxes.Length > 0)
            {
                txtBoxes[0].SelectAll();
                txtBoxes[0].Select();
            }
        }

        protected void SetCheckTextGroupEnable(bool enable, CheckBox chkBox, TextBox txtBox, Label label)
        {
            chkBox.Enabled = enable;
            // The text box is usable only when the group is enabled and the box is ticked.
            txtBox.Enabled = enable && chkBox.Checked;

            if (label != null)
            {
                label.Enabled = enable;
            }

            if (!enable)
            {
                // Unticking on disable runs after the text box state is set, so any Checked
                // handlers see the group already disabled.
                chkBox.Checked = false;
            }
        }

        protected bool ValidateValue(double value, double min, double max, string msg)
        {
            if (value >= min && value <= max)
            {
                return true;
            }

            // msg is a format string: {0} receives min and {1} receives max.
            msg = string.Format(msg, min, max);
            MessageBox.Show(this, msg, Brimerel.GCMS.Hermes.Controls.Properties.Resources.InstrumentName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            return false;
        }

        protected bool ValidateValue(double value, TimeSpan min, TimeSpan max, string msg)
        {
            return ValidateValue(value, min.TotalMinutes, max.TotalMinutes, msg);
        }

        protected bool ValidateValue(double value, Temperature min, Temperature max, string msg)
        {
            return ValidateValue(value, min.Celsius, max.Celsius, msg);
        }

        /// <summary>
        /// perSecond chooses whether the bounds are expressed per second or per minute, matching
        /// how the caller's value is shown.
        /// </summary>
        protected bool ValidateValue(double value, TemperatureRate min, TemperatureRate max, bool perSecond, string msg)
        {
            if (!perSecond)
            {
                return ValidateValue(value, min.PerMinute.Celsius, max.PerMinute.Celsius, msg);
            }

            return ValidateValue(value, min.PerSecond.Celsius, max.PerSecond.Celsius, msg);
        }

        protected bool ValidateValue(double value, VolumeFlow min, VolumeFlow max, string msg)
        {
            return ValidateValue(value, min.MilPerMinute, max.MilPerMinute, msg);
        }

        protected bool ValidatePressure(double value, Pressure min, Pressure max, string msg)
        {
            return ValidatePressure(value, min, max, msg, false);
        }

        protected bool ValidatePressureRate(double value, PressureRate min, PressureRate max, string msg)
        {
            // Rate bounds are reduced to their per-minute pressures; isRate only changes the unit
            // text in the message.
            return ValidatePressure(value, min.PerMinute, max.PerMinute, msg, true);
        }

        protected virtual void OnPressureUnitsChanged()
        {        
        }

        protected virtual void OnIsModifiedChanged()
        {
            if (IsModifiedChanged != null)
            {
                IsModifiedChanged(this, new EventArgs());
            }
        }

        private bool ValidatePressure(double value, Pressure min, Pressure max, string msg, bool isRate)
        {
            // Bounds are converted to the user's units so they compare directly with the typed
            // value.
            var dMin = ToUserPressure(min);
            var dMax = ToUserPressure(max);

            if ((value >= dMin) && (value <= dMax))
            {
                return true;
            }

            var fmt = ":" + PressureUnitsFormat;

            // Each ":F0" in the caller's message becomes ":" plus the unit-specific format, so min
            // and max print with the precision of the current units.
            msg = msg.Replace(":F0", fmt);

            var s = PressureUnits.ToStringMsg();

            if (isRate)
            {
                s = string.Format(Brimerel.GCMS.Hermes.Controls.Properties.Resources.RatePerMinute, s);
            }

            // After formatting, {0} and {1} hold the converted bounds and {2} the unit name,
            // wrapped in the per-minute text for rates.
            msg = string.Format(msg, dMin, dMax, s);

            MessageBox.Show(msg,Brimerel.GCMS.Hermes.Controls.Properties.Resources.InstrumentName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            return false;
        }

        #endregion

        #region IMethodEditor Members

        /// <summary>
        /// Indicates whether or not the editing controls have been modified since the last commit or set.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsModified
        {
            get
            {
                return m_modified;
            }
            set
            {
                // Writes during initialization are dropped, and the event fires only on a real
                // change.
                if (!Initializing)
                {
                    if (m_modified != value)
                    {
                        m_modified = value;
                        OnIsModifiedChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Checks the current contents are valid.
        /// </summary>
        /// <returns>true if contents are valid; otherwise false.</returns>
        public virtual bool Commit()
        {
            // Returns the result of the WinForms Validate call on this container.
            return Validate();
        }

        /// <summary>
        /// Sets the configuration to the details in the config object.
        /// </summary>
        /// <param name="config">Hermes configuration details.</param>
        public virtual void SetConfig(HermesConfig config)
        {
            PressureUnits = config.PressureUnits; // This must be set before anything else, so the other fields can use PressureUnitsFormat correctly
        }

        /// <summary>
        /// Shows the <see cref="HermesMethod"/> object.
        /// </summary>
        /// <param name="method">HermesMethod object.</param> 
        public virtual void ShowMethod(HermesMethod method)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Commits the details specified by the user to the <see cref="HermesMethod"/> object.
        /// </summary>
        /// <param name="method">HermesMethod object.</param> 
        /// <returns>true if commit succeeded; otherwise false.</returns>
        public virtual bool CommitMethod(HermesMethod method)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Called prior to performing multiple modifications
        /// </summary>
        public virtual void BeginInit()
        {
            // Suppresses IsModified changes and focus moves until EndInit.
            Initializing = true;
        }

        /// <summary>
        /// Called after expected modifications are complete
        /// </summary>
        public virtual void EndInit()
        {
            // Initializing is cleared before the reset so the write to IsModified takes effect and
            // raises the event if the flag was set.
            Initializing = false;

            IsModified = false;
        }

        #endregion

        #region Private variables

        private PressureUnits m_pressureUnits;
        private bool m_modified;
        private Location m_location = (Location)(-1);

        #endregion
    }

}
