/*
 * Estimates how much vapor a liquid solvent injection produces in a heated GC inlet and warns when
 * that vapor would overflow the selected inlet liner. Injection volume, inlet temperature and
 * gauge pressure each have a trackbar and a numeric text box. Every ValueChanged handler copies
 * the value across through a private property and then calls CalcVaporVolume. Solvent properties
 * come from a static table or, for the first "Other" entry, from three editable boxes, and OnLoad
 * fills the liner list from a static table filtered by inlet and GC flags. OnLoad then calls
 * Reset, which raises m_initializing so the events it triggers skip calculation until one final
 * CalcVaporVolume.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Controls;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls
{
	#region Class VaporVolumeCalcDlg

	/// <summary>
	///    Summary description for VaporVolumeCalcDlg.
	/// </summary>
	public partial class VaporVolumeCalcDlg : System.Windows.Forms.Form
	{
        #region Solvents Array

        /// <summary>
        /// Index 0 must stay "Other", because the Solvent property and the combo handlers treat
        /// index 0 as user-typed input, and OnLoad adds items in array order so combo indices equal
        /// array indices. Columns are boiling point in °C, density in g/ml, molecular weight,
        /// critical temperature in °C, critical pressure in bar and, when given, heat of
        /// vaporization in J/mol. Rows without the last column get the 88 × boiling-point-kelvin
        /// estimate.
        /// </summary>
        private static SolventInfo[] Solvents = new SolventInfo[] 
        {
            new SolventInfo("Other", 0, 0, 0),
            new SolventInfo("Acetone",              56.30, 0.7900, 58.08, 235.5, 48.0, 29100.0),
            new SolventInfo("Acetonitrile",         81.60, 0.7857, 41.05, 274.7, 47.7, 29750.0),
            new SolventInfo("CarbonDisulfide",      46.30, 1.2632, 76.14, 279.0, 79.0, 27650.0),
            new SolventInfo("Chloroform",           61.70, 1.4832, 119.38,263.0, 54.0, 29240.0),
            new SolventInfo("DiethylEther",         34.50, 0.7138, 74.12, 192.6, 35.6),
            new SolventInfo("Ethanol",              78.40, 0.7893, 46.07, 243.0, 63.0, 38560.0),
            new SolventInfo("EthylAcetate",         77.10, 0.9003, 88.12, 250.4, 37.8),
            new SolventInfo("nHeptane",             98.40, 0.6840, 100.21,267.1, 27.0),
            new SolventInfo("nHexane",              69.00, 0.6603, 86.18, 234.2, 29.9),
            new SolventInfo("Isooctane",            99.20, 0.6919, 114.23,270.8, 25.7),
            new SolventInfo("Isopropanol",          82.40, 0.7855, 60.11, 235.1, 47.6, 44000.0),
            new SolventInfo("Methanol",             65.00, 0.7914, 32.04, 240.0, 78.5, 35278.0),
            new SolventInfo("MTBE",                 55.20, 0.7405, 88.15, 223.3, 34.0),
            new SolventInfo("MethyleneChloride",    39.60, 1.3266, 84.93, 237.0, 61.0, 28600.0),
            new SolventInfo("Pentane",              36.10, 0.6262, 72.15, 196.7, 33.6, 25790.0),
            new SolventInfo("Toluene",             110.60, 0.8669, 92.14, 320.8, 41.6),
            new SolventInfo("Water",               100.00, 0.9982, 18.02, 374.1, 218.3, 40660.0)
        };

        #endregion

        #region Liners Array

        /// <summary>
        /// Each volume is compared directly with the computed vapor volume in ml, so it must be in
        /// the same unit. OnLoad tests each row's inlet and GC flags, and only IDs beginning with
        /// "453" are displayed as part numbers.
        /// </summary>
        private static LinerInfo[] Liners = new LinerInfo[]
        {
            //
            // Hermes liners.
            //
            new LinerInfo("Hermes_SSL_4_Split",    0.986, LinerInletType.SSL, GCType.Hermes),
            new LinerInfo("Hermes_SSL_4_Splitless", 0.860, LinerInletType.SSL, GCType.Hermes),
            new LinerInfo("Hermes_SSL_2_Split",    0.246, LinerInletType.SSL, GCType.Hermes),
            new LinerInfo("Hermes_SSL_2_Splitless", 0.215, LinerInletType.SSL, GCType.Hermes),

            //
            // SSL liners.
            //
            new LinerInfo("45350030", 2.06, LinerInletType.SSL, GCType.Trace | GCType.Focus),
            new LinerInfo("45350033", 1.60, LinerInletType.SSL, GCType.Trace | GCType.Focus),
            new LinerInfo("45300320", 1.30, LinerInletType.SSL, GCType.Trace | GCType.Focus),
            new LinerInfo("45350031", 0.74, LinerInletType.SSL, GCType.Trace | GCType.Focus),
            new LinerInfo("45350032", 0.60, LinerInletType.SSL, GCType.Trace | GCType.Focus),
            new LinerInfo("45300310", 0.72, LinerInletType.SSL, GCType.Trace | GCType.Focus),

            //
            // PTV liners.
            //
            new LinerInfo("45322044", 0.38,  LinerInletType.PTV, GCType.All),
            new LinerInfo("45322046", 0.094, LinerInletType.PTV, GCType.All)
        };

        #endregion

        #region Constructor, Destructor

        /// <summary>
        /// PressureUnits is assigned after InitializeComponent because its setter writes to the
        /// units label and to the pressure box format. ShowLiners and LinersGC are read only in
        /// OnLoad, so callers must set them before the dialog is shown to change which liners
        /// appear.
        /// </summary>
        public VaporVolumeCalcDlg()
		{
			InitializeComponent();
			errorProvider.SetIconAlignment(lblVaporVolume, ErrorIconAlignment.MiddleLeft);

            PressureUnits = PressureUnits.KPA;
            Mode = CalculationMode.IdealGas;
            ShowLiners = LinerInletType.All;
            LinersGC = GCType.Hermes;
		}

		#endregion

        #region Properties

        /// <summary>
        /// The stored pressure stays in kPa inside trkInletPressure. Changing units only relabels
        /// the box and switches its display format, and GetUserPressure converts values at the text
        /// box.
        /// </summary>
        public PressureUnits PressureUnits
        {
            get { return m_pressureUnits; }
            set
            {
                m_pressureUnits = value;
                lblInletPressureUnits.Text = value.ToStringMsg();
                txtInletPressure.Format = PressureFormat;
            }
        }
        private PressureUnits m_pressureUnits;

        /// <summary>
        /// Set by the checkbox handler, but CalcVaporVolume still falls back to IdealGas for any
        /// solvent without positive critical temperature and pressure.
        /// </summary>
        public CalculationMode Mode { get; set; }

        public LinerInletType ShowLiners { get; set; }

        public GCType LinersGC { get; set; }

        #endregion
	
		#region Private Properties

        #region InjectionVolume

        /// <summary>
        /// The trackbar stores tenths, so its range of 0 to 100 maps to 0.0 to 10.0. The setter
        /// rounds value × 10 with Convert.ToInt32, which sends ties to even: 1.25 becomes 12 and
        /// reads back as 1.2. It ignores out-of-range values and then always rewrites the text box
        /// from the trackbar, so typing 15 leaves the trackbar unchanged and snaps the box back to
        /// the previous value.
        /// </summary>
        private double InjectionVolume
        {
            get
            {
                return trkInjectionVolume.Value / 10.0;
            }
            set
            {
                int intValue = Convert.ToInt32(value * 10.0);
                if (intValue >= trkInjectionVolume.Minimum &&
                    intValue <= trkInjectionVolume.Maximum)
                {
                    trkInjectionVolume.Value = intValue;
                }
                txtInjectionVolume.Value = InjectionVolume;
            }
        }

        #endregion

        #region InletTemperature

        /// <summary>
        /// Same pattern as InjectionVolume but in whole degrees Celsius. The trackbar accepts 100
        /// to 450, so setting 500 °C keeps the old setting and restores it in the text box.
        /// </summary>
        private Temperature InletTemperature
        {
            get
            {
                return Temperature.FromCelsius(trkInletTemperature.Value);
            }
            set
            {
                int intValue = Convert.ToInt32(value.Celsius);
                if (intValue >= trkInletTemperature.Minimum &&
                    intValue <= trkInletTemperature.Maximum)
                {
                    trkInletTemperature.Value = intValue;
                }
                txtInletTemperature.Value = InletTemperature.Celsius;
            }
        }

        #endregion

        #region InletPressure

        /// <summary>
        /// Gauge pressure is held in the trackbar as tenths of a kPa, 0 to 10000, which is 0 to
        /// 1000 kPa, and the designer default of 1013 reads as 101.3 kPa. The setter works in kPa,
        /// while the text box receives the value converted to the current PressureUnits.
        /// </summary>
        private Pressure InletGaugePressure
        {
            get
            {
                return Pressure.FromKPA(trkInletPressure.Value / 10.0);
            }
            set
            {
                int intValue = Convert.ToInt32(value.KPA * 10.0);
                if (intValue >= trkInletPressure.Minimum &&
                    intValue <= trkInletPressure.Maximum)
                {
                    trkInletPressure.Value = intValue;
                }
                txtInletPressure.Value = GetUserPressure(InletGaugePressure);
            }
        }

        #endregion

        #region Solvent

        /// <summary>
        /// A listed solvent returns its table entry. Index 0, or no selection at all, builds a
        /// fresh entry from the three text boxes with the four-argument constructor, so that entry
        /// has zero critical data and the estimated heat of vaporization. The entry is rebuilt on
        /// every read and so always reflects the current box contents.
        /// </summary>
        private SolventInfo Solvent
        {
            get
            {
                if (cboSolventType.SelectedIndex > 0)
                {
                    return (SolventInfo)cboSolventType.SelectedItem;
                }
                else
                {
                    return new SolventInfo(Solvents[0].ID,
                        txtBoilingPoint.Value, txtDensity.Value, txtMolecularWeight.Value);
                }
            }
        }

        #endregion

        #region LinerVolume

        /// <summary>
        /// Reads the selected liner, so this assumes OnLoad found and selected at least one liner.
        /// </summary>
        private double LinerVolume
        {
            get
            {
                return ((LinerInfo)cboLinerType.SelectedItem).Volume;
            }
        }

        #endregion

        #region PressureFormat

        /// <summary>
        /// Decimal places for each unit: F1 for kPa (101.3), F3 for bar (1.013) and F2 for psi. Any
        /// other unit throws, as GetUserPressure does.
        /// </summary>
        private string PressureFormat
        {
            get
            {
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

        #endregion

        #region Event Handlers

        #region trkInjectionVolume_ValueChanged

        /// <summary>
        /// Handles the ValueChanged event of the trkInjectionVolume control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void trkInjectionVolume_ValueChanged(object sender, EventArgs e)
        {
            // Writing the property back to itself pushes the trackbar value into the text box. A
            // trackbar raises no ValueChanged when it is assigned its current value, which stops
            // the echo coming back from the text box handler.
            InjectionVolume = InjectionVolume;
            CalcVaporVolume();
        }

        #endregion

        #region txtInjectionVolume_ValueChanged

        /// <summary>
        /// Handles the ValueChanged event of the txtInjectionVolume control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void txtInjectionVolume_ValueChanged(object sender, EventArgs e)
        {
            DoubleTextBox txtBox = sender as DoubleTextBox;
            if (txtBox != null)
            {
                // Going through the property rounds the input to the trackbar step and ignores
                // out-of-range input before the calculation runs.
                InjectionVolume = txtBox.Value;
                CalcVaporVolume();
            }
        }

        #endregion

        #region trkInletTemperature_ValueChanged

        private void trkInletTemperature_ValueChanged(object sender, EventArgs e)
        {
            InletTemperature = InletTemperature;
            CalcVaporVolume();
        }

        #endregion

        #region txtInletTemperature_ValueChanged

        private void txtInletTemperature_ValueChanged(object sender, EventArgs e)
        {
            DoubleTextBox txtBox = sender as DoubleTextBox;
            if (txtBox != null)
            {
                InletTemperature = Temperature.FromCelsius(txtBox.Value);
                CalcVaporVolume();
            }
        }

        #endregion

        #region trkInletPressure_ValueChanged

        private void trkInletPressure_ValueChanged(object sender, EventArgs e)
        {
            InletGaugePressure = InletGaugePressure;
            CalcVaporVolume();
        }

        #endregion

        #region txtInletPressure_ValueChanged

        private void txtInletPressure_ValueChanged(object sender, EventArgs e)
        {
            DoubleTextBox txtBox = sender as DoubleTextBox;
            if (txtBox != null)
            {
                // The typed number is in the user's units and is converted to a kPa-based Pressure
                // before it is stored in the trackbar.
                InletGaugePressure = GetUserPressure(txtBox.Value);
                CalcVaporVolume();
            }
        }
		#endregion

        #region cboSolventType_SelectedIndexChanged

        /// <summary>
        /// Choosing "Other" unlocks the three property boxes for typing. Choosing a listed solvent
        /// copies its values into them and locks them. Those copies raise
        /// txtSolventParam_ValueChanged, but it only recalculates for index 0, so the single
        /// CalcVaporVolume at the end covers this path.
        /// </summary>
        private void cboSolventType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboSolventType.SelectedIndex == 0)
            {
                txtBoilingPoint.Enabled = true;
                txtDensity.Enabled = true;
                txtMolecularWeight.Enabled = true;
            }
            else
            {
                SolventInfo si = Solvent;

                txtBoilingPoint.Value = si.BoilingPoint.Celsius;
                txtDensity.Value = si.Density;
                txtMolecularWeight.Value = si.MolecularWeight;

                txtBoilingPoint.Enabled = false;
                txtDensity.Enabled = false;
                txtMolecularWeight.Enabled = false;
            }
            CalcVaporVolume();
        }

        #endregion

        #region txtDensity_Validating

        /// <summary>
        /// A density at or below 0.1 g/ml shows an error icon and cancels validation, which keeps
        /// focus in the box. Close and Reset have CausesValidation turned off, so they still work.
        /// CalcVaporVolume blanks the result at the same threshold.
        /// </summary>
        private void txtDensity_Validating(object sender, CancelEventArgs e)
        {
            if (txtDensity.Value <= SolventDensity_Minimum)
            {
                errorProvider.SetIconAlignment(txtDensity, ErrorIconAlignment.MiddleLeft);
                errorProvider.SetError(txtDensity, String.Format(Resources.VaporCalc_SolventDensity, SolventDensity_Minimum));
                e.Cancel = true;
            }
            else
            {
                errorProvider.SetError(txtDensity, String.Empty);
            }
        }

        private const double SolventDensity_Minimum = 0.1;        // Density of liquid in g/ml.

        #endregion

        #region txtMolecularWeight_Validating

        /// <summary>
        /// Shows an error icon for a molecular weight below 1.0 and clears it otherwise.
        /// CalcVaporVolume blanks the result under the same condition.
        /// </summary>
        private void txtMolecularWeight_Validating(object sender, CancelEventArgs e)
        {
            if (txtMolecularWeight.Value < SolventMolecularWeight_Minimum)
            {
                errorProvider.SetIconAlignment(txtMolecularWeight, ErrorIconAlignment.MiddleLeft);
                errorProvider.SetError(txtMolecularWeight, String.Format(Resources.VaporCalc_SolventMolecularWeight, SolventMolecularWeight_Minimum));
            }
            else
            {
                errorProvider.SetError(txtMolecularWeight, String.Empty);
            }
        }

        private const double SolventMolecularWeight_Minimum = 1.0;        // Miniumum molecular weight.

        #endregion

        #region txtSolventParam_ValueChanged

        /// <summary>
        /// All three solvent boxes share this handler. Their edits only matter while "Other" is
        /// selected, because listed solvents ignore the boxes.
        /// </summary>
        private void txtSolventParam_ValueChanged(object sender, EventArgs e)
        {
            if (cboSolventType.SelectedIndex == 0)
            {
                CalcVaporVolume();
            }
        }
        #endregion

        #region cboLinerType_SelectedIndexChanged

        /// <summary>
        /// Volumes above 1 get two decimals and smaller ones three, so 2.06 and 0.986 display as
        /// written. Hermes liner IDs show the unknown-part-number text through PartNumber.
        /// </summary>
        private void cboLinerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            LinerInfo li = (LinerInfo)cboLinerType.SelectedItem;

            lblLinerPartNumber.Text = li.PartNumber;
            double lv = LinerVolume;
            lblLinerVolume.Text = lv.ToString(lv > 1.0 ? "F2" : "F3");
            CalcVaporVolume();
        }
        #endregion

        #region chkVanDerWaals_CheckedChanged

        private void chkVanDerWaals_CheckedChanged(object sender, EventArgs e)
        {
            Mode = (chkVanDerWaals.Checked ? CalculationMode.VanDerWaals : CalculationMode.IdealGas);
            CalcVaporVolume();
        }

        #endregion

		#region btnReset_Click
		private void btnReset_Click(object sender, EventArgs e)
		{
            Reset();
		}
		#endregion

		#region OnLoad
		/// <summary>
		/// Every solvent is added, but a liner is kept only when both of its flag masks overlap the
		/// dialog's settings. With the constructor defaults (ShowLiners = All, LinersGC = Hermes),
		/// the four Hermes rows and the two PTV rows marked All pass, six in total, and the
		/// Trace|Focus SSL rows are dropped. Reset needs both lists filled, and base.OnLoad runs
		/// last so Load subscribers see a populated dialog.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			cboSolventType.Items.Clear();
			foreach (SolventInfo solvent in Solvents)
			{
				cboSolventType.Items.Add(solvent);
			}

            cboLinerType.Items.Clear();
            foreach (LinerInfo liner in Liners)
            {
                if (((liner.InletType & ShowLiners) != 0) &&
                    ((liner.GCType & LinersGC) != 0))
                {
                    cboLinerType.Items.Add(liner);
                }
            }
            if (cboLinerType.Items.Count > 0)
            {
                cboLinerType.SelectedIndex = 0;
            }

            Reset();
			base.OnLoad(e);
		}
		#endregion

        #endregion
        #region Methods

        #region Reset
        /// <summary>
        /// m_initializing is raised first because each assignment below fires ValueChanged or
        /// SelectedIndexChanged handlers that would otherwise compute with half-reset inputs.
        /// Defaults are methylene chloride, an injection volume of 1.0, 200 °C and atmospheric
        /// gauge pressure. Stale validation errors are then cleared and one calculation runs.
        /// </summary>
        private void Reset()
        {
            m_initializing = true;

            //
            // cboSolventType.
            //
            for (int i = 0; i < Solvents.Length; i++)
            {
                // If no row matches the default ID, the solvent selection stays as it was.
                if (Solvents[i].ID == VaporVolumeCalcDlg.SolventID_Default)
                {
                    cboSolventType.SelectedIndex = i;
                    break;
                }
            }

            //
            // InjectionVolume.
            //
            InjectionVolume = 1.0;

            //
            // InletTemperature.
            //
            InletTemperature = Temperature.FromCelsius(200);

            //
            // InletPressure.
            //
            InletGaugePressure = Pressure.Atmosphere;

            m_initializing = false;

            errorProvider.SetError(txtDensity, string.Empty);
            errorProvider.SetError(txtMolecularWeight, string.Empty);
            CalcVaporVolume();
        }

        #endregion

        #region GetUserPressure

        /// <summary>
        /// Turns a kPa-based Pressure into a number in the chosen units for display. The overload
        /// below does the reverse for typed input.
        /// </summary>
        private double GetUserPressure(Pressure pressure)
        {
            switch (PressureUnits)
            {
                case PressureUnits.KPA:
                    return pressure.KPA;
                case PressureUnits.BAR:
                    return pressure.Bar;
                case PressureUnits.PSI:
                    return pressure.PSI;
                default:
                	throw new Exception("Unknown pressure units.");
            }
        }

        private Pressure GetUserPressure(double pressure)
        {
            switch (PressureUnits)
            {
                case PressureUnits.KPA:
                    return Pressure.FromKPA(pressure);
                case PressureUnits.BAR:
                    return Pressure.FromBar(pressure);
                case PressureUnits.PSI:
                    return Pressure.FromPSI(pressure);
                default:
                    throw new Exception("Unknown pressure units.");
            }
        }
        #endregion

        #region CalcVaporVolume

        /// <summary>
        /// Works in kelvin, absolute kPa and moles, where moles = density × (injection volume ×
        /// 0.001) / molecular weight. The result goes to lblVaporVolume. An error is set on that
        /// label when the inlet is too close to the solvent's boiling point or when the vapor
        /// exceeds the liner volume.
        /// </summary>
        private void CalcVaporVolume()
        {
            // Skipped while Reset is assigning defaults.
            if (m_initializing)
            {
                return;
            }

            // Blanks the result for values the validators reject, which also keeps an empty
            // "Other" entry with a molecular weight of 0 away from the division below.
            if (Solvent.Density <= SolventDensity_Minimum)
            {
                lblVaporVolume.Text = string.Empty;
                return;
            }
            if (Solvent.MolecularWeight < SolventMolecularWeight_Minimum)
            {
                lblVaporVolume.Text = string.Empty;
                return;
            }

            //
            // Get parameters.
            //
            double T = InletTemperature.Kelvin;
            double V = InjectionVolume * 0.001;
            double Pa = InletGaugePressure.KPA;

            Pressure atmosphere = Pressure.Atmosphere;
            // Taking atmosphere as 101.3 kPa, the default gauge of 101.3 gives P ≈ 202.6 kPa.
            double P = Pa + atmosphere.KPA;    // Inlet pressure = gauge pressure + atmosphere pressure.
            //
            // Boiling point of the solvent at inlet pressure (Clausius-Clapeyron).
            // The inlet must be well above it.
            // Finally, calculate Vf, the vapor volume, in ml.
            //
            double Pa2 = 1.0;
            double n = 1.0 / Solvent.BoilingPoint.Kelvin;
            const double R = 8.31446;            // ideal gas constant in J/(mole * K)
            double Hv = Solvent.HeatOfVaporization;
            double P2 = P;

            double Pb = atmosphere.KPA;
            // T2 = 1 / (1/Tb − R·ln(P/Pb)/Hv). Methylene chloride has Tb = 312.75 K and Hv =
            // 28600, and P/Pb = 2 gives R·ln2/Hv ≈ 0.000202 against 1/Tb ≈ 0.003197, so T2 ≈ 333.8
            // K (about 60.6 °C).
            double T2 = Pa2 / (n - R * Math.Log(P2 / Pb) / Hv);
            // The inlet must be more than 20 K above T2. At 200 °C (473.15 K) the example above
            // has a margin of about 139 K. Otherwise the result is blanked and the error shows T2
            // in °C.
            if ((T - T2) <= 20)
            {
                lblVaporVolume.Text = string.Empty;
                errorProvider.SetError(lblVaporVolume, 
                    string.Format(Resources.VaporCalc_HighTemperature,
                        Temperature.KelvinToCelsius(T2)));
                return;
            }
            CalculationMode mode = Mode;
            SolventInfo si = Solvent;
            // A critical pressure of zero bar becomes 0 kPa, so entries built by the four-argument
            // constructor, such as "Other", drop to IdealGas even when Van der Waals is chosen.
            if ((si.CriticalTemperature.Kelvin <= 0) ||
                (si.CriticalPressure.KPA <= 0))
            {
                mode = CalculationMode.IdealGas;
            }

            // For methylene chloride at an injection volume of 1.0: 1.3266 × 0.001 / 84.93 ≈
            // 1.562e-5 mol.
            double nMole = Solvent.Density * V / Solvent.MolecularWeight;

            double Vf;
            switch (mode)
            {
                case CalculationMode.IdealGas:
                    // Multiplying by R × 1000 turns R·T/P (J/kPa, i.e. litres) into ml. Example:
                    // 8314.46 × 1.562e-5 × 473.15 / 202.6 ≈ 0.303 ml.
                    Vf = (8.31446 * 1000) * nMole * (T / P);
                    break;

                case CalculationMode.VanDerWaals:
                    double Tc = si.CriticalTemperature.Kelvin;
                    double Pc = si.CriticalPressure.KPA;
                    double Tr = T / Tc;
                    double Pr = P / Pc;
                    // Subtracts a correction from T/P, built from Tc/(8·Pc) and the reduced
                    // temperature and pressure, then scales by R × 1000 and the moles as the
                    // ideal-gas branch does.
                    Vf = (8.31446 * 1000) * nMole * (T / P - (Tc / (8 * Pc)) * ((27.0 / (8 * Tr + 1 * Pr)) - 1));
                    break;
                default:
                    throw new Exception("Unknown vapor volume calculation mode.");
            }
            // Values of 0.1 or more get three decimals (0.303), smaller ones four.
            lblVaporVolume.Text = Vf.ToString(Vf >= 0.1 ? "F3" : "F4");

            // The 0.303 ml example fits the 0.986 Hermes_SSL_4_Split liner but exceeds the 0.246
            // Hermes_SSL_2_Split one, which sets the overflow error. Otherwise the error is
            // cleared.
            string msg = (Vf > LinerVolume) ?
                Resources.VaporCalc_ExceedLinerVolume : string.Empty;
            errorProvider.SetError(lblVaporVolume, msg);
        }

	    #endregion

        #endregion

        #region InnerClass SolventInfo

        /// <summary>
        /// SolventInfo structure.
        /// </summary>
        private struct SolventInfo
        {
            public readonly string ID;      // Solvent ID.
            
            public readonly Temperature BoilingPoint;

            public readonly double Density;           // g/ml.
            public readonly double MolecularWeight;

            public readonly Temperature CriticalTemperature;    // Critical temperature.
            public readonly Pressure CriticalPressure;          // Critical pressure.

            /// <summary>
            /// In J/mol, divided into R in the boiling-point shift. The seven-argument constructor
            /// takes it directly, and the other constructors estimate it.
            /// </summary>
            public readonly double HeatOfVaporization;

            /// <summary>
            /// Initializes a new instance of the SolventInfo structure.
            /// </summary>
            /// <param name="id">The id.</param>
            /// <param name="boilingPoint">The boiling point.</param>
            /// <param name="density">The density.</param>
            /// <param name="molecularWeight">The molecular weight.</param>
            public SolventInfo(string id, double boilingPoint,
                double density, double molecularWeight)
                :
                this(id, boilingPoint, density, molecularWeight, 0, 0)
            {
            }

            /// <summary>
            /// Initializes a new instance of the SolventInfo structure.
            /// </summary>
            /// <param name="id">The id.</param>
            /// <param name="boilingPoint">The boiling point.</param>
            /// <param name="density">The density.</param>
            /// <param name="molecularWeight">The molecular weight.</param>
            /// <param name="critTemperature">The crit temperature.</param>
            /// <param name="critPressure">The crit pressure.</param>
            public SolventInfo(string id, double boilingPoint,
                double density, double molecularWeight,
                double critTemperature, double critPressure)
            {
                ID = id;
                
                //
                // Units.
                //
                BoilingPoint = Temperature.FromCelsius(boilingPoint);
                Density = density;
                MolecularWeight = molecularWeight;
                CriticalTemperature = Temperature.FromCelsius(critTemperature);
                CriticalPressure = Pressure.FromBar(critPressure);

                // Estimates 88 J/(mol·K) times the normal boiling point. Diethyl ether at 34.5 °C
                // gives 88 × 307.65 ≈ 27073 J/mol.
                HeatOfVaporization = 88.0 *
                    BoilingPoint.Kelvin;   // Default computation.
            }

            /// <summary>
            /// Initializes a new instance of the SolventInfo structure.
            /// </summary>
            /// <param name="id">The id.</param>
            /// <param name="boilingPoint">The boiling point.</param>
            /// <param name="density">The density.</param>
            /// <param name="molecularWeight">The molecular weight.</param>
            /// <param name="critTemperature">The crit temperature.</param>
            /// <param name="critPressure">The crit pressure.</param>
            /// <param name="heatOfVaporization">The heat of vaporization.</param>
            public SolventInfo(string id, double boilingPoint,
                double density, double molecularWeight,
                double critTemperature, double critPressure,
                double heatOfVaporization)
            {
                ID = id;

                //
                // Units.
                //
                BoilingPoint = Temperature.FromCelsius(boilingPoint);
                Density = density;
                MolecularWeight = molecularWeight;
                CriticalTemperature = Temperature.FromCelsius(critTemperature);
                CriticalPressure = Pressure.FromBar(critPressure);

                HeatOfVaporization = heatOfVaporization;
            }

            /// <summary>
            /// Returns a string that represents the current object.
            /// </summary>
            /// <returns>
            /// A string that represents the current object.
            /// </returns>
            public override string ToString()
            {
                // The combo box shows this localized name. The resource key is "SolventID_" plus
                // the ID, so a new row needs a matching resource string.
                string rm = "SolventID_" + ID;
                return Resources.ResourceManager.GetString(rm);
            }
        }

        #endregion

        #region InnerClass LinerInfo

        /// <summary>
        /// LinerInfo structure.
        /// </summary>
        private struct LinerInfo
        {
            public readonly string ID;          // Liner ID.
            public readonly double Volume;

            public readonly LinerInletType InletType; // Inlet Type.
            public readonly GCType GCType; // GC used.

            /// <summary>
            /// Initializes a new instance of the LinerInfo structure.
            /// </summary>
            /// <param name="id">The id.</param>
            /// <param name="volume">The volume.</param>
            /// <param name="inletType">Type of the inlet.</param>
            /// <param name="gcType">Type of gc.</param>
            public LinerInfo(string id, double volume, 
                LinerInletType inletType, GCType gcType)
            {
                ID = id;
                Volume = volume;
                InletType = inletType;
                GCType = gcType;
            }

            /// <summary>
            /// Gets the part number.
            /// </summary>
            /// <value>The part number.</value>
            public string PartNumber
            {
                get
                {
                    // Only IDs starting with "453" are displayed as part numbers. Other IDs show
                    // the unknown-part-number resource.
                    return ID.StartsWith("453") ? 
                        ID : Resources.LinerPartNumber_Unknown;
                }
            }

            /// <summary>
            /// Returns a string that represents the current object.
            /// </summary>
            /// <returns>
            /// A string that represents the current object.
            /// </returns>
            public override string ToString()
            {
                // Uses the same resource-key scheme as SolventInfo, with the "LinerID_" prefix.
                string rm = "LinerID_" + ID;
                return Resources.ResourceManager.GetString(rm);
            }
        }

        #endregion

        #region InnerEnum LinerInletType

        /// <summary>
        /// Flags let one liner belong to several inlets. OnLoad keeps a liner when a bitwise AND
        /// with ShowLiners is nonzero.
        /// </summary>
        [Flags]
        public enum LinerInletType
        {
            SSL = 0x01,
            PTV = 0x02,
            All = SSL | PTV
        }

        #endregion

        #region InnerEnum GCType

        /// <summary>
        /// Uses the same overlap test against LinersGC, so a liner marked All matches any single GC
        /// value.
        /// </summary>
        [Flags]
        public enum GCType
        {
            Trace = 0x01,
            Focus = 0x02,
            Hermes = 0x04,
            All = Trace | Focus | Hermes
        }

        #endregion

        #region CalculationMode Enum

        /// <summary>
        /// CalculationMode Enum.
        /// </summary>
        public enum CalculationMode
        {
            IdealGas = 0,
            VanDerWaals = 1
        }

        #endregion

        #region Private Data Members

        /// <summary>
        /// SolventID_Default.
        /// </summary>
        private const string SolventID_Default = "MethyleneChloride";
        
        /// <summary>
        /// R.
        /// </summary>
        private const double R = 8.31446;                    // Universal gas constant = R (m^3*Pa)/(K*mol)

        /// <summary>
        /// m_initializing.
        /// </summary>
        private bool m_initializing;

        #endregion
    }

	#endregion
}
