/*
 * Edits the split/splitless inlet section of a method for one inlet location, linking the
 * designer's fields to the typed method values. SetConfig must run first: it reads the inlet
 * subtype, decides which groups are shown, and sets the flags that ShowMethod and CommitMethod use
 * to skip fields the hardware lacks. ShowMethod loads values inside BeginInit/EndInit, then
 * CommitMethod writes them back only if Commit succeeds. The handlers enable fields by inlet mode,
 * keep split flow and split ratio in step through the carrier's initial flow, reject out-of-range
 * entries, and set IsModified.
 */
using System;
using System.Windows.Forms;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Forms;
using Brimerel.GCMS.Hermes.Controls.Properties;
using Brimerel.GCMS.ExtensionMethods;

namespace Brimerel.GCMS.Hermes.Controls.Method.Inlet
{
    public partial class SSLControl : MethodEditorControl
    {
        /// <summary>
        /// The order of this array matches the three entries in cboInletMode, so a combo index is
        /// also an index into this array.
        /// </summary>
        private static readonly SSLMode[] InletModeList = new SSLMode[] {
            SSLMode.Split,
            SSLMode.Splitless,
            SSLMode.Surge
        };

        /// <summary>
        /// Set in SetConfig; it is never true for a helium-conserving inlet, so the backflush
        /// control and the helium group are never shown together.
        /// </summary>
        private bool HasBackflush { get; set; }
        private bool IsHeliumConserving { get; set; }
        private bool IsGasSamplingValve {get; set;}

        /// <summary>
        /// Chains to the parameterless constructor first, so the child controls exist before the
        /// location setter forwards the value to them.
        /// </summary>
        public SSLControl(GC.Location location) : this()
        {
            InletDetectorLocation = location;
        }

        public SSLControl()
        {
            InitializeComponent();
            // Each optional group is moved onto the spot of the group it replaces; SetConfig makes
            // the members of each pair mutually exclusive, so they never overlap on screen.
            grpGasSamplingValve.Location = grpSeptumPurge.Location;
            grpHeliumConservation.Location = ctrlBackflush.Location;
            // Selecting index 0 raises SelectedIndexChanged, which sets the initial enabled state
            // of every field for Split mode.
            InletMode = InletModeList[0];
        }

        #region Method Controls

        /// <summary>
        /// A gas-sampling-valve inlet has its own upper temperature bound, so this depends on
        /// SetConfig having set IsGasSamplingValve; it is read both when loading the temperature
        /// and when validating it.
        /// </summary>
        private Temperature MaxTemperature
        {
            get
            {
                if (IsGasSamplingValve)
                {
                    return Hermes.DeviceInfo.SSL.GSVTemperature_Max;
                }
                else
                {
                    return Hermes.DeviceInfo.SSL.Temperature_Max;
                }
            }
        }

        private SSLMode InletMode
        {
            get
            {
                int index = cboInletMode.SelectedIndex;
                // Nothing selected (index -1) or an out-of-range index reads as Split rather than
                // throwing.
                return (index < 0 || index >= InletModeList.Length) ? InletModeList[0] : InletModeList[index];
            }
            set
            {
                int index = -1;
                for (int i = 0; i < InletModeList.Length; i++)
                {
                    if (InletModeList[i] == value)
                    {
                        index = i;
                        break;
                    }
                }
                // A mode that is not in the list leaves the current selection as it was.
                if (index >= 0)
                {
                    cboInletMode.SelectedIndex = index;
                }
            }
        }

        private bool IsSplitMode
        {
            get { return InletMode == SSLMode.Split; }
        }

        private bool TemperatureEnable
        {
            get { return chkTemperatureEnable.Checked; }
            set { chkTemperatureEnable.Checked = value; }
        }

        private Temperature Temperature
        {
            get { return Temperature.FromCelsius(txtTemperature.Value); }
            // The loaded value is passed through MinMaxValue with the device minimum and the
            // subtype-dependent maximum before it is shown, in degrees Celsius.
            set { txtTemperature.Value = MinMaxValue(value, Hermes.DeviceInfo.SSL.Temperature_Min, MaxTemperature).Celsius; }
        }

