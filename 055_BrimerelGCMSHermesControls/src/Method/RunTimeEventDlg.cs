/*
 * Lets the user build or edit one timed method event (detector, valve oven, external or auxiliary
 * carrier) and converts between the dialog's controls and EventsMethod event objects. The
 * constructor fills the event type, detector and aux carrier lists from the HermesConfig; the
 * Event setter then resets every control to a default and loads one event, and the Event getter
 * reads the controls for the chosen type back into a new event. Private properties each map one
 * control to a typed value, while the change handlers show the panel for the chosen type and
 * action and refresh the OK button through SetButtons. Validating handlers check ranges as a value
 * box loses focus and show a message on failure.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Brimerel.GCMS.Controls;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Data;
using Brimerel.GCMS.Hermes;
using PhysicalQuantity = Brimerel.GCMS.Data.PhysicalQuantity;

namespace Brimerel.GCMS.Hermes.Controls.Method
{
    public partial class RunTimeEventDlg : Form
    {
        /// <summary>
        /// Instrument configuration read throughout: pressure units, which event types are offered,
        /// the detectors at each location, the aux carrier count and the type of each valve.
        /// </summary>
        private readonly HermesConfig m_config;

        #region Constructor

        /// <summary>
        /// The lists built here decide which events can be shown, so the Event setter only works
        /// for values the configuration offers; set Event after construction.
        /// </summary>
        public RunTimeEventDlg(HermesConfig config)
        {
            InitializeComponent();

            // The config must be stored before the pressure label and format are read, because
            // both properties read m_config.PressureUnits.
            m_config = config;
            lblPressureUnits.Text = PressureUnitsLabel;
            txtAuxCarrierPressure.Format = PressureUnitsFormat;

            // The npd current and carrier pressure options are in seperate panels, but we
            // would like them in the same location since they're identical other than the
            // value control & format.
            pnlNPDSourceCurrent.Location = pnlDetectorSettingOnOff.Location;

            // Similarly, the sampling valve duration and switching valve controls are in
            // seperae panels, but we would like them in the same location .
            pnlSamplingValveSetting.Location = pnlSwitchingValveSetting.Location;

            // Detector Event
            cboEventType.Items.Clear();
            // Detector events are always offered; the other three types appear only when the
            // configuration has the needed module, events or aux carriers.
            cboEventType.Items.Add(new EventTypeItem(RunTimeEventType.Detector));

            if (m_config.HasValveOvenModule && m_config.HasValveOvenEvents)
            {
                cboEventType.Items.Add(new EventTypeItem(RunTimeEventType.Valve));
            }
            if (m_config.HasAuxControlModule && m_config.HasExternalEvents)
            {
                cboEventType.Items.Add(new EventTypeItem(RunTimeEventType.External));
            }
            if (m_config.NumAuxCarriers > 0)
            {
                cboEventType.Items.Add(new EventTypeItem(RunTimeEventType.AuxCarrier));
            }

            cboDetector.Items.Clear();
            // The array index is the detector's location, so a detector at index 1 becomes an item
            // with (Location)1; locations whose type is None get no entry, so the list can be
            // shorter than the array.
            for (int location = 0; location < m_config.Detector.Length; location++)
            {
                if (m_config.Detector[location].DetectorType != DetectorType.None)
                {
                    cboDetector.Items.Add(new DetectorTypeItem(m_config.Detector[location].DetectorType, (Location)location));
                }
            }

            cboAuxCarrierNumber.Items.Clear();
            // Carriers are shown numbered from 1, but AuxCarrierIndex uses the zero-based list
            // position, so the entry shown as 2 is index 1.
            for (int auxCarrier = 0; auxCarrier < m_config.NumAuxCarriers; auxCarrier++)
            {
                cboAuxCarrierNumber.Items.Add(auxCarrier + 1);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Getting builds a new event from the controls of the selected type and returns null when
        /// that type's setting is not usable; setting resets all controls and then loads the given
        /// event, so the dialog shows one event at a time.
        /// </summary>
        public EventsMethod.Event Event
        {
            get
            {
                // A prep-run event is carried as a run time of minus one minute; a run time of 2.5
                // in the box gives 2.5 minutes.
                TimeSpan runTime = EventTime;
                switch (EventType)
                {
                    case RunTimeEventType.Detector:
                    {
                        // Location and type come from the selected detector entry; the action then
                        // decides which extra value, if any, is copied onto the event.
                        EventsMethod.DetectorEvent detectorEvent = new EventsMethod.DetectorEvent(runTime, DetectorLocation, DetectorType);
                        switch (DetectorAction)
                        {
                            case EventsMethod.DetectorEvent.ActionType.Autozero:
                                detectorEvent.Action = EventsMethod.DetectorEvent.ActionType.Autozero;
                                break;
                            case EventsMethod.DetectorEvent.ActionType.SourceCurrent:
                                detectorEvent.Action = EventsMethod.DetectorEvent.ActionType.SourceCurrent;
                                detectorEvent.NPDSourceCurrent = NPDSourceCurrent;
                                break;
                            case EventsMethod.DetectorEvent.ActionType.NegativePolarity:
                                detectorEvent.Action = EventsMethod.DetectorEvent.ActionType.NegativePolarity;
                                detectorEvent.On = DetectorOn;
                                break;
                            case EventsMethod.DetectorEvent.ActionType.FlameOnOff:
                                detectorEvent.Action = EventsMethod.DetectorEvent.ActionType.FlameOnOff;
                                detectorEvent.On = DetectorOn;
                                break;
                            // No action selected reads as -1 from DetectorAction, which lands here
                            // and yields no event.
                            default:
                                detectorEvent = null;
                                break;
                        }
                        return detectorEvent;
                    }
                    case RunTimeEventType.Valve:
                    {
                        EventsMethod.ValveOvenEvent valveEvent;
                        // The event form depends on the configured type of the selected valve: a
                        // switching valve takes an on/off state, an air-actuated sample valve
                        // takes a duration; any other type, or no valve selected, yields null.
                        switch (GetValveType())
                        {
                            case ValveType.Switching:
                                valveEvent = new EventsMethod.ValveOvenEvent(runTime, ValveIndex, SwitchingValveOn);
                                break;
                            case ValveType.AirActuatedSampleValve:
                                valveEvent = new EventsMethod.ValveOvenEvent(runTime, ValveIndex, SamplingValveDuration);
                                break;
                            default:
                                valveEvent = null;
                                break;
                        }
                        return valveEvent;
                    }
                    case RunTimeEventType.External:
                    {
                        // External events always carry the selected line index and its on/off
                        // state.
                        return new EventsMethod.ExternalEvent(runTime, ExternalEventIndex, ExternalEventOn);
                    }
                    case RunTimeEventType.AuxCarrier:
                    {
                        EventsMethod.AuxCarrierEvent auxCarrierEvent;
                        // AuxCarrierAction always resolves to one of the three actions, falling
                        // back to OnOff, and each action picks a different constructor for the
                        // value it carries.
                        switch (AuxCarrierAction)
                        {
                            case EventsMethod.AuxCarrierEvent.ActionType.OnOff:
                                auxCarrierEvent = new EventsMethod.AuxCarrierEvent(runTime, AuxCarrierIndex, AuxCarrierOn);
                                break;
                            case EventsMethod.AuxCarrierEvent.ActionType.Pressure:
                                auxCarrierEvent = new EventsMethod.AuxCarrierEvent(runTime, AuxCarrierIndex, AuxCarrierPressure);
                                break;
                            case EventsMethod.AuxCarrierEvent.ActionType.Flow:
                                auxCarrierEvent = new EventsMethod.AuxCarrierEvent(runTime, AuxCarrierIndex, AuxCarrierFlow);
                                break;
                            default:
                                auxCarrierEvent = null;
                                break;
                        }
                        return auxCarrierEvent;
                    }
                    default:
                        return null;
                }
            }
            // Order matters: the time goes first, ResetEventSettings then puts every panel at its
            // default, and only the fields of the given event's type are overwritten, so the
            // hidden panels hold defaults if the user switches type.
            set
            {
                // A negative run time selects Prep Run and zeroes the box; see EventTime.
                EventTime = value.RunTime;

                ResetEventSettings();
                if (value is EventsMethod.DetectorEvent)
                {
                    EventType = RunTimeEventType.Detector;
                    
                    EventsMethod.DetectorEvent detectorEvent = (EventsMethod.DetectorEvent)value;
                    // Selecting the detector fires cboDetector_SelectedIndexChanged, which
                    // rebuilds the action list for that detector, so the action can only be
                    // matched after this line.
                    DetectorLocation = detectorEvent.Location;
                    // If the detector now at the saved location is of another type, the saved
                    // action may not be in the list, so Autozero, which every detector offers, is
                    // chosen instead.
                    if (DetectorType != detectorEvent.Detector)
                    {
                        DetectorAction = EventsMethod.DetectorEvent.ActionType.Autozero;
                    }
                    else
                    {
                        // The action is set before DetectorOn because changing the action runs
                        // cboDetectorAction_SelectedIndexChanged, which clears DetectorOn.
                        DetectorAction = detectorEvent.Action;
                        switch (detectorEvent.Action)
                        {
                            case EventsMethod.DetectorEvent.ActionType.Autozero:
                                break;
                            case EventsMethod.DetectorEvent.ActionType.SourceCurrent:
                                NPDSourceCurrent = detectorEvent.NPDSourceCurrent;
                                break;
                            case EventsMethod.DetectorEvent.ActionType.NegativePolarity:
                                DetectorOn = detectorEvent.On;
                                break;
                            case EventsMethod.DetectorEvent.ActionType.FlameOnOff:
                                DetectorOn = detectorEvent.On;
                                break;
                        }
                    }
                }
                else if (value is EventsMethod.ValveOvenEvent)
                {
                    EventType = RunTimeEventType.Valve;

                    EventsMethod.ValveOvenEvent valveEvent = (EventsMethod.ValveOvenEvent)value;
                    // Selecting the valve runs cboValveOvenValveNumber_SelectedIndexChanged, which
                    // shows the switching or sampling panel for that valve's configured type.
                    ValveIndex = valveEvent.Index;
                    switch (valveEvent.ValveType)
                    {
                        case ValveType.Switching:
                            SwitchingValveOn = valveEvent.On;
                            break;
                        case ValveType.AirActuatedSampleValve:
                            SamplingValveDuration = valveEvent.Duration;
                            break;
                    }
                }
                else if (value is EventsMethod.ExternalEvent)
                {
                    EventType = RunTimeEventType.External;

                    EventsMethod.ExternalEvent externalEvent = (EventsMethod.ExternalEvent)value;
                    ExternalEventIndex = externalEvent.Index;
                    ExternalEventOn = externalEvent.On;
                }
                else if (value is EventsMethod.AuxCarrierEvent)
                {
                    EventType = RunTimeEventType.AuxCarrier;

                    EventsMethod.AuxCarrierEvent auxCarrierEvent = (EventsMethod.AuxCarrierEvent)value;
                    // The action is set first so its radio button enables the matching input
                    // before its value is written.
                    AuxCarrierAction = auxCarrierEvent.Action;
                    AuxCarrierIndex = auxCarrierEvent.Index;
                    switch (auxCarrierEvent.Action)
                    {
                        case EventsMethod.AuxCarrierEvent.ActionType.OnOff:
                            AuxCarrierOn = auxCarrierEvent.On;
                            break;
                        case EventsMethod.AuxCarrierEvent.ActionType.Pressure:
                            AuxCarrierPressure = auxCarrierEvent.Pressure;
                            break;
                        case EventsMethod.AuxCarrierEvent.ActionType.Flow:
                            AuxCarrierFlow = auxCarrierEvent.Flow;
                            break;
                    }
                }

                // For a timed event the run-time box gets focus with its text selected, ready to
                // be typed over.
                if (!value.IsPrepRun)
                {
                    txtRunTime.SelectAll();
                    txtRunTime.Select();
                }
                // Refresh OK for the loaded selection, since the property setters may not have
                // raised every change handler.
                SetButtons();
            }
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// The dialog's own grouping of events, one per panel in the event group box; None is the
        /// default value and never has a list entry.
        /// </summary>
        private enum RunTimeEventType
        {
            None = 0,
            Detector,
            Valve,
            External,
            AuxCarrier
        }

        /// <summary>
        /// True when the external line list has entries; the designer loads eight, so index setters
        /// are skipped only if that list is empty.
        /// </summary>
        private bool HasExternalEvents
        {
            get { return (cboExternalEventNumber.Items.Count > 0); }
        }

        private bool HasValveOvenValves
        {
            get { return (cboValveOvenValveNumber.Items.Count > 0); }
        }

        private bool HasAuxCarriers
        {
            get { return (cboAuxCarrierNumber.Items.Count > 0); }
        }

        /// <summary>
        /// Display text for the configured pressure units, also placed into the aux carrier
        /// pressure error message.
        /// </summary>
        private string PressureUnitsLabel
        {
            get { return m_config.PressureUnits.ToStringMsg(); }
        }

        /// <summary>
        /// Number format for pressure in the configured units, taken from resources; units other
        /// than kPa, bar or psi give an empty string.
        /// </summary>
        private string PressureUnitsFormat
        {
            get
            {
                string format = string.Empty;
                switch (m_config.PressureUnits)
                {
                    case PressureUnits.KPA:
                        format = Properties.Resources.PressureFormat_KPA;
                        break;
                    case PressureUnits.BAR:
                        format = Properties.Resources.PressureFormat_BAR;
                        break;
                    case PressureUnits.PSI:
                        format = Properties.Resources.PressureFormat_PSI;
                        break;
                }
                return format;
            }
        }

        /// <summary>
        /// Run time in minutes; Prep Run is stored as a negative span, so any negative value means
        /// prep run and zero or more means a timed event.
        /// </summary>
        private TimeSpan EventTime
        {
            // Example: Prep Run checked gives TimeSpan.FromMinutes(-1); Run Time checked with 3.25
            // in the box gives 3 minutes 15 seconds.
            get { return TimeSpan.FromMinutes(rbPrepRun.Checked ? -1 : txtRunTime.Value); }
            set
            {
                // Negative input is the prep-run marker, so the box is set to 0.0 rather than
                // showing a negative time.
                if (value < TimeSpan.Zero)
                {
                    rbPrepRun.Checked = true;
                    txtRunTime.Value = 0.0;
                }
                else
                {
                    rbRunTime.Checked = true;
                    txtRunTime.Value = value.TotalMinutes;
                }
            }
        }

        private RunTimeEventType EventType
        {
            // Reads the selected EventTypeItem; the type list always holds at least the Detector
            // entry.
            get { return (cboEventType.SelectedItem as EventTypeItem).EventType; }
            set
            {
                // Items are matched by their EventType; if the type is not offered by this
                // configuration the current selection is left unchanged.
                foreach (EventTypeItem item in cboEventType.Items)
                {
                    if (item.EventType == value)
                    {
                        cboEventType.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// None when no detector entry is selected, otherwise the type stored in the selected
        /// entry.
        /// </summary>
        private DetectorType DetectorType
        {
            get
            {
                return (cboDetector.SelectedItem == null)
                    ? DetectorType.None
                    : (cboDetector.SelectedItem as DetectorTypeItem).DetectorType;
            }
        }

        /// <summary>
        /// Invalid when nothing is selected; the setter picks the first entry with that location.
        /// </summary>
        private Location DetectorLocation
        {
            get
            {
                return (cboDetector.SelectedItem == null)
                    ? GC.Location.Invalid
                    : (cboDetector.SelectedItem as DetectorTypeItem).Location;
            }
            set
            {
                bool matchFound = false;
                foreach (DetectorTypeItem item in cboDetector.Items)
                {
                    if (item.Location == value)
                    {
                        cboDetector.SelectedItem = item;
                        matchFound = true;
                        break;
                    }
                }
                // No detector at that location clears the selection, so DetectorType reads None
                // and the change handler leaves only Autozero in the action list.
                if (!matchFound)
                {
                    cboDetector.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// The action chosen in the action list, or -1 cast to the action type when nothing is
        /// selected; SetButtons and the Event getter both test for that -1.
        /// </summary>
        private EventsMethod.DetectorEvent.ActionType DetectorAction
        {
            get
            {
                // SelectedItem is tested for null first because the list is cleared and rebuilt
                // whenever the detector changes.
                return (cboDetectorAction.SelectedItem == null)
                    ? (EventsMethod.DetectorEvent.ActionType)(-1)
                    : (cboDetectorAction.SelectedItem as DetectorActionItem).DetectorAction;
            }
            set
            {
                foreach (DetectorActionItem item in cboDetectorAction.Items)
                {
                    if (item.DetectorAction == value)
                    {
                        cboDetectorAction.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The on/off list holds two entries, index 0 for off and 1 for on; any index above 0 reads
        /// as on and no selection reads as off.
        /// </summary>
        private bool DetectorOn
        {
            // Used for both the flame on/off and the negative polarity actions, which share this
            // panel.
            get { return cboDetectorSettingOnOff.SelectedIndex > 0; }
            set { cboDetectorSettingOnOff.SelectedIndex = (value ? 1 : 0); }
        }

        /// <summary>
        /// Source current in amps; the getter takes the box as typed, while the setter clamps.
        /// </summary>
        private PhysicalQuantity.Current NPDSourceCurrent
        {
            get { return PhysicalQuantity.Current.FromAmps(txtNPDSourceCurrent.Value); }
            set
            {
                // The loaded value is clamped to the NPD source current range before display, so
                // an out-of-range stored value shows as the nearest bound instead of failing
                // validation.
                txtNPDSourceCurrent.Value = MinMaxValue(
                    value.Amps,
                    DeviceInfo.NPD.SourceCurrent_Min.Amps,
                    DeviceInfo.NPD.SourceCurrent_Max.Amps);
            }
        }

        /// <summary>
        /// Zero-based index of the external line, or -1 when the list is empty; the setter does
        /// nothing in that case.
        /// </summary>
        private int ExternalEventIndex
        {
            get { return (HasExternalEvents) ? cboExternalEventNumber.SelectedIndex : -1; }
            set
            {
                if (HasExternalEvents)
                {
                    cboExternalEventNumber.SelectedIndex = value;
                }
            }
        }

        /// <summary>
        /// On only when the second entry is selected; the two-entry list from the designer gives 0
        /// for off and 1 for on.
        /// </summary>
        private bool ExternalEventOn
        {
            // Unlike the other on/off properties this tests for exactly 1, which gives the same
            // result with the two designer entries.
            get { return cboExternalEventSetting.SelectedIndex == 1; }
            set { cboExternalEventSetting.SelectedIndex = (value ? 1 : 0); }
        }

        /// <summary>
        /// Zero-based valve index into the designer's eight-entry valve list and into
        /// m_config.ValveTypes, or -1 when the list is empty.
        /// </summary>
        private int ValveIndex
        {
            get { return (HasValveOvenValves) ? cboValveOvenValveNumber.SelectedIndex : -1; }
            set
            {
                if (HasValveOvenValves)
                {
                    cboValveOvenValveNumber.SelectedIndex = value;
                }
            }
        }

        private bool SwitchingValveOn
        {
            get { return cboSwitchingValveSetting.SelectedIndex > 0; }
            set { cboSwitchingValveSetting.SelectedIndex = (value ? 1 : 0); }
        }

        /// <summary>
        /// Sampling valve actuation time, kept in the box as minutes; a value of 0.5 in the box
        /// means 30 seconds.
        /// </summary>
        private TimeSpan SamplingValveDuration
        {
            get { return TimeSpan.FromMinutes(txtSamplingValveDuration.Value); }
            set { txtSamplingValveDuration.Value = value.TotalMinutes; }
        }

        /// <summary>
        /// Zero-based aux carrier index, one less than the number shown in the list, or -1 when the
        /// configuration has no aux carriers.
        /// </summary>
        private int AuxCarrierIndex
        {
            get { return (HasAuxCarriers) ? cboAuxCarrierNumber.SelectedIndex : -1; }
            set
            {
                if (HasAuxCarriers)
                {
                    cboAuxCarrierNumber.SelectedIndex = value;
                }
            }
        }

        /// <summary>
        /// Which aux carrier value the event sets, taken from the three radio buttons.
        /// </summary>
        private EventsMethod.AuxCarrierEvent.ActionType AuxCarrierAction
        {
            get
            {
                // Tested in order on/off, pressure, flow; if none is checked the result is OnOff.
                return (rbAuxCarrierOnOff.Checked)
                    ? EventsMethod.AuxCarrierEvent.ActionType.OnOff
                    : (rbAuxCarrierPressure.Checked)
                        ? EventsMethod.AuxCarrierEvent.ActionType.Pressure
                        : (rbAuxCarrierFlow.Checked)
                          ? EventsMethod.AuxCarrierEvent.ActionType.Flow
                            : EventsMethod.AuxCarrierEvent.ActionType.OnOff;

            }
            // Checking one radio button unchecks the others in the same panel and runs
            // rbAuxCarrier_CheckedChanged, which enables the matching input.
            set
            {
                switch (value)
                {
                    case EventsMethod.AuxCarrierEvent.ActionType.OnOff:
                        rbAuxCarrierOnOff.Checked = true;
                        break;
                    case EventsMethod.AuxCarrierEvent.ActionType.Pressure:
                        rbAuxCarrierPressure.Checked = true;
                        break;
                    case EventsMethod.AuxCarrierEvent.ActionType.Flow:
                        rbAuxCarrierFlow.Checked = true;
                        break;
                    default:
                        rbAuxCarrierOnOff.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Index 0 is off and index 1 is on, matching the two entries the designer loads.
        /// </summary>
        private bool AuxCarrierOn
        {
            get { return cboCarrierOnOff.SelectedIndex > 0; }
            set { cboCarrierOnOff.SelectedIndex = (value ? 1 : 0); }
        }

        /// <summary>
        /// The box holds pressure in the configured user units; the getter passes it with those
        /// units to HermesMethod.FromUserPressure.
        /// </summary>
        private PhysicalQuantity.Pressure AuxCarrierPressure
        {
            // Changing PressureUnits in the configuration changes how the same box number is read,
            // so the format and label set in the constructor must match it.
            get { return HermesMethod.FromUserPressure(txtAuxCarrierPressure.Value, m_config.PressureUnits); }
            set
            {
                // The stored pressure is clamped to the carrier range and then converted to user
                // units for display.
                txtAuxCarrierPressure.Value = MinMaxUserPressure(
                    value,
                    DeviceInfo.Carrier.CarrierPressure_Min,
                    DeviceInfo.Carrier.CarrierPressure_Max);
            }
        }

        /// <summary>
        /// Flow is shown and entered in mL/min; no clamping is applied when loading, unlike
        /// pressure and source current.
        /// </summary>
        private PhysicalQuantity.VolumeFlow AuxCarrierFlow
        {
            get { return PhysicalQuantity.VolumeFlow.FromMilPerMinute(txtAuxCarrierFlow.Value); }
            set { txtAuxCarrierFlow.Value = value.MilPerMinute; }
        }
        #endregion

        #region Form Events

        /// <summary>
        /// Accepts a run time from 0 to the oven's maximum acquisition time in minutes; the message
        /// shows those bounds.
        /// </summary>
        private void txtRunTime_Validating(object sender, CancelEventArgs e)
        {
            double runTime = txtRunTime.Value;
            // The check runs even while Prep Run is selected, but then the box was zeroed and
            // disabled, so it holds 0.0 and passes.
            if ((runTime < 0.0) || (runTime > DeviceInfo.Oven.AcquisitionTime_Max.TotalMinutes))
            {
                string errorMessage = string.Format(
                    Properties.Resources.Error_EventRunTime,
                    0.0,
                    DeviceInfo.Oven.AcquisitionTime_Max.TotalMinutes);
                MessageBox.Show(
                    this,
                    errorMessage,
                    Properties.Resources.InstrumentName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                // Cancelling keeps focus in the box until a valid time is typed; the Cancel button
                // has CausesValidation off in the designer, so the dialog can still be dismissed.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Raised when Prep Run is checked or unchecked; the two radio buttons share a group box,
        /// so Run Time's state is the opposite one.
        /// </summary>
        private void rbPrepRun_CheckedChanged(object sender, EventArgs e)
        {
            // The box is editable only for a timed event; when Run Time becomes checked the text
            // is selected and focused for typing.
            bool selectRunTime = rbRunTime.Checked;
            txtRunTime.Enabled = selectRunTime;
            if (rbRunTime.Checked)
            {
                txtRunTime.SelectAll();
                txtRunTime.Select();
            }
        }

        /// <summary>
        /// Shows only the panel for the selected type; the four panels sit in the same group box
        /// and are toggled rather than moved.
        /// </summary>
        private void cboEventType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RunTimeEventType selection = EventType;
            pnlDetectorEvent.Visible = (selection == RunTimeEventType.Detector);
            pnlValveOvenEvent.Visible = (selection == RunTimeEventType.Valve);
            pnlExternalEvent.Visible = (selection == RunTimeEventType.External);
            pnlAuxCarrierEvent.Visible = (selection == RunTimeEventType.AuxCarrier);

            SetButtons();
        }

        /// <summary>
        /// Rebuilds the action list for the newly chosen detector, since each detector type offers
        /// different actions.
        /// </summary>
        private void cboDetector_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Autozero is always the first entry and at most one type-specific action follows it.
            cboDetectorAction.Items.Clear();
            cboDetectorAction.Items.Add(
                new DetectorActionItem(EventsMethod.DetectorEvent.ActionType.Autozero));

            // Flame detectors (FID, FPD) get flame on/off, TCD gets negative polarity and NPD gets
            // source current; other types get Autozero only.
            switch (DetectorType)
            {
                case DetectorType.FID:
                case DetectorType.FPD:
                    cboDetectorAction.Items.Add(
                        new DetectorActionItem(
                                EventsMethod.DetectorEvent.ActionType.FlameOnOff));
                    break;
                case DetectorType.TCD:
                    cboDetectorAction.Items.Add(
                        new DetectorActionItem(
                            EventsMethod.DetectorEvent.ActionType.NegativePolarity));
                    break;
                case DetectorType.NPD:
                    cboDetectorAction.Items.Add(
                        new DetectorActionItem(
                            EventsMethod.DetectorEvent.ActionType.SourceCurrent));
                    break;
                case DetectorType.None:
                    break;
            }

            bool visible = (cboDetectorAction.Items.Count > 0);
            pnlDetectorAction.Visible = visible;
            if (visible)
            {
                // Selecting index 0 picks Autozero and runs
                // cboDetectorAction_SelectedIndexChanged, which sets up the sub-panels.
                cboDetectorAction.SelectedIndex = 0;
            }

            SetButtons();
        }

        /// <summary>
        /// Shows the on/off panel for flame and polarity actions or the source-current panel for
        /// the NPD action; both sit at the same location, set in the constructor.
        /// </summary>
        private void cboDetectorAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            EventsMethod.DetectorEvent.ActionType action = DetectorAction;
            pnlDetectorSettingOnOff.Visible = (action == EventsMethod.DetectorEvent.ActionType.FlameOnOff)
                                              || (action == EventsMethod.DetectorEvent.ActionType.NegativePolarity);
            pnlNPDSourceCurrent.Visible = (action == EventsMethod.DetectorEvent.ActionType.SourceCurrent);
            // Each action change resets the on/off choice to off, which is why the Event setter
            // assigns DetectorOn after DetectorAction.
            DetectorOn = false;

            SetButtons();
        }

        /// <summary>
        /// Looks up the selected valve's configured type, shows its name, and shows the switching
        /// or sampling panel; for any other type both panels are hidden.
        /// </summary>
        private void cboValveOvenValveNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            ValveType type = GetValveType();
            lblValveType.Text = type.ToStringMsg();
            pnlSwitchingValveSetting.Visible = (type == ValveType.Switching);
            pnlSamplingValveSetting.Visible = (type == ValveType.AirActuatedSampleValve);
        }

        /// <summary>
        /// Shared by all three aux carrier radio buttons, so it runs for both the unchecked and the
        /// checked button; it reads all three states each time.
        /// </summary>
        private void rbAuxCarrier_CheckedChanged(object sender, EventArgs e)
        {
            cboCarrierOnOff.Enabled = rbAuxCarrierOnOff.Checked;
            txtAuxCarrierPressure.Enabled = rbAuxCarrierPressure.Checked;
            txtAuxCarrierFlow.Enabled = rbAuxCarrierFlow.Checked;

            // Only pressure and flow have text to select; the on/off choice is a list, so focus is
            // not moved for it.
            TextBox selectTextBox = null;
            if (txtAuxCarrierPressure.Enabled)
            {
                selectTextBox = txtAuxCarrierPressure;
            }
            else if (txtAuxCarrierFlow.Enabled)
            {
                selectTextBox = txtAuxCarrierFlow;
            }
            if (selectTextBox != null)
            {
                selectTextBox.SelectAll();
                selectTextBox.Focus();
            }
        }

        /// <summary>
        /// Cancels the focus change when ValidateNPDSourceCurrent rejects the value; that method
        /// also shows the message.
        /// </summary>
        private void txtNPDCurrent_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidateNPDSourceCurrent())
            {
                e.Cancel = true;
            }
        }

        private void txtAuxCarrierPressure_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidateCarrierPressure())
            {
                e.Cancel = true;
            }
        }

        private void txtAuxCarrierFlow_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidateCarrierFlow())
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// OK is enabled for any non-detector type; a detector event also needs a detector and an
        /// action selected, because the Event getter returns null without them.
        /// </summary>
        private void SetButtons()
        {
            btnOK.Enabled = ((EventType != RunTimeEventType.Detector)
                            || ((DetectorType != DetectorType.None)
                                && (DetectorAction != (EventsMethod.DetectorEvent.ActionType)(-1))));
        }

        /// <summary>
        /// Maps the selected valve to its configured type, or -1 cast to ValveType when no valid
        /// valve is selected.
        /// </summary>
        private ValveType GetValveType()
        {
            int index = ValveIndex;
            // The index must lie in 0 to 7, matching the eight valve entries loaded by the
            // designer; for example index -1 from an empty list gives -1 without touching
            // ValveTypes.
            return (index >= 0 && index < 8)
                ? m_config.ValveTypes[index]
                : (ValveType)(-1);
        }

        /// <summary>
        /// Puts every panel at its default so that fields not present in a loaded event still hold
        /// sensible values; called by the Event setter before it loads anything.
        /// </summary>
        private void ResetEventSettings()
        {
            EventType = RunTimeEventType.Detector;
            // If no detector sits at the front location, the selection is cleared, as in the
            // DetectorLocation setter.
            DetectorLocation = GC.Location.Front;
            DetectorAction = EventsMethod.DetectorEvent.ActionType.Autozero;
            DetectorOn = false;
            NPDSourceCurrent = DeviceInfo.NPD.SourceCurrent_Default;

            // Index setters are skipped when their list is empty, so these defaults are safe for
            // configurations without valves, external lines or aux carriers.
            ValveIndex = 0;
            SwitchingValveOn = true;
            SamplingValveDuration = TimeSpan.FromMinutes(1.0);

            ExternalEventIndex = 0;
            ExternalEventOn = true;

            AuxCarrierIndex = 0;
            // Pressure is the default aux carrier action, matching the radio button checked in the
            // designer.
            AuxCarrierAction = EventsMethod.AuxCarrierEvent.ActionType.Pressure;
            AuxCarrierOn = false;
            AuxCarrierPressure = DeviceInfo.Carrier.CarrierPressure_Default;
            AuxCarrierFlow = DeviceInfo.Carrier.CarrierFlow_Default;
        }

        /// <summary>
        /// Clamps value into min..max; for example value 5 with range 1 to 3 gives Min(3, 5) = 3
        /// and then Max(1, 3) = 3, while 0 gives 1.
        /// </summary>
        private double MinMaxValue(double value, double min, double max)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        /// <summary>
        /// Clamps in kPa so the device limits apply whatever the display units, then converts the
        /// result to the configured user units for the text box.
        /// </summary>
        protected double MinMaxUserPressure(PhysicalQuantity.Pressure value, PhysicalQuantity.Pressure min, PhysicalQuantity.Pressure max)
        {
            return HermesMethod.ToUserPressure(
                PhysicalQuantity.Pressure.FromKPA(MinMaxValue(value.KPA, min.KPA, max.KPA)),
                m_config.PressureUnits);
        }

        /// <summary>
        /// Checks the typed current in amps against the NPD range and reports both bounds on
        /// failure.
        /// </summary>
        protected bool ValidateNPDSourceCurrent()
        {
            double sourceCurrent = NPDSourceCurrent.Amps;
            double min = DeviceInfo.NPD.SourceCurrent_Min.Amps;
            double max = DeviceInfo.NPD.SourceCurrent_Max.Amps;
            if ((sourceCurrent >= min) && (sourceCurrent <= max))
            {
                return true;
            }
            else
            {
                string errorMessage = string.Format(
                    Properties.Resources.Error_SourceCurrent,
                    min,
                    max);
                MessageBox.Show(
                    this,
                    errorMessage,
                    Properties.Resources.InstrumentName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Compares in user units so the bounds in the message match the numbers the user typed.
        /// </summary>
        private bool ValidateCarrierPressure()
        {
            // The box value is read back through AuxCarrierPressure and converted again to user
            // units, giving the number in the box in those units.
            double pressure = HermesMethod.ToUserPressure(AuxCarrierPressure, m_config.PressureUnits);
            double min = HermesMethod.ToUserPressure(DeviceInfo.Carrier.CarrierPressure_Min, m_config.PressureUnits);
            double max = HermesMethod.ToUserPressure(DeviceInfo.Carrier.CarrierPressure_Max, m_config.PressureUnits);

            if ((pressure >= min) && (pressure <= max))
            {
                return true;
            }
            else
            {
                // The resource message is assumed to use ":F0" in its placeholders; replacing it
                // with the units format shows the bounds with the same precision as the box, so if
                // the format were F1 a placeholder {0:F0} would become {0:F1}.
                string format = ':' + PressureUnitsFormat;
                string errorMessage = string.Format(
                    Properties.Resources.Error_AuxCarrierPressure.Replace(":F0", format),
                    min,
                    max,
                    PressureUnitsLabel);
                MessageBox.Show(
                    errorMessage,
                    Properties.Resources.InstrumentName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Checks the typed flow in mL/min against the carrier flow range and reports both bounds
        /// on failure.
        /// </summary>
        private bool ValidateCarrierFlow()
        {
            double flow = AuxCarrierFlow.MilPerMinute;
            double min = DeviceInfo.Carrier.CarrierFlow_Min.MilPerMinute;
            double max = DeviceInfo.Carrier.CarrierFlow_Max.MilPerMinute;
            if ((flow >= min) && (flow <= max))
            {
                return true;
            }
            else
            {
                string errorMessage = string.Format(
                    Properties.Resources.Error_AuxCarrierFlow,
                    min,
                    max);
                MessageBox.Show(
                    this,
                    errorMessage,
                    Properties.Resources.InstrumentName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return false;
            }
        }
        #endregion

        #region Events Information
        /// <summary>
        /// List entry for cboEventType; the EventType setter matches on its EventType field, and
        /// ToString supplies the text shown in the list.
        /// </summary>
        private class EventTypeItem
        {
            public readonly RunTimeEventType EventType;

            public EventTypeItem(RunTimeEventType eventType)
            {
                EventType = eventType;
            }

            /// <summary>
            /// Returns the localized name for each type, or an empty string for None.
            /// </summary>
            public override string ToString()
            {
                string title = string.Empty;
                switch (EventType)
                {
                    case RunTimeEventType.Detector:
                        title = Properties.Resources.EventType_Detector;
                        break;
                    case RunTimeEventType.Valve:
                        title = Properties.Resources.EventType_ValveOven;
                        break;
                    case RunTimeEventType.External:
                        title = Properties.Resources.EventType_External;
                        break;
                    case RunTimeEventType.AuxCarrier:
                        title = Properties.Resources.EventType_AuxCarrier;
                        break;
                }
                return title;
            }
        }

        /// <summary>
        /// List entry for cboDetector pairing a detector type with the location it was found at in
        /// the configuration.
        /// </summary>
        private class DetectorTypeItem
        {
            public readonly DetectorType DetectorType;
            public readonly Location Location;

            public DetectorTypeItem(DetectorType type, Location location)
            {
                DetectorType = type;
                Location = location;
            }

            /// <summary>
            /// Shows the detector and its location through the DetectorEvent_Name resource pattern,
            /// with the type as argument 0 and the location as argument 1.
            /// </summary>
            public override string ToString()
            {
                return string.Format(
                    Properties.Resources.DetectorEvent_Name,
                    DetectorType.ToStringMsg(),
                    Location.ToStringMsg());
            }
        }

        /// <summary>
        /// List entry for cboDetectorAction; the DetectorAction setter matches on its action field.
        /// </summary>
        private class DetectorActionItem
        {
            public readonly EventsMethod.DetectorEvent.ActionType DetectorAction;

            public DetectorActionItem(EventsMethod.DetectorEvent.ActionType action)
            {
                DetectorAction = action;
            }

            /// <summary>
            /// Returns the localized name for each of the four actions, or an empty string for any
            /// other value.
            /// </summary>
            public override string ToString()
            {
                string action = string.Empty;
                switch (DetectorAction)
                {
                    case EventsMethod.DetectorEvent.ActionType.Autozero:
                        action = Properties.Resources.DetectorEvent_Autozero;
                        break;
                    case EventsMethod.DetectorEvent.ActionType.FlameOnOff:
                        action = Properties.Resources.DetectorEvent_FlameOnOff;
                        break;
                    case EventsMethod.DetectorEvent.ActionType.SourceCurrent:
                        action = Properties.Resources.DetectorEvent_SourceCurrent;
                        break;
                    case EventsMethod.DetectorEvent.ActionType.NegativePolarity:
                        action = Properties.Resources.DetectorEvent_NegativePolarity;
                        break;
                }
                return action;
            }
        }
        #endregion
    }
}
