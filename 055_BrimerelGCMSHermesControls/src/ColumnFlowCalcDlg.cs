/*
 * A Windows Forms dialog that estimates carrier-gas flow, average linear velocity and holdup time
 * through a column from its length, inside diameter, temperature, inlet gauge pressure, outlet
 * pressure and gas type. Each numeric input is a track bar holding a scaled integer, paired with a
 * DoubleTextBox showing the real value. The private properties read from the bar, and on set they
 * move the bar if the value is in range, then rewrite the text box from the bar. The input change
 * handlers push the new value through the matching property and then call Calculate, which reads
 * every property, works in CGS units and fills three result labels. Reset sets m_initializing
 * while it loads defaults, so Calculate runs only once after all inputs are consistent.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Brimerel.GCMS.Controls;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls
{
    /// <summary>
    /// Provides a column flow calculator.
    /// </summary>
    public class ColumnFlowCalcDlg : Form
    {
        #region Private classes & enumerations

        /// <summary>
        /// Gas Types we can measure Flow For
        /// </summary>
        private enum GasType
        {
            /// <summary>
            /// Helium
            /// </summary>
            Helium,
            
            /// <summary>
            /// Hydrogen
            /// </summary>
            Hydrogen,
            
            /// <summary>
            /// Nitrogen
            /// </summary>
            Nitrogen
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnFlowCalcDlg"/> class.
        /// </summary>
        public ColumnFlowCalcDlg()
        {
            InitializeComponent();

            // Units are set before Reset so the pressure text boxes already have their format and
            // unit labels when Reset writes pressures into them.
            PressureUnits = PressureUnits.KPA;
            Reset();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the pressure units.
        /// </summary>
        /// <value>
        /// The pressure units.
        /// </value>
        public PressureUnits PressureUnits
        {
            get
            {
                return m_pressureUnits;
            }
            set
            {
                m_pressureUnits = value;
                // Both pressure rows share one unit text, and both text boxes take their decimal
                // count from PressureFormat.
                var pressureUnits = value.ToStringMsg();
                lblInletPressureUnits.Text = pressureUnits;
                lblOutletPressureUnits.Text = pressureUnits;
                txtInletPressure.Format = PressureFormat;
                txtOutletPressure.Format = PressureFormat;

                // Units outside these three cases have already thrown in PressureFormat above, so
                // the tooltips are only left unset when that exception propagates.
                switch (value)
                {
                    case PressureUnits.BAR:
                        toolTip.SetToolTip(trkInletPressure, Resources.TooltipColumnInletPressureBar);
                        toolTip.SetToolTip(trkOutletPressure, Resources.TooltipColumnOutletPressureBar);
                        break;
                    case PressureUnits.KPA:
                        toolTip.SetToolTip(trkInletPressure, Resources.TooltipColumnInletPressureKpa);
                        toolTip.SetToolTip(trkOutletPressure, Resources.TooltipColumnOutletPressureKpa);
                        break;
                    case PressureUnits.PSI:
                        toolTip.SetToolTip(trkInletPressure, Resources.TooltipColumnInletPressurePsi);
                        toolTip.SetToolTip(trkOutletPressure, Resources.TooltipColumnOutletPressurePsi);
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the length of the column.
        /// </summary>
        /// <value>
        /// The length of the column.
        /// </value>
        private Length ColumnLength
        {
            // The bar stores tenths of a metre: 300 gives 30.0 m, and its 1 to 1500 range spans
            // 0.1 m to 150 m.
            get { return Length.FromMeters((double)trkColumnLength.Value / 10.0); }
            set
            {
                // Convert.ToInt32 rounds to the nearest tenth; a value outside the bar's range
                // leaves the bar where it was.
                int val = Convert.ToInt32(value.Meters * 10.0);
                if (val >= trkColumnLength.Minimum && val <= trkColumnLength.Maximum)
                {
                    trkColumnLength.Value = val;
                }
                // The text box is refilled from the getter, so an out-of-range entry snaps back to
                // the bar's current value and an in-range one is rounded to 0.1 m.
                txtColumnLength.Value = ColumnLength.Meters;
            }
        }

        /// <summary>
        /// Gets or sets the column inside diameter.
        /// </summary>
        /// <value>
        /// The column inside diameter.
        /// </value>
        private Length ColumnInsideDiameter
        {
            // The bar stores thousandths of a millimetre: 320 gives 0.320 mm, and its 50 to 1000
            // range spans 0.05 mm to 1.0 mm.
            get { return Length.FromMillimeters((double)trkColumnInsideDiameter.Value / 1000.0); }
            set
            {
                int val = Convert.ToInt32(value.Millimeters * 1000);
                if (val >= trkColumnInsideDiameter.Minimum && val <= trkColumnInsideDiameter.Maximum)
                {
                    trkColumnInsideDiameter.Value = val;
                }
                txtColumnInsideDiameter.Value = ColumnInsideDiameter.Millimeters;
            }
        }

        /// <summary>
        /// Gets or sets the column temperature.
        /// </summary>
        /// <value>
        /// The column temperature.
        /// </value>
        private Temperature ColumnTemperature
        {
            // The bar stores whole degrees Celsius from -100 to 450, so entries are rounded to the
            // degree.
            get { return Temperature.FromCelsius((double)trkColumnTemperature.Value); }
            set
            {
                int val = Convert.ToInt32(value.Celsius);
                if (val >= trkColumnTemperature.Minimum && val <= trkColumnTemperature.Maximum)
                {
                    trkColumnTemperature.Value = val;
                }
                txtColumnTemperature.Value = ColumnTemperature.Celsius;
            }
        }

        /// <summary>
        /// Gets or sets the inlet pressure.
        /// </summary>
        /// <value>
        /// The inlet pressure.
        /// </value>
        private Pressure InletGaugePressure
        {
            // The bar stores tenths of a kPa of gauge pressure: 1013 gives 101.3 kPa, and its
            // range spans 0 to 1000 kPa.
            get { return Pressure.FromKPA((double)trkInletPressure.Value / 10.0); }
            set
            {
                int val = Convert.ToInt32(value.KPA * 10.0);
                if (val >= trkInletPressure.Minimum && val <= trkInletPressure.Maximum)
                {
                    trkInletPressure.Value = val;
                }
                // The bar always works in kPa, but the text box shows the value converted to the
                // user's PressureUnits.
                txtInletPressure.Value = GetUserPressure(InletGaugePressure);
            }
        }

        /// <summary>
        /// Gets or sets the outlet pressure.
        /// </summary>
        /// <value>
        /// The outlet pressure.
        /// </value>
        private Pressure OutletAbsolutePressure
        {
            get
            {
                Pressure returnValue;
                // The radio buttons take precedence over the bar: atmospheric and vacuum return
                // fixed values, and only the third choice reads the bar, in tenths of a kPa
                // absolute, 0 to 300 kPa.
                if (rbOutPressureAtmospheric.Checked)
                {
                    returnValue = Pressure.Atmosphere;
                }
                else if (rbOutPressureVacuum.Checked)
                {
                    returnValue = Pressure.Zero;
                }
                else 
                {
                    returnValue = Pressure.FromKPA((double)trkOutletPressure.Value / 10.0);
                }
                return returnValue;
            }
            set
            {
                // The setter moves the bar whatever radio button is checked, so the bar tracks the
                // fixed value while a fixed mode is active.
                int val = Convert.ToInt32(value.KPA * 10.0);
                if (val >= trkOutletPressure.Minimum && val <= trkOutletPressure.Maximum)
                {
                    trkOutletPressure.Value = val;
                }
                // The text box shows the getter's result, so in atmospheric or vacuum mode it
                // displays the fixed value rather than the bar.
                txtOutletPressure.Value = GetUserPressure(OutletAbsolutePressure);
            }
        }

        /// <summary>
        /// Gets or sets the type of the carrier gas.
        /// </summary>
        /// <value>
        /// The type of the carrier gas.
        /// </value>
        private GasType CarrierGas
        {
            // The combo index is cast straight to GasType, so the combo items must stay in enum
            // order; with no selection the cast yields -1 and Calculate throws.
            get { return (GasType)cboGasType.SelectedIndex; }
            set { cboGasType.SelectedIndex = (int)value; }
        }

        /// <summary>
        /// Gets the pressure format.
        /// </summary>
        /// <value>
        /// The pressure format.
        /// </value>
        private string PressureFormat
        {
            get
            {
                // The decimal counts give a similar resolution in each unit, since 0.1 kPa equals
                // exactly 0.001 bar.
                switch (PressureUnits)
                {
                    case PressureUnits.KPA:
                        return "F1";
                    case PressureUnits.BAR:
                        return "F3";
                    case PressureUnits.PSI:
                        return "F2";
                    default:
                        throw new Exception("Unknown pressure units.");
                }
            }
        }

        #endregion

        #region Event Handlers
        private void trkColumnLength_ValueChanged(object sender, EventArgs e)
        {
            // Writing the property to itself pushes the bar's value through the setter so the text
            // box follows the bar.
            ColumnLength = ColumnLength;
            Calculate();
        }

        private void txtColumnLength_ValueChanged(object sender, EventArgs e)
        {
            var textBox = sender as DoubleTextBox;
            if (textBox != null)
            {
                // When the setter moves the bar, the bar's own ValueChanged handler also runs and
                // calculates, so an entry here can calculate twice.
                ColumnLength = Length.FromMeters(textBox.Value);
                Calculate();
            }
        }

        private void trkColumnInsideDiameter_ValueChanged(object sender, EventArgs e)
        {
            ColumnInsideDiameter = ColumnInsideDiameter;
            Calculate();
        }

        private void txtColumnInsideDiameter_ValueChanged(object sender, EventArgs e)
        {
            var textBox = sender as DoubleTextBox;
            if (textBox != null)
            {
                ColumnInsideDiameter = Length.FromMillimeters(textBox.Value);
                Calculate();
            }
        }

        private void trkColumnTemperature_ValueChanged(object sender, EventArgs e)
        {
            ColumnTemperature = ColumnTemperature;
            Calculate();
        }

        private void txtColumnTemperature_ValueChanged(object sender, EventArgs e)
        {
            var textBox = sender as DoubleTextBox;
            if (textBox != null)
            {
                ColumnTemperature = Temperature.FromCelsius(textBox.Value);
                Calculate();
            }
        }

        private void trkInletPressure_ValueChanged(object sender, EventArgs e)
        {
            InletGaugePressure = InletGaugePressure;
            Calculate();
        }

        private void txtInletPressure_ValueChanged(object sender, EventArgs e)
        {
            var textBox = sender as DoubleTextBox;
            if (textBox != null)
            {
                // The typed number is in the user's units and is converted to a Pressure before
                // reaching the kPa-based setter.
                InletGaugePressure = GetUserPressure(textBox.Value);
                Calculate();
            }
        }

        private void trkOutletPressure_ValueChanged(object sender, EventArgs e)
        {
            OutletAbsolutePressure = OutletAbsolutePressure;
            Calculate();
        }

        private void txtOutletPressure_ValueChanged(object sender, EventArgs e)
        {
            var textBox = sender as DoubleTextBox;
            if (textBox != null)
            {
                // The text box is disabled in atmospheric and vacuum modes, so entries here only
                // come in the third mode.
                OutletAbsolutePressure = GetUserPressure(textBox.Value);
                Calculate();
            }
        }

        private void rbOutPressure_CheckedChanged(object sender, EventArgs e)
        {
            // Fixed modes write their value through the setter so the bar and text box display it,
            // then lock both controls. The third mode unlocks them and keeps whatever the bar last
            // held, which is the previous fixed value.
            if (rbOutPressureAtmospheric.Checked)
            {
                OutletAbsolutePressure = Pressure.Atmosphere;
                trkOutletPressure.Enabled = false;
	            txtOutletPressure.Enabled = false;
            }
            else if (rbOutPressureVacuum.Checked)
            {
                OutletAbsolutePressure = Pressure.Zero;
                trkOutletPressure.Enabled = false;
                txtOutletPressure.Enabled = false;
            }
            else
            {
                trkOutletPressure.Enabled = true;
                txtOutletPressure.Enabled = true;
            }

            Calculate();
        }

        private void cboGasType_SelectedIndexChanged(object sender, EventArgs e)
        {
            Calculate();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            Reset();
        }
    
        #endregion

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.Load"/> event.
        /// </summary>
        /// <param name="e"><see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // Defaults are applied again at load, after any PressureUnits the caller set between
            // construction and showing the dialog.
            Reset();
        }

        #region Private methods

        private void Reset()
        {
            // While this flag is set, the change events raised by the assignments below return
            // from Calculate without computing.
            m_initializing = true;
            CarrierGas = GasType.Helium;
            ColumnLength = Length.FromMeters(30);
            ColumnInsideDiameter = Length.FromMillimeters(0.320);
            ColumnTemperature = Temperature.FromCelsius(100);
            // The inlet is gauge pressure, so one atmosphere here means twice atmospheric absolute
            // at the inlet.
            InletGaugePressure = Pressure.Atmosphere;
            // Checking this button raises rbOutPressure_CheckedChanged, which is harmless here
            // because Calculate is still suppressed.
            rbOutPressureAtmospheric.Checked = true;
            OutletAbsolutePressure = Pressure.Atmosphere;
            m_initializing = false;

            Calculate();
        }

        /// <summary>
        /// Converts a Pressure to a plain number in the current display units; it throws for any
        /// units without a case.
        /// </summary>
        private double GetUserPressure(Pressure pressure)
        {
            double returnValue;
            switch (PressureUnits)
            {
                case PressureUnits.KPA:
                    returnValue = pressure.KPA;
                    break;
                case PressureUnits.BAR:
                    returnValue = pressure.Bar;
                    break;
                case PressureUnits.PSI:
                    returnValue = pressure.PSI;
                    break;
                default:
                    throw new Exception("Unknown pressure units.");
            }
            return returnValue;
        }

        /// <summary>
        /// This overload does the reverse conversion, reading a number typed in the display units
        /// as a Pressure.
        /// </summary>
        private Pressure GetUserPressure(double pressure)
        {
            Pressure returnValue;
            switch (PressureUnits)
            {
                case PressureUnits.KPA:
                    returnValue = Pressure.FromKPA(pressure);
                    break;
                case PressureUnits.BAR:
                    returnValue = Pressure.FromBar(pressure);
                    break;
                case PressureUnits.PSI:
                    returnValue = Pressure.FromPSI(pressure);
                    break;
                default:
                    throw new Exception("Unknown pressure units.");
            }
            return returnValue;
        }

	    /// <summary>
	    /// Performs the calculations and updates the Calculated Values text boxes
	    /// </summary>
	    private void Calculate()
        {
			// Skips all work while Reset is still assigning inputs, because partly updated values
			// would give meaningless results.
			if(m_initializing)
				return;

            // Every quantity is converted to CGS: with the defaults, 3000 cm long, radius 0.016 cm
            // and 373.15 K.
            double length = ColumnLength.Centimeters;
            double radius = ColumnInsideDiameter.Centimeters / 2.0;
            double temperature = ColumnTemperature.Kelvin;

		    // The inlet is made absolute by adding one atmosphere (1013250 dyn/cm²); with the
		    // defaults, inlet is 2026500 and outlet is 1013250.
		    double inlet = (InletGaugePressure + Pressure.Atmosphere).DynesPerCm2;
            double outlet = OutletAbsolutePressure.DynesPerCm2;
            // The column temperature is divided by 25 °C in kelvin (298.15 K). Dividing the flow
            // by this ratio scales the gas volume to 25 °C; for 100 °C the ratio is about 1.2515.
            double tempratio = temperature / Temperature.CelsiusToKelvin(25);

            const double hydrogenViscosity = 1.87200E-06;

            double atm = Pressure.Atmosphere.DynesPerCm2;

            // Viscosity in poise follows a power law in kelvin for each gas; helium at 373.15 K
            // gives about 2.29e-4.
            double viscosity;
            switch(CarrierGas)
            {
            case GasType.Helium:
                viscosity = 4.1830E-06 * Math.Pow(temperature, 0.675600);
                break;
            case GasType.Hydrogen:
                viscosity = hydrogenViscosity * Math.Pow(temperature, 0.6770);
                break;
            case GasType.Nitrogen:
                viscosity = 3.3350E-06 * Math.Pow(temperature, 0.697100);
                break;
            default:
                // This is reached when the combo has no selection, as the cast in CarrierGas then
                // gives -1.
                throw new System.Exception("Unknown gas type.");

            }

            // If the pressures are within 500 dyn/cm² (0.05 kPa), results are zeroed and holdup
            // gets the sentinel -1, which avoids dividing by a zero velocity.
            const double epsilon = 500.0;

            double flow, velocity, holdup;

            if (Math.Abs(inlet - outlet) < epsilon)
            {
                flow = 0.0;
                velocity = 0.0;
                holdup = -1;
            }
            else
            {
                // For the defaults, the difference of squares is 3 × 1013250², about 3.080e12, and
                // the difference of cubes is 7 × 1013250³, about 7.282e18.
                double delta = inlet * inlet - outlet * outlet;
                double deltaPower3 = Math.Pow(inlet, 3.0) - Math.Pow(outlet, 3.0);

                // The flow formula divides by atmospheric pressure, not outlet pressure, giving a
                // volume at one atmosphere, and the factor 60 turns cm³ per second into cm³ per
                // minute. With the defaults this is about 0.0456 cm³/s, or about 2.74 per minute.
                flow = 60.0 * (Math.PI * Math.Pow(radius, 4.0) * delta) / (16.0 * viscosity * length * tempratio * atm);
                // With the defaults this gives about 45.6 cm/s; if the outlet exceeds the inlet,
                // the cube difference is negative, so velocity and flow come out negative.
                velocity = 3.0 * radius * radius * delta * delta / (32.0 * length * viscosity * deltaPower3);
                // Holdup is in seconds, since length is in cm and velocity in cm/s: 3000 / 45.6 is
                // about 65.8 s.
                holdup = length / velocity;
            }

            string flowFormat;
            // The decimal count shrinks as the flow grows: 0.05 shows four places, 2.74 shows
            // three, and 25 shows two.
            if (Math.Abs(flow) < .1)
            {
                flowFormat = "F4";
            }
            else if (Math.Abs(flow) < 10.0)
            {
                flowFormat = "F3";
            }
            else
            {
                flowFormat = "F2";
            }

		    lblFlow.Text = flow.ToString(flowFormat);
            lblVelocity.Text = velocity.ToString("F2");

		    // Both the -1 sentinel and the negative holdup from a reversed pressure difference
		    // display as n/a.
		    if ( holdup < 0)
		    {
			    lblHoldupTime.Text = "n/a";
		    }
		    else
		    {
			    lblHoldupTime.Text = holdup.ToString("F1");
		    }
	    }

        #endregion

        #region Private fields

        /// <summary>
        /// This is the backing field for PressureUnits; the rest of the class reads it only through
        /// that property.
        /// </summary>
        private PressureUnits m_pressureUnits;
        /// <summary>
        /// This flag is true only inside Reset.
        /// </summary>
        private bool m_initializing;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TrackBar trkColumnLength;
        private System.Windows.Forms.TrackBar trkInletPressure;
        private System.Windows.Forms.TrackBar trkColumnTemperature;
        private System.Windows.Forms.TrackBar trkColumnInsideDiameter;
        private System.Windows.Forms.TrackBar trkOutletPressure;
        private System.Windows.Forms.RadioButton rbOutPressureOther;
        private System.Windows.Forms.RadioButton rbOutPressureVacuum;
        private System.Windows.Forms.RadioButton rbOutPressureAtmospheric;
        private System.Windows.Forms.ComboBox cboGasType;
        private System.Windows.Forms.Label lblInletPressureUnits;
        private System.Windows.Forms.Label lblOutletPressureUnits;
        private System.Windows.Forms.Label lblHoldupTime;
        private System.Windows.Forms.Label lblVelocity;
        private System.Windows.Forms.Label lblFlow;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ToolTip toolTip;
        private Brimerel.GCMS.Controls.DoubleTextBox txtInletPressure;
        private Brimerel.GCMS.Controls.DoubleTextBox txtColumnTemperature;
        private Brimerel.GCMS.Controls.DoubleTextBox txtColumnInsideDiameter;
        private Brimerel.GCMS.Controls.DoubleTextBox txtColumnLength;
        private Brimerel.GCMS.Controls.DoubleTextBox txtOutletPressure;
        #endregion

	    /// <summary>
	    /// Clean up any resources being used.
	    /// </summary>
	    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	    protected override void Dispose(bool disposing)
	    {
		    // The components container owns the tooltip created in InitializeComponent, so
		    // disposing it releases the tooltip.
		    if( disposing && (components != null))
		    {
			    components.Dispose();
		    }
		    base.Dispose( disposing );
	    }

	    #region Windows Form Designer generated code
	    /// <summary>
	    /// Required method for Designer support - do not modify
	    /// the contents of this method with the code editor.
	    /// </summary>
	    private void InitializeComponent()
	    {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.GroupBox groupBox1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnFlowCalcDlg));
            this.txtInletPressure = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.txtColumnTemperature = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.txtColumnInsideDiameter = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.txtColumnLength = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.lblInletPressureUnits = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label19 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label18 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label17 = new System.Windows.Forms.Label();
            this.trkInletPressure = new System.Windows.Forms.TrackBar();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.trkColumnTemperature = new System.Windows.Forms.TrackBar();
            this.trkColumnInsideDiameter = new System.Windows.Forms.TrackBar();
            this.trkColumnLength = new System.Windows.Forms.TrackBar();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox2;
            this.txtOutletPressure = new Brimerel.GCMS.Controls.DoubleTextBox();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            this.lblOutletPressureUnits = new System.Windows.Forms.Label();
            this.trkOutletPressure = new System.Windows.Forms.TrackBar();
            System.Windows.Forms.Panel panel1;
            this.rbOutPressureOther = new System.Windows.Forms.RadioButton();
            this.rbOutPressureVacuum = new System.Windows.Forms.RadioButton();
            this.rbOutPressureAtmospheric = new System.Windows.Forms.RadioButton();
            System.Windows.Forms.GroupBox groupBox3;
            this.cboGasType = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.Label label16 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label13 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label10 = new System.Windows.Forms.Label();
            this.lblHoldupTime = new System.Windows.Forms.Label();
            this.lblVelocity = new System.Windows.Forms.Label();
            this.lblFlow = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label14 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label11 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.trkInletPressure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkColumnTemperature)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkColumnInsideDiameter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkColumnLength)).BeginInit();
            groupBox2 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.trkOutletPressure)).BeginInit();
            panel1 = new System.Windows.Forms.Panel();
            groupBox3 = new System.Windows.Forms.GroupBox();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            panel1.SuspendLayout();
            groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.txtInletPressure);
            groupBox1.Controls.Add(this.txtColumnTemperature);
            groupBox1.Controls.Add(this.txtColumnInsideDiameter);
            groupBox1.Controls.Add(this.txtColumnLength);
            groupBox1.Controls.Add(this.lblInletPressureUnits);
            groupBox1.Controls.Add(label19);
            groupBox1.Controls.Add(label18);
            groupBox1.Controls.Add(label17);
            groupBox1.Controls.Add(this.trkInletPressure);
            groupBox1.Controls.Add(this.trkColumnTemperature);
            groupBox1.Controls.Add(this.trkColumnInsideDiameter);
            groupBox1.Controls.Add(this.trkColumnLength);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label1);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // txtInletPressure
            // 
            resources.ApplyResources(this.txtInletPressure, "txtInletPressure");
            this.txtInletPressure.Format = "F1";
            this.txtInletPressure.Name = "txtInletPressure";
            this.txtInletPressure.ValueChanged += new System.EventHandler(this.txtInletPressure_ValueChanged);
            // 
            // txtColumnTemperature
            // 
            resources.ApplyResources(this.txtColumnTemperature, "txtColumnTemperature");
            this.txtColumnTemperature.Format = "F0";
            this.txtColumnTemperature.Name = "txtColumnTemperature";
            this.txtColumnTemperature.ValueChanged += new System.EventHandler(this.txtColumnTemperature_ValueChanged);
            // 
            // txtColumnInsideDiameter
            // 
            resources.ApplyResources(this.txtColumnInsideDiameter, "txtColumnInsideDiameter");
            this.txtColumnInsideDiameter.Format = "F3";
            this.txtColumnInsideDiameter.Name = "txtColumnInsideDiameter";
            this.txtColumnInsideDiameter.ValueChanged += new System.EventHandler(this.txtColumnInsideDiameter_ValueChanged);
            // 
            // txtColumnLength
            // 
            resources.ApplyResources(this.txtColumnLength, "txtColumnLength");
            this.txtColumnLength.Format = "F1";
            this.txtColumnLength.Name = "txtColumnLength";
            this.txtColumnLength.ValueChanged += new System.EventHandler(this.txtColumnLength_ValueChanged);
            // 
            // lblInletPressureUnits
            // 
            resources.ApplyResources(this.lblInletPressureUnits, "lblInletPressureUnits");
            this.lblInletPressureUnits.Name = "lblInletPressureUnits";
            // 
            // label19
            // 
            resources.ApplyResources(label19, "label19");
            label19.Name = "label19";
            // 
            // label18
            // 
            resources.ApplyResources(label18, "label18");
            label18.Name = "label18";
            // 
            // label17
            // 
            resources.ApplyResources(label17, "label17");
            label17.Name = "label17";
            // 
            // trkInletPressure
            // 
            resources.ApplyResources(this.trkInletPressure, "trkInletPressure");
            this.trkInletPressure.LargeChange = 100;
            this.trkInletPressure.Maximum = 10000;
            this.trkInletPressure.Name = "trkInletPressure";
            this.trkInletPressure.TickFrequency = 1000;
            this.trkInletPressure.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.toolTip.SetToolTip(this.trkInletPressure, resources.GetString("trkInletPressure.ToolTip"));
            this.trkInletPressure.Value = 1013;
            this.trkInletPressure.ValueChanged += new System.EventHandler(this.trkInletPressure_ValueChanged);
            // 
            // trkColumnTemperature
            // 
            resources.ApplyResources(this.trkColumnTemperature, "trkColumnTemperature");
            this.trkColumnTemperature.LargeChange = 10;
            this.trkColumnTemperature.Maximum = 450;
            this.trkColumnTemperature.Minimum = -100;
            this.trkColumnTemperature.Name = "trkColumnTemperature";
            this.trkColumnTemperature.TickFrequency = 50;
            this.trkColumnTemperature.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.toolTip.SetToolTip(this.trkColumnTemperature, resources.GetString("trkColumnTemperature.ToolTip"));
            this.trkColumnTemperature.Value = 100;
            this.trkColumnTemperature.ValueChanged += new System.EventHandler(this.trkColumnTemperature_ValueChanged);
            // 
            // trkColumnInsideDiameter
            // 
            resources.ApplyResources(this.trkColumnInsideDiameter, "trkColumnInsideDiameter");
            this.trkColumnInsideDiameter.LargeChange = 100;
            this.trkColumnInsideDiameter.Maximum = 1000;
            this.trkColumnInsideDiameter.Minimum = 50;
            this.trkColumnInsideDiameter.Name = "trkColumnInsideDiameter";
            this.trkColumnInsideDiameter.TickFrequency = 100;
            this.trkColumnInsideDiameter.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.toolTip.SetToolTip(this.trkColumnInsideDiameter, resources.GetString("trkColumnInsideDiameter.ToolTip"));
            this.trkColumnInsideDiameter.Value = 320;
            this.trkColumnInsideDiameter.ValueChanged += new System.EventHandler(this.trkColumnInsideDiameter_ValueChanged);
            // 
            // trkColumnLength
            // 
            resources.ApplyResources(this.trkColumnLength, "trkColumnLength");
            this.trkColumnLength.LargeChange = 100;
            this.trkColumnLength.Maximum = 1500;
            this.trkColumnLength.Minimum = 1;
            this.trkColumnLength.Name = "trkColumnLength";
            this.trkColumnLength.TickFrequency = 100;
            this.trkColumnLength.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.toolTip.SetToolTip(this.trkColumnLength, resources.GetString("trkColumnLength.ToolTip"));
            this.trkColumnLength.Value = 300;
            this.trkColumnLength.ValueChanged += new System.EventHandler(this.trkColumnLength_ValueChanged);
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(this.txtOutletPressure);
            groupBox2.Controls.Add(label2);
            groupBox2.Controls.Add(this.lblOutletPressureUnits);
            groupBox2.Controls.Add(this.trkOutletPressure);
            groupBox2.Controls.Add(panel1);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // txtOutletPressure
            // 
            resources.ApplyResources(this.txtOutletPressure, "txtOutletPressure");
            this.txtOutletPressure.Format = "F1";
            this.txtOutletPressure.Name = "txtOutletPressure";
            this.txtOutletPressure.ValueChanged += new System.EventHandler(this.txtOutletPressure_ValueChanged);
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // lblOutletPressureUnits
            // 
            resources.ApplyResources(this.lblOutletPressureUnits, "lblOutletPressureUnits");
            this.lblOutletPressureUnits.Name = "lblOutletPressureUnits";
            // 
            // trkOutletPressure
            // 
            resources.ApplyResources(this.trkOutletPressure, "trkOutletPressure");
            this.trkOutletPressure.LargeChange = 100;
            this.trkOutletPressure.Maximum = 3000;
            this.trkOutletPressure.Name = "trkOutletPressure";
            this.trkOutletPressure.TickFrequency = 200;
            this.trkOutletPressure.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.toolTip.SetToolTip(this.trkOutletPressure, resources.GetString("trkOutletPressure.ToolTip"));
            this.trkOutletPressure.Value = 1013;
            this.trkOutletPressure.ValueChanged += new System.EventHandler(this.trkOutletPressure_ValueChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Controls.Add(this.rbOutPressureOther);
            panel1.Controls.Add(this.rbOutPressureVacuum);
            panel1.Controls.Add(this.rbOutPressureAtmospheric);
            panel1.Name = "panel1";
            // 
            // rbOutPressureOther
            // 
            resources.ApplyResources(this.rbOutPressureOther, "rbOutPressureOther");
            this.rbOutPressureOther.Name = "rbOutPressureOther";
            this.rbOutPressureOther.TabStop = true;
            this.toolTip.SetToolTip(this.rbOutPressureOther, resources.GetString("rbOutPressureOther.ToolTip"));
            this.rbOutPressureOther.CheckedChanged += new System.EventHandler(this.rbOutPressure_CheckedChanged);
            // 
            // rbOutPressureVacuum
            // 
            resources.ApplyResources(this.rbOutPressureVacuum, "rbOutPressureVacuum");
            this.rbOutPressureVacuum.Name = "rbOutPressureVacuum";
            this.rbOutPressureVacuum.TabStop = true;
            this.toolTip.SetToolTip(this.rbOutPressureVacuum, resources.GetString("rbOutPressureVacuum.ToolTip"));
            this.rbOutPressureVacuum.CheckedChanged += new System.EventHandler(this.rbOutPressure_CheckedChanged);
            // 
            // rbOutPressureAtmospheric
            // 
            resources.ApplyResources(this.rbOutPressureAtmospheric, "rbOutPressureAtmospheric");
            this.rbOutPressureAtmospheric.Name = "rbOutPressureAtmospheric";
            this.rbOutPressureAtmospheric.TabStop = true;
            this.toolTip.SetToolTip(this.rbOutPressureAtmospheric, resources.GetString("rbOutPressureAtmospheric.ToolTip"));
            this.rbOutPressureAtmospheric.CheckedChanged += new System.EventHandler(this.rbOutPressure_CheckedChanged);
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(this.cboGasType);
            groupBox3.Controls.Add(label16);
            groupBox3.Controls.Add(label13);
            groupBox3.Controls.Add(label10);
            groupBox3.Controls.Add(this.lblHoldupTime);
            groupBox3.Controls.Add(this.lblVelocity);
            groupBox3.Controls.Add(this.lblFlow);
            groupBox3.Controls.Add(label14);
            groupBox3.Controls.Add(label11);
            groupBox3.Controls.Add(label8);
            groupBox3.Controls.Add(label6);
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // cboGasType
            // 
            resources.ApplyResources(this.cboGasType, "cboGasType");
            this.cboGasType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGasType.FormattingEnabled = true;
            this.cboGasType.Items.AddRange(new object[] {
            resources.GetString("cboGasType.Items"),
            resources.GetString("cboGasType.Items1"),
            resources.GetString("cboGasType.Items2")});
            this.cboGasType.Name = "cboGasType";
            this.toolTip.SetToolTip(this.cboGasType, resources.GetString("cboGasType.ToolTip"));
            this.cboGasType.SelectedIndexChanged += new System.EventHandler(this.cboGasType_SelectedIndexChanged);
            // 
            // label16
            // 
            label16.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(label16, "label16");
            label16.Name = "label16";
            // 
            // label13
            // 
            label13.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // label10
            // 
            label10.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // lblHoldupTime
            // 
            this.lblHoldupTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblHoldupTime, "lblHoldupTime");
            this.lblHoldupTime.Name = "lblHoldupTime";
            // 
            // lblVelocity
            // 
            this.lblVelocity.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblVelocity, "lblVelocity");
            this.lblVelocity.Name = "lblVelocity";
            // 
            // lblFlow
            // 
            this.lblFlow.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblFlow, "lblFlow");
            this.lblFlow.Name = "lblFlow";
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.toolTip.SetToolTip(this.btnReset, resources.GetString("btnReset.ToolTip"));
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.toolTip.SetToolTip(this.btnClose, resources.GetString("btnClose.ToolTip"));
            // 
            // ColumnFlowCalcDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(groupBox3);
            this.Controls.Add(groupBox2);
            this.Controls.Add(groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColumnFlowCalcDlg";
            this.ShowInTaskbar = false;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkInletPressure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkColumnTemperature)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkColumnInsideDiameter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkColumnLength)).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkOutletPressure)).EndInit();
            panel1.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            this.ResumeLayout(false);

	    }
		#endregion
	}
}