        private bool SplitFlowEnable
        {
            get { return chkSplitFlowEnable.Checked; }
            set { chkSplitFlowEnable.Checked = value; }
        }

        private VolumeFlow SplitFlow
        {
            get { return VolumeFlow.FromMilPerMinute(txtSplitFlow.Value); }
            set { txtSplitFlow.Value = MinMaxValue(value, Hermes.DeviceInfo.SSL.SplitFlow_Min, Hermes.DeviceInfo.SSL.SplitFlow_Max).MilPerMinute; }
        }

        /// <summary>
        /// Unlike the other setters this is not passed through MinMaxValue, because the valid range
        /// depends on the carrier's current initial flow.
        /// </summary>
        private double SplitRatio
        {
            get { return txtSplitRatio.Value; }
            set { txtSplitRatio.Value = value; }
        }

        private double MinSplitRatio
        {
            // Ratio bounds follow from the flow bounds divided by the carrier's initial flow; for
            // example, a 10 mL/min minimum with a 2 mL/min initial flow gives a minimum ratio of
            // 5.
            get { return Hermes.DeviceInfo.SSL.SplitFlow_Min / ctrlCarrier.InitialFlow; }
        }

        private double MaxSplitRatio
        {
            get { return Hermes.DeviceInfo.SSL.SplitFlow_Max / ctrlCarrier.InitialFlow; }
        }

        private TimeSpan SplitlessTime
        {
            get { return TimeSpan.FromMinutes(txtSplitlessTime.Value); }
            set { txtSplitlessTime.Value = MinMaxValue(value, Hermes.DeviceInfo.SSL.SplitlessTime_Min, Hermes.DeviceInfo.SSL.SplitlessTime_Max).TotalMinutes; }
        }

        private Pressure SurgePressure
        {
            get { return FromUserPressure(txtSurgePressure.Value); }
            // Pressure is shown in the user's selected units, so the user-pressure helpers convert
            // in both directions instead of using a fixed unit.
            set { txtSurgePressure.Value = MinMaxUserPressure(value, Hermes.DeviceInfo.SSL.SurgePressure_Min, Hermes.DeviceInfo.SSL.SurgePressure_Max); }
        }

        private TimeSpan SurgeDuration
        {
            get { return TimeSpan.FromMinutes(txtSurgeDuration.Value); }
            set { txtSurgeDuration.Value = MinMaxValue(value, Hermes.DeviceInfo.SSL.SurgeDuration_Min, Hermes.DeviceInfo.SSL.SurgeDuration_Max).TotalMinutes; }
        }

        private VolumeFlow PurgeFlow
        {
            get { return VolumeFlow.FromMilPerMinute(txtPurgeFlow.Value); }
            set { txtPurgeFlow.Value = MinMaxValue(value, Hermes.DeviceInfo.SSL.PurgeFlow_Min, Hermes.DeviceInfo.SSL.PurgeFlow_Max).MilPerMinute; }
        }

        private bool ConstantSeptumPurge
        {
            get { return chkConstantSeptumPurge.Checked; }
            set { chkConstantSeptumPurge.Checked = value; }
        }

        private TimeSpan StopPurgeTime
        {
            get { return TimeSpan.FromMinutes(txtStopPurgeTime.Value); }
            set { txtStopPurgeTime.Value = MinMaxValue(value, Hermes.DeviceInfo.SSL.StopPurgeTime_Min, Hermes.DeviceInfo.SSL.StopPurgeTime_Max).TotalMinutes; }
        }

        private TimeSpan GSVStartTime
        {
            get { return TimeSpan.FromMinutes(txtGSVStartTime.Value); }
            set { txtGSVStartTime.Value = MinMaxValue(value, Hermes.DeviceInfo.SSL.GSVStartTime_Min, Hermes.DeviceInfo.SSL.GSVStartTime_Max).TotalMinutes; }
        }

