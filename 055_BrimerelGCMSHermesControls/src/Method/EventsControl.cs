/*
 * Edits the run-time events of a method: a list of timed detector, valve oven, external and
 * auxiliary carrier events, plus two rows of eight default checkboxes for external and valve oven
 * events. SetConfig stores the configuration that every later step reads, so it has to run before
 * ShowMethod, CommitMethod or any button handler, since most members dereference m_config.
 * ShowMethod copies the method's defaults and events into the checkboxes and list view, and
 * CommitMethod reads them back into the method. The list view items carry the event objects in
 * their Tag, so the list itself is the working copy of the events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Method
{
    public partial class EventsControl : MethodEditorControl
    {
        /// <summary>
        /// Set only by SetConfig and read by nearly every member.
        /// </summary>
        private HermesConfig m_config;
        /// <summary>
        /// Index i holds the checkbox for event i + 1; this array order, not the designer's
        /// Controls order, is what maps checkboxes onto the eight-element defaults arrays.
        /// </summary>
        private CheckBox[] m_chkExtEvents;
        private CheckBox[] m_chkValveOvenEvents;

        /// <summary>
        /// Builds both checkbox arrays after InitializeComponent has created the checkboxes they
        /// reference.
        /// </summary>
        public EventsControl()
        {
            InitializeComponent();
            m_chkExtEvents = new CheckBox[] { chkExtEvent1, chkExtEvent2, chkExtEvent3, chkExtEvent4, chkExtEvent5, chkExtEvent6, chkExtEvent7, chkExtEvent8 };
            m_chkValveOvenEvents = new CheckBox[] { chkValveOvenEvent1, chkValveOvenEvent2, chkValveOvenEvent3, chkValveOvenEvent4, chkValveOvenEvent5, chkValveOvenEvent6, chkValveOvenEvent7, chkValveOvenEvent8 };
        }

        private int NumAuxCarriers { get { return m_config.NumAuxCarriers; } }
        /// <summary>
        /// Both the module and the event feature must be present; the same test drives panel
        /// visibility, event filtering and the defaults getter.
        /// </summary>
        private bool HasExternalEvents { get { return m_config.HasAuxControlModule && m_config.HasExternalEvents; } }
        private bool HasValveOvenEvents { get { return m_config.HasValveOvenModule && m_config.HasValveOvenEvents; } }
        private bool[] ExternalEventDefaults
        {
            // When the feature is absent every entry is false whatever the hidden checkboxes show,
            // so committing to such a configuration stores all false.
            get
            {
                bool[] val = new bool[8];
                for (int i = 0; i < 8; i++)
                    val[i] = HasExternalEvents ? m_chkExtEvents[i].Checked : false;
                return val;
            }
            set
            {
                // An array of any length other than eight leaves the checkboxes unchanged.
                if (value.Length != 8) return;
                for (int i = 0; i < 8; i++)
                    m_chkExtEvents[i].Checked = value[i];
            }
        }

        /// <summary>
        /// Same rules as ExternalEventDefaults, applied to the valve oven checkboxes.
        /// </summary>
        private bool[] ValveOvenEventDefaults
        {
            get
            {
                bool[] val = new bool[8];
                for (int i = 0; i < 8; i++)
                    val[i] = HasValveOvenEvents ? m_chkValveOvenEvents[i].Checked : false;
                return val;
            }
            set
            {
                if (value.Length != 8) return;
                for (int i = 0; i < 8; i++)
                    m_chkValveOvenEvents[i].Checked = value[i];
            }
        }

        private EventsMethod.Event[] RunTimeEvents
        {
            // Returns events in list order, which is ascending run time because AddEvent inserts
            // in sorted position; items whose Tag is not an event are skipped.
            get
            {
                List<EventsMethod.Event> val = new List<EventsMethod.Event>();
                foreach (ListViewItem item in lvEvents.Items)
                {
                    if (item.Tag != null && item.Tag is EventsMethod.Event)
                        val.Add((EventsMethod.Event)item.Tag);
                }
                return val.ToArray();
            }
            set
            {
                // BeginUpdate and EndUpdate in try/finally keep the list from repainting per item
                // and restore painting even if an insert throws.
                lvEvents.BeginUpdate();
                try
                {
                    lvEvents.Items.Clear();
                    foreach (EventsMethod.Event item in value)
                    {
                        // Events for a module the configuration lacks, or auxiliary carrier events
                        // when there are no auxiliary carriers, are dropped silently and so are
                        // lost on the next commit.
                        if ((item is EventsMethod.ExternalEvent && !HasExternalEvents) ||
                            (item is EventsMethod.ValveOvenEvent && !HasValveOvenEvents) ||
                            (item is EventsMethod.AuxCarrierEvent && NumAuxCarriers == 0))
                            continue;
                        // AddEvent may still reject the event, for example past the 63-item limit
                        // or with an out-of-range detector location.
                        AddEvent(item, false);
                    }
                }
                finally
                {
                    lvEvents.EndUpdate();
                }
                SetButtons();
            }
        }

        //
        // Event Handlers
        //
        private void chkBox_CheckChanged(object sender, EventArgs e)
        {
            // Every checkbox in both panels shares this handler.
            IsModified = true;
        }

        private void lvEvents_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetButtons();
        }

        private void lvEvents_DoubleClick(object sender, EventArgs e)
        {
            EditEvent();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddEvent();
        }

        private void btnModify_Click(object sender, EventArgs e)
        {
            EditEvent();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            RemoveEvent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Sets the initial button state once the control loads, before any selection exists.
            SetButtons();
        }

        /// <summary>
        /// Adjust contents/visibility of subpanels and method event panel itself
        /// </summary>
        private void AdjustEventsVisibility()
        {
            // Panels
            pnlValveOven.Visible = HasValveOvenEvents;
            // The external events panel is placed right after the valve oven panel with a 24-pixel
            // gap when both show, otherwise in the valve oven panel's place.
            pnlAuxControl.Visible = HasExternalEvents;
            pnlAuxControl.Left = HasValveOvenEvents ? pnlValveOven.Right + 24 : pnlValveOven.Left;

            // With neither feature the whole group is hidden; with both, the group is sized to the
            // external panel's right edge plus 16, otherwise to the list view's width.
            if (!HasExternalEvents && !HasValveOvenEvents)
                grpEvents.Visible = false; // hide entire panel
            else
            {
                grpEvents.Visible = true;
                if (HasExternalEvents && HasValveOvenEvents)
                    grpEvents.Width = pnlAuxControl.Right + 16; // adjust panel size (needed for culture independence)
                else
                    grpEvents.Width = lvEvents.Width; // adjust panel size (needed for culture independence)
            }
        }

        private void SetButtons()
        {
            bool selected = (lvEvents.SelectedIndices.Count > 0);
            // Keeps Add disabled at the same 63-item limit that AddEvent enforces.
            btnAdd.Enabled = (lvEvents.Items.Count < 63);
            btnModify.Enabled = selected;
            btnRemove.Enabled = selected;
        }

        /// <summary>
        /// Opens the event dialog preset to a zero-time Autozero detector event and adds the result
        /// only if the user confirms with OK.
        /// </summary>
        private void AddEvent()
        {
            if (lvEvents.Items.Count >= 63)
                return;
            Location loc = (Location)(-1);
            DetectorType type = 0;
            // Picks the first of detector slots 0 to 3 that has a detector; if none has one, the
            // location stays (Location)(-1) and the type 0.
            for (int idx = 0; idx < 4; idx++)
            {
                if (m_config.Detector[idx].DetectorType != DetectorType.None)
                {
                    loc = (Location)idx;
                    type = m_config.Detector[idx].DetectorType;
                    break;
                }
            }
            EventsMethod.DetectorEvent evt = new EventsMethod.DetectorEvent(TimeSpan.Zero, loc, type);
            evt.Action = EventsMethod.DetectorEvent.ActionType.Autozero;
            RunTimeEventDlg dlg = new RunTimeEventDlg(m_config);
            dlg.Event = evt;
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            // Passing true selects the new item so the Modify and Remove buttons become enabled.
            AddEvent(dlg.Event, true);
            SetButtons();
            IsModified = true;
        }

        /// <summary>
        /// Edits the first selected event in the dialog; on anything but OK the list is left as it
        /// was.
        /// </summary>
        private void EditEvent()
        {
            if (lvEvents.SelectedIndices.Count == 0)
                return;
            int index = lvEvents.SelectedIndices[0];
            EventsMethod.Event evt = (EventsMethod.Event)lvEvents.Items[index].Tag;
            RunTimeEventDlg dlg = new RunTimeEventDlg(m_config);
            dlg.Event = evt;
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            // Removing before re-adding lets the edited event move to its new sorted place and
            // frees a slot, so a full 63-item list still accepts it.
            lvEvents.Items.RemoveAt(index);
            AddEvent(dlg.Event, true);
            // Scrolls the re-added, selected item into view since its position may have changed.
            if (lvEvents.SelectedIndices.Count > 0)
                lvEvents.EnsureVisible(lvEvents.SelectedIndices[0]);
            SetButtons();
            IsModified = true;
        }

        /// <summary>
        /// Removes only the first selected item; the list allows a single selection anyway.
        /// </summary>
        private void RemoveEvent()
        {
            if (lvEvents.SelectedIndices.Count == 0)
                return;
            int index = lvEvents.SelectedIndices[0];
            lvEvents.Items.RemoveAt(index);
            SetButtons();
            IsModified = true;
        }

        /// <summary>
        /// Builds a three-column row of time, device and action, then inserts it sorted by RunTime;
        /// returns without adding when the list is full, the type is not one of the four kinds, or
        /// a detector location falls outside the detector array.
        /// </summary>
        private void AddEvent(EventsMethod.Event evt, bool select)
        {
            if (lvEvents.Items.Count >= 63)
                return;

            ListViewItem item = new ListViewItem();
            item.Tag = evt;
            // A prep-run event shows a resource label instead of a time; otherwise minutes with
            // two decimals, so a 90-second run time shows as 1.50.
            item.Text = evt.IsPrepRun ? Resources.RunTimeEvent_PrepRun : evt.RunTime.TotalMinutes.ToString("F2");
            if (evt is EventsMethod.DetectorEvent)
            {
                EventsMethod.DetectorEvent detEvt = (EventsMethod.DetectorEvent)evt;
                // Guarding here also protects GetDetectorName, which indexes the detector array by
                // the same location.
                if (detEvt.Location < 0 || (int)detEvt.Location >= m_config.Detector.Length)
                    return;
                item.SubItems.Add(string.Format(Resources.DetectorEvent_Name, GetDetectorName(detEvt), detEvt.Location.ToStringMsg()));
                item.SubItems.Add(GetDetectorAction(detEvt));
            }
            else if (evt is EventsMethod.ValveOvenEvent)
            {
                EventsMethod.ValveOvenEvent valveEvt = (EventsMethod.ValveOvenEvent)evt;
                item.SubItems.Add(string.Format(Resources.ValveOvenEvent_Name, valveEvt.Index + 1));
                item.SubItems.Add(GetValveAction(valveEvt));
            }
            else if (evt is EventsMethod.ExternalEvent)
            {
                EventsMethod.ExternalEvent ext = (EventsMethod.ExternalEvent)evt;
                item.SubItems.Add(string.Format(Resources.ExternalEvent_Name, ext.Index + 1));
                item.SubItems.Add(ext.On ? Resources.RunTimeEvent_On : Resources.RunTimeEvent_Off);
            }
            else if (evt is EventsMethod.AuxCarrierEvent)
            {
                EventsMethod.AuxCarrierEvent auxCarrierEvt = (EventsMethod.AuxCarrierEvent)evt;
                item.SubItems.Add(string.Format(Resources.AuxCarrierEvent_Name, auxCarrierEvt.Index + 1));
                item.SubItems.Add(GetAuxCarrierAction(auxCarrierEvt));
            }
            else
                return;

            // Inserts before the first item with a strictly later run time, so equal times keep
            // insertion order; with times 1.00, 2.00, 2.00 a new 2.00 goes last and a new 1.50
            // goes at index 1.
            bool found = false;
            for (int idx = 0; idx < lvEvents.Items.Count; idx++)
            {
                EventsMethod.Event it = (EventsMethod.Event)lvEvents.Items[idx].Tag;
                if (evt.RunTime < it.RunTime)
                {
                    lvEvents.Items.Insert(idx, item);
                    found = true;
                    break;
                }
            }
            if (!found)
                lvEvents.Items.Add(item);
            if (select)
                item.Selected = true;
        }


        /// <summary>
        /// Callers must have checked that the location is in range, as AddEvent does.
        /// </summary>
        private string GetDetectorName(EventsMethod.DetectorEvent evt)
        {
            int loc = (int)evt.Location;
            return m_config.Detector[loc].DetectorType.ToStringMsg();
        }

        private string GetDetectorAction(EventsMethod.DetectorEvent evt)
        {
            string name = string.Empty;
            // An action not listed here yields an empty string.
            switch (evt.Action)
            {
                case EventsMethod.DetectorEvent.ActionType.Autozero:
                    name = Resources.DetectorEvent_Autozero;
                    break;
                case EventsMethod.DetectorEvent.ActionType.FID:
                    name = evt.On ? Resources.DetectorEvent_FlameOn : Resources.DetectorEvent_FlameOff;
                    break;
                case EventsMethod.DetectorEvent.ActionType.NPDPolarity:
                    name = evt.On ? Resources.DetectorEvent_NegativePolarityOn : Resources.DetectorEvent_NegativePolarityOff;
                    break;
                case EventsMethod.DetectorEvent.ActionType.NPDSource:
                    name = string.Format(Resources.DetectorEvent_SourceCurrentValue, evt.NPDSourceCurrent);
                    break;
            }
            return name;
        }

        private string GetValveAction(EventsMethod.ValveOvenEvent evt)
        {
            string name = string.Empty;
            // Valve types other than the two listed yield an empty string.
            switch (evt.ValveType)
            {
                case ValveType.Switching:
                    name = evt.On ? Resources.RunTimeEvent_On : Resources.RunTimeEvent_Off;
                    break;
                case ValveType.AirActuatedSampleValve:
                    name = string.Format(Resources.ValveOvenEvent_Duration, evt.Duration.TotalMinutes);
                    break;
            }
            return name;
        }

        private string GetAuxCarrierAction(EventsMethod.AuxCarrierEvent evt)
        {
            string name = string.Empty;
            switch (evt.Action)
            {
                case EventsMethod.AuxCarrierEvent.ActionType.Onoff:
                    name = evt.On ? Resources.DetectorEvent_AuxCarrierEventOn : Resources.DetectorEvent_AuxCarrierEventOff;
                    break;
                case EventsMethod.AuxCarrierEvent.ActionType.Pressure:
                    // Replaces the resource's fixed zero-decimal format with PressureUnitsFormat
                    // and converts the pressure with ToUserPressure before formatting with the
                    // unit name.
                    name = string.Format(Resources.AuxCarrierEvent_Pressure.Replace(":F0", ":" + PressureUnitsFormat), ToUserPressure(evt.Pressure),
                                         PressureUnits.ToStringMsg());
                    break;
                case EventsMethod.AuxCarrierEvent.ActionType.Flow:
                    name = string.Format(Resources.AuxCarrierEvent_Flow, evt.Flow.MilPerMinute);
                    break;
            }
            return name;
        }
        #region IMethodEditorControl implementation

        /// <summary>
        /// The configuration is stored and the panels adjusted before the base class sees it.
        /// </summary>
        public override void SetConfig(HermesConfig config)
        {
            m_config = config;
            AdjustEventsVisibility();
            base.SetConfig(config);
        }

        public override void ShowMethod(HermesMethod method)
        {
            // Defaults are set before the events; the RunTimeEvents setter filters the events by
            // the same configuration flags.
            BeginInit();
            try
            {
                EventsMethod evtMethod = method.Events;
                ExternalEventDefaults = evtMethod.ExternalEventDefaults;
                ValveOvenEventDefaults = evtMethod.ValveOvenEventDefaults;
                RunTimeEvents = evtMethod.Events.ToArray();
            }
            finally
            {
                EndInit();
            }
        }

        public override bool CommitMethod(HermesMethod method)
        {
            // If Commit fails, the method is left untouched and false is returned.
            if (!Commit())
                return false;

            EventsMethod evtMethod = method.Events;
            evtMethod.ExternalEventDefaults = ExternalEventDefaults;
            evtMethod.ValveOvenEventDefaults = ValveOvenEventDefaults;
            // The method's event list is replaced wholesale by the list view's contents in
            // run-time order.
            evtMethod.Events.Clear();
            evtMethod.Events.AddRange(RunTimeEvents);

            return true;
        }

        #endregion
    }
}