        private TimeSpan GSVDuration
        {
            get { return TimeSpan.FromMinutes(txtGSVDuration.Value); }
            set { txtGSVDuration.Value = MinMaxValue(value, Hermes.DeviceInfo.SSL.GSVDuration_Min, Hermes.DeviceInfo.SSL.GSVDuration_Max).TotalMinutes; }
        }

        private bool HeliumConservationEnable
        {
            get { return chkHeliumConservationEnable.Checked; }
            set { chkHeliumConservationEnable.Checked = value; }
        }

        private TimeSpan HeliumConservationDelay
        {
            get 
            { 
                return TimeSpan.FromMinutes(txtHeliumConservationDelay.Value); 
            }
            set 
            { 
                // These limits come from the generic inlet device info, not the split/splitless
                // ones.
                txtHeliumConservationDelay.Value = 
                    MinMaxValue(value, Hermes.DeviceInfo.Inlet.HeliumConservationDelay_Min, Hermes.DeviceInfo.Inlet.HeliumConservationDelay_Max).TotalMinutes; 
            }
        }
        #endregion

        public override bool IsModified 
        {
            get { return base.IsModified;  }
            // Only clearing is passed down: child controls are reset to unmodified, while setting
            // true leaves them as they are.
            set
            {
                base.IsModified = value;
                if (!IsModified)
                {
                    // The child IsModifiedChanged handlers react only when a child becomes
                    // modified, so clearing them here does not set this control back to modified.
                    ctrlCarrier.IsModified = ctrlBackflush.IsModified = false;
                }
            }
        }

        public override GC.Location InletDetectorLocation
        {
            get { return base.InletDetectorLocation; }
            set
            {
                // Both child controls get the same location, so all three read and write the same
                // inlet slot of the method.
                base.InletDetectorLocation = value;
                ctrlCarrier.InletDetectorLocation = value;
                ctrlBackflush.InletDetectorLocation = value;
            }
        }

        #region Events

        private void ctrl_IsModified(object sender, EventArgs e)
        {
            IsModified = true;
        }

        private void ctrlCarrier_IsModifiedChanged(object sender, EventArgs e)
        {
            if (ctrlCarrier.IsModified)
            {
                IsModified = true;
            }
        }

        private void ctrlBackflush_IsModifiedChanged(object sender, EventArgs e)
        {
            if (ctrlBackflush.IsModified)
            {
                IsModified = true;
            }
        }

        private void cboInletMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With Split, splitless time, septum purge and stop purge are disabled while the GSV
            // times are enabled; with Splitless, the reverse, with surge still off; Surge is like
            // Splitless but also enables surge pressure and duration.
            bool splitMode = IsSplitMode;
            bool surgeMode = (InletMode == SSLMode.Surge);

            txtSplitlessTime.Enabled = !splitMode;  

            txtSurgePressure.Enabled = surgeMode;
            txtSurgeDuration.Enabled = surgeMode;

            chkConstantSeptumPurge.Enabled = !splitMode;
            // Stop purge time is editable only outside Split mode and only when the septum purge
            // is not constant.
            txtStopPurgeTime.Enabled = !IsSplitMode && !ConstantSeptumPurge;

            txtGSVStartTime.Enabled = splitMode;
            txtGSVDuration.Enabled = splitMode;

            // The helium delay is editable only in Split mode with conservation switched on; the
            // checkbox handler applies the same rule.
            txtHeliumConservationDelay.Enabled = splitMode && HeliumConservationEnable;

            // The ratio's enabled state and value both depend on the mode, so they are refreshed
            // after every mode change.
            SetSplitRatioEnable();
            UpdateSplitRatio();

            IsModified = true;
        }

        private void chkTemperatureEnable_CheckedChanged(object sender, EventArgs e)
        {
            SetTextBoxEnable(TemperatureEnable, new TextBox[] { txtTemperature });
            IsModified = true;
        }

        private void txtTemperature_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtTemperature.Value, Hermes.DeviceInfo.SSL.Temperature_Min, MaxTemperature, Resources.Error_Temperature))
            {
                e.Cancel = true;
            }
        }

        private void chkSplitFlowEnable_CheckedChanged(object sender, EventArgs e)
        {
            SetTextBoxEnable(SplitFlowEnable, new TextBox[] { txtSplitFlow });
            SetSplitRatioEnable();
            IsModified = true;
        }

        private void txtSplitFlow_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtSplitFlow.Value, Hermes.DeviceInfo.SSL.SplitFlow_Min, Hermes.DeviceInfo.SSL.SplitFlow_Max, Resources.Error_SplitFlow))
            {
                e.Cancel = true;
            }
        }

        private void txtSplitFlow_ValueChanged(object sender, EventArgs e)
        {
            UpdateSplitRatio();
        }

        private void txtSplitRatio_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The ratio is only checked when it is editable and meaningful: in Split mode with the
            // carrier in flow mode; otherwise any entry passes.
            if (IsSplitMode && ctrlCarrier.IsFlowMode)
            {
                if (!ValidateValue(txtSplitRatio.Value, MinSplitRatio, MaxSplitRatio, Resources.Error_SplitRatio))
                {
                    e.Cancel = true;
                }
            }
        }

        private void txtSplitRatio_ValueChanged(object sender, EventArgs e)
        {
            // Editing the ratio recomputes split flow, and editing split flow (its own
            // ValueChanged) recomputes the ratio, keeping the two in step.
            UpdateSplitFlow();
        }

        private void txtSplitlessTime_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtSplitlessTime.Value, Hermes.DeviceInfo.SSL.SplitlessTime_Min, Hermes.DeviceInfo.SSL.SplitlessTime_Max, Resources.Error_SplitlessTime))
            {
                e.Cancel = true;
            }
        }

        private void txtSurgePressure_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidatePressure(txtSurgePressure.Value, Hermes.DeviceInfo.SSL.SurgePressure_Min, Hermes.DeviceInfo.SSL.SurgePressure_Max, Resources.Error_SurgePressure))
            {
                e.Cancel = true;
            }
        }

        private void txtSurgeDuration_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtSurgeDuration.Value, Hermes.DeviceInfo.SSL.SurgeDuration_Min, Hermes.DeviceInfo.SSL.SurgeDuration_Max, Resources.Error_SurgeDuration))
            {
                e.Cancel = true;
            }
        }

        private void txtPurgeFlow_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtPurgeFlow.Value, Hermes.DeviceInfo.SSL.PurgeFlow_Min, Hermes.DeviceInfo.SSL.PurgeFlow_Max, Resources.Error_PurgeFlow))
            {
                e.Cancel = true;
            }
        }

        private void chkConstantSeptumPurge_CheckedChanged(object sender, EventArgs e)
        {
            // Repeats the mode handler's rule, so toggling the checkbox in Split mode still leaves
            // the field disabled.
            SetTextBoxEnable(!IsSplitMode && !ConstantSeptumPurge, new TextBox[] { txtStopPurgeTime });
            IsModified = true;
        }

        private void txtStopPurgeTime_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtStopPurgeTime.Value, Hermes.DeviceInfo.SSL.StopPurgeTime_Min, Hermes.DeviceInfo.SSL.StopPurgeTime_Max, Resources.Error_StopPurgeDuration))
            {
                e.Cancel = true;
            }
        }

        private void txtGSVStartTime_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtGSVStartTime.Value, Hermes.DeviceInfo.SSL.GSVStartTime_Min, Hermes.DeviceInfo.SSL.GSVStartTime_Max, Resources.Error_GSVStartTime))
            {
                e.Cancel = true;
            }
        }

        private void txtGSVDuration_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtGSVDuration.Value, Hermes.DeviceInfo.SSL.GSVDuration_Min, Hermes.DeviceInfo.SSL.GSVDuration_Max, Resources.Error_GSVDuration))
            {
                e.Cancel = true;
            }
        }

        private void ctrlCarrier_CarrierModeChanged(object sender, EventArgs e)
        {
            // The carrier's mode is one of the three conditions for editing the split ratio.
            SetSplitRatioEnable();
        }

        private void ctrlCarrier_InitialFlowChanged(object sender, EventArgs e)
        {
            // A new initial flow keeps the ratio and changes the split flow to match it.
            UpdateSplitFlow();
        }

        private void chkHeliumConservationEnable_CheckedChanged(object sender, EventArgs e)
        {
            SetTextBoxEnable(IsSplitMode && HeliumConservationEnable, new TextBox[] { txtHeliumConservationDelay });
            IsModified = true;
        }

        private void txtHeliumConservationDelay_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtHeliumConservationDelay.Value, Hermes.DeviceInfo.Inlet.HeliumConservationDelay_Min, Hermes.DeviceInfo.Inlet.HeliumConservationDelay_Max, Resources.Error_HeliumConservationDelay))
            {
                e.Cancel = true;
            }
        }
        #endregion

        /// <summary>
        /// Surge pressure is the field here shown in pressure units, so its label and number format
        /// follow the selected units.
        /// </summary>
        protected override void OnPressureUnitsChanged()
        {
            lblSurgePressureUnits.Text = PressureUnits.ToStringMsg();
            txtSurgePressure.Format = PressureUnitsFormat;
            base.OnPressureUnitsChanged();
        }

        /// <summary>
        /// After a method has been loaded, the ratio is recomputed from the loaded split flow; with
        /// no mode selected nothing is recomputed.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            if (cboInletMode.SelectedIndex >= 0)
            {
                UpdateSplitRatio();
            }
        }

        /// <summary>
        /// The ratio is only editable when split flow is used and the carrier sets a flow, since
        /// the ratio is derived from the carrier's initial flow.
        /// </summary>
        private void SetSplitRatioEnable() { txtSplitRatio.Enabled = IsSplitMode && SplitFlowEnable && ctrlCarrier.IsFlowMode; }

        /// <summary>
        /// Split flow over initial flow gives the ratio, e.g. 50 mL/min over 1 mL/min gives 50; a
        /// split flow outside the device range leaves the ratio unchanged.
        /// </summary>
        private void UpdateSplitRatio()
        {
            if (IsSplitMode)
            {
                double flow = SplitFlow.MilPerMinute;
                if (flow >= Hermes.DeviceInfo.SSL.SplitFlow_Min.MilPerMinute && flow <= Hermes.DeviceInfo.SSL.SplitFlow_Max.MilPerMinute)
                {
                    SplitRatio = SplitFlow / ctrlCarrier.InitialFlow;
                }
            }
        }

        private void UpdateSplitFlow()
        {
            // Skipped while Initializing is set, so loading a method keeps its stored split flow
            // instead of recomputing it from a stale ratio; a ratio outside the current bounds
            // also changes nothing.
            if (!Initializing && IsSplitMode && ctrlCarrier.IsFlowMode && SplitRatio >= MinSplitRatio && SplitRatio <= MaxSplitRatio)
            {
                // Initial flow times ratio, e.g. 2 mL/min times 25 gives 50 mL/min; the SplitFlow
                // setter then applies the device limits.
                SplitFlow = ctrlCarrier.InitialFlow * SplitRatio;
            }
        }

        #region Config & Method


        public override void SetConfig(HermesConfig config)
        {
            // The config's inlet list is indexed by the location's numeric value, so
            // InletDetectorLocation must already be set.
            HermesConfig.InletConfig sslConfig = config.Inlet[(int)(InletDetectorLocation)];
            // A helium-conserving inlet takes the backflush control's place on screen, so
            // backflush is treated as absent even if the config reports it.
            HasBackflush = (sslConfig.InletSubtype != GC.InletSubtype.HeliumConserving && sslConfig.HasBackflush);
            IsHeliumConserving = (sslConfig.InletSubtype == GC.InletSubtype.HeliumConserving);
            IsGasSamplingValve = (sslConfig.InletSubtype == GC.InletSubtype.GasSamplingValve);

            grpSeptumPurge.Visible = !IsGasSamplingValve;
            grpGasSamplingValve.Visible = IsGasSamplingValve;
            ctrlBackflush.Visible = HasBackflush;
            grpHeliumConservation.Visible = IsHeliumConserving;

            // The carrier control is always configured; the backflush control is configured only
            // when it is shown.
            ctrlCarrier.SetConfig(config);
            if (HasBackflush)
            {
                ctrlBackflush.SetConfig(config);
            }
            base.SetConfig(config);
        }

        public override void ShowMethod(HermesMethod method)
        {
            this.BeginInit();
            try
            {
                // The carrier is loaded first so its initial flow is current before the split
                // fields are loaded.
                ctrlCarrier.ShowMethod(method);
                if (HasBackflush)
                {
                    ctrlBackflush.ShowMethod(method);
                }

                // The same inlet slot is cast to SSLMethod; each field below goes through the
                // property setters, so the range limits apply on load.
                SSLMethod sslMethod = method.Inlet[(int)(InletDetectorLocation)] as SSLMethod;
                // The mode is set before the other fields, and its change handler sets which of
                // them are enabled.
                InletMode = sslMethod.SplitMode;
                TemperatureEnable = sslMethod.TemperatureEnable;
                Temperature = sslMethod.Temperature;
                SplitFlowEnable = sslMethod.SplitFlowEnable;
                SplitFlow = sslMethod.SplitFlow;
                SplitlessTime = sslMethod.SplitlessTime;
                SurgePressure = sslMethod.SurgePressure;
                SurgeDuration = sslMethod.SurgeDuration;

                // Fields for hardware this inlet lacks are left unloaded, keeping whatever the
                // controls last held.
                if (!IsGasSamplingValve)
                {
                    PurgeFlow = sslMethod.PurgeFlow;
                    ConstantSeptumPurge = sslMethod.ConstantSeptumPurge;
                    StopPurgeTime = sslMethod.StopPurgeTime;
                }
                if(IsGasSamplingValve)
                {
                    GSVStartTime = sslMethod.GSVStartTime;
                    GSVDuration = sslMethod.GSVDuration;
                }

                if (IsHeliumConserving)
                {
                    HeliumConservationEnable = sslMethod.HeliumConservationEnable;
                    HeliumConservationDelay = sslMethod.HeliumConservationDelay;
                }
            }
            finally
            {
                // EndInit runs even if loading throws, so the control does not stay in its
                // initializing state.
                this.EndInit();
            }
        }

        public override bool CommitMethod(HermesMethod method)
        {
            // If Commit fails, nothing is written and false is returned, leaving the method
            // unchanged.
            if (Commit())
            {
                ctrlCarrier.CommitMethod(method);
                if (HasBackflush)
                {
                    ctrlBackflush.CommitMethod(method);
                }

                SSLMethod sslMethod = method.Inlet[(int)(InletDetectorLocation)] as SSLMethod;
                sslMethod.SplitMode = InletMode;
                sslMethod.TemperatureEnable = TemperatureEnable;
                sslMethod.Temperature = Temperature;
                sslMethod.SplitFlowEnable = SplitFlowEnable;
                sslMethod.SplitFlow = SplitFlow;
                sslMethod.SplitlessTime = SplitlessTime;
                sslMethod.SurgePressure = SurgePressure;
                sslMethod.SurgeDuration = SurgeDuration;

                // Mirrors ShowMethod: only the groups that match the configured subtype are
                // written, so values for other hardware stay as they were in the method.
                if (!IsGasSamplingValve)
                {
                    sslMethod.PurgeFlow = PurgeFlow;
                    sslMethod.ConstantSeptumPurge = ConstantSeptumPurge;
                    sslMethod.StopPurgeTime = StopPurgeTime;
                }
                if(IsGasSamplingValve)
                {
                    sslMethod.GSVStartTime = GSVStartTime;
                    sslMethod.GSVDuration = GSVDuration;
                }

                if (IsHeliumConserving)
                {
                    sslMethod.HeliumConservationEnable = HeliumConservationEnable;
                    sslMethod.HeliumConservationDelay = HeliumConservationDelay;
                }
                return true;
            }
            return false;
        }


        #endregion
    }
}
