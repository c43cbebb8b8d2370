/*
 * Windows Forms dialog for GC maintenance. It shows live temperatures for the heated zones, lets
 * the user choose which zones to cool, starts or stops the cooldown, and lists, adds and deletes
 * maintenance log entries. Every call goes through the IMaintenanceControl passed to the
 * constructor. OnLoad takes one status poll, checks the boxes from the controller's current cool
 * mask, fills the log list and starts a 1000 ms timer; each tick polls again through
 * UpdateCooldown. The last polled status is kept in m_currStatus, and IsInMaintenance reads it to
 * decide both the button's action and whether the zone checkboxes are enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brimerel.GCMS.Data.InstTemplate;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;
using PhysicalQuantity = Brimerel.GCMS.Data.PhysicalQuantity;
namespace Brimerel.GCMS.Hermes.Controls.InstControl
{
    /// <summary>
    /// GC maintenance dialog.
    /// </summary>
    public class MaintenanceDlg : Form
    {
        /// <summary>
        /// Each value is a row index in tableLayoutPanel: InitializeComponent puts InletFront in
        /// row 0 through ValveOven2 in row 9, and HideRow casts the value straight to a row number,
        /// so reordering this enum hides the wrong rows.
        /// </summary>
        private enum CoolItemRow
        {
            InletFront,
            InletBack,
            DetectorFront,
            DetectorBack,
            DetectorAuxRight,
            DetectorAuxLeft,
            AuxControl1,
            AuxControl2,
            ValveOven1,
            ValveOven2
        }

        /// <summary>
        /// Front and Back index the status Inlets and Detectors arrays, and AuxRight (2) and
        /// AuxLeft (3) index Detectors only; these are array slots, not table rows
        /// (DetectorAuxRight is row 4).
        /// </summary>
        private const int Front = (int)CoolItemRow.InletFront;
        private const int Back = (int)CoolItemRow.InletBack;
        private const int AuxRight = 2;
        private const int AuxLeft = 3;
        /// <summary>
        /// Example: a Celsius value of 123.456 is shown as "123.5".
        /// </summary>
        private const string TemperatureFormat = "F1"; // One decimal place

        /// <summary>
        /// All ten cool checkboxes, so SetMaintenanceControls can enable or disable them together.
        /// </summary>
        private readonly CheckBox[] m_chkCoolItems;
        private readonly IMaintenanceControl m_control;
        /// <summary>
        /// Set after the first non-null status, so rows for absent zones are hidden only once and
        /// HideRow does not shrink the form again on later ticks.
        /// </summary>
        private bool m_initialized = false;
        /// <summary>
        /// Latest result of GetStatus, refreshed every tick; null when the controller returned no
        /// status, which makes IsInMaintenance false.
        /// </summary>
        private HermesStatus m_currStatus;
        #region Controls
        private IContainer components;
        private GroupBox grpCooldown;
        private Label label2;
        #endregion
        private Label lblDetectorAuxLeftTemperature;
        private Label lblDetectorFrontTemperature;
        private Label lblDetectorBackTemperature;
        private Label lblInletFrontTemperature;
        private Label lblDetectorAuxRightTemperature;
        private Label lblInletBackTemperature;
        private CheckBox chkCoolDetAuxLeft;
        private CheckBox chkCoolDetFront;
        private CheckBox chkCoolDetBack;
        private CheckBox chkCoolDetAuxRight;
        private CheckBox chkCoolInletFront;
        private CheckBox chkCoolInletBack;
        private Button btnStartStopCooldown;
        private Timer timer;
        private Label label9;
        private Label label8;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label4;
        private Button btnAddStandardEntry;
        private Label lblStatus;
        private TableLayoutPanel tableLayoutPanel;
        private CheckBox chkCoolAuxControl1;
        private Label lblAuxControl1Temperature;
        private Label label3;
        private CheckBox chkCoolAuxControl2;
        private Label lblAuxControl2Temperature;
        private Label label11;
        private CheckBox chkCoolValveOven1;
        private Label lblValveOven1Temperature;
        private Label label13;
        private CheckBox chkCoolValveOven2;
        private Label lblValveOven2Temperature;
        private Label label15;
        private ListView lvMaintenanceRecord;
        private ColumnHeader columnDateTime;
        private ColumnHeader columnDescription;
        private GroupBox grpMaintenanceRecord;
        private Button btnAddCustomEntry;
        private Button btnDelete;

        /// <summary>
        /// Construct a new <see cref="MaintenanceDlg"/>.
        /// </summary>
        /// <param name="control">GCMS controller</param>
        public MaintenanceDlg(IMaintenanceControl control)
        {
            // Must run before the checkbox array is built, otherwise the array would hold null
            // references.
            InitializeComponent();
            m_control = control;
            m_chkCoolItems = new []
            {
                chkCoolInletFront, chkCoolInletBack, chkCoolDetFront, chkCoolDetBack, chkCoolDetAuxRight,
                chkCoolDetAuxLeft, chkCoolAuxControl1, chkCoolAuxControl2, chkCoolValveOven1, chkCoolValveOven2
            };
            // Blanks the readings and shows the Unknown status until the first poll in OnLoad.
            ClearCooldown();
        }
        #region Save/Restore GUI values
        private bool IsInMaintenance
        {
            // True only for Maintenance or CryoMaint; with no status yet the dialog behaves as not
            // in maintenance.
            get { return m_currStatus != null && (m_currStatus.MainStatus == GCMainStatus.Maintenance || m_currStatus.MainStatus == GCMainStatus.CryoMaint); }
        }

        // Cooldown
        private bool CoolInletFront { get { return chkCoolInletFront.Checked; } set { chkCoolInletFront.Checked = value; } }
        /// <summary>
        /// The temperature properties are write-only and only format the actual value into their
        /// label.
        /// </summary>
        private PhysicalQuantity.Temperature InletFrontTemperature { set { lblInletFrontTemperature.Text = value.Celsius.ToString(TemperatureFormat); } }
        private bool CoolInletBack { get { return chkCoolInletBack.Checked; } set { chkCoolInletBack.Checked = value; } }
        private PhysicalQuantity.Temperature InletBackTemperature { set { lblInletBackTemperature.Text = value.Celsius.ToString(TemperatureFormat); } }
        private bool CoolDetectorFront { get { return chkCoolDetFront.Checked; } set { chkCoolDetFront.Checked = value; } }
        private PhysicalQuantity.Temperature DetectorFrontTemperature { set { lblDetectorFrontTemperature.Text = value.Celsius.ToString(TemperatureFormat); } }
        private bool CoolDetectorBack { get { return chkCoolDetBack.Checked; } set { chkCoolDetBack.Checked = value; } }
        private PhysicalQuantity.Temperature DetectorBackTemperature { set { lblDetectorBackTemperature.Text = value.Celsius.ToString(TemperatureFormat); } }
        private bool CoolDetectorAuxRight { get { return chkCoolDetAuxRight.Checked; } set { chkCoolDetAuxRight.Checked = value; } }
        private PhysicalQuantity.Temperature DetectorAuxRightTemperature { set { lblDetectorAuxRightTemperature.Text = value.Celsius.ToString(TemperatureFormat); } }
        private bool CoolDetectorAuxLeft { get { return chkCoolDetAuxLeft.Checked; } set { chkCoolDetAuxLeft.Checked = value; } }
        private PhysicalQuantity.Temperature DetectorAuxLeftTemperature { set { lblDetectorAuxLeftTemperature.Text = value.Celsius.ToString(TemperatureFormat); } }
        private bool CoolAuxControl1 { get { return chkCoolAuxControl1.Checked; } set { chkCoolAuxControl1.Checked = value; } }
        private PhysicalQuantity.Temperature AuxControl1Temperature { set { lblAuxControl1Temperature.Text = value.Celsius.ToString(TemperatureFormat); } }
        private bool CoolAuxControl2 { get { return chkCoolAuxControl2.Checked; } set { chkCoolAuxControl2.Checked = value; } }
        private PhysicalQuantity.Temperature AuxControl2Temperature { set { lblAuxControl2Temperature.Text = value.Celsius.ToString(TemperatureFormat); } }
        private bool CoolValveOven1 { get { return chkCoolValveOven1.Checked; } set { chkCoolValveOven1.Checked = value; } }
        private PhysicalQuantity.Temperature ValveOven1Temperature { set { lblValveOven1Temperature.Text = value.Celsius.ToString(TemperatureFormat); } }
        private bool CoolValveOven2 { get { return chkCoolValveOven2.Checked; } set { chkCoolValveOven2.Checked = value; } }
        private PhysicalQuantity.Temperature ValveOven2Temperature { set { lblValveOven2Temperature.Text = value.Celsius.ToString(TemperatureFormat); } }
        /// <summary>
        /// Colours the status label by maintenance mode: PaleGreen for CryoMaint, Pink for
        /// Maintenance, the default control colour for anything else.
        /// </summary>
        private GCMainStatus GCStatus
        {
            set
            {
                lblStatus.Text = value.ToStringMsg();
                if (value == GCMainStatus.CryoMaint)
                {
                    lblStatus.BackColor = Color.PaleGreen;
                }
                else if (value == GCMainStatus.Maintenance)
                {
                    lblStatus.BackColor = Color.Pink;
                }
                else
                {
                    lblStatus.BackColor = SystemColors.Control;
                }
            }
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Refresh the status page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Fires every 1000 ms while the dialog is open (started in OnLoad, stopped in
            // OnClosed).
            UpdateCooldown();
        }

        private void btnStartStopCooldown_Click(object sender, EventArgs e)
        {
            // The same button either stops or starts, chosen from the last polled status rather
            // than from the button text.
            if (IsInMaintenance)
            {
                if (!m_control.StopCooldown())
                {
                    MessageBox.Show(this, Resources.Error_StopCooldown, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                // Builds a flag mask from the checkboxes; e.g. only front inlet and back detector
                // checked gives InletFront | DetectorBack. If nothing is checked,
                // MaintenanceCool.None is sent.
                var cooled = MaintenanceCool.None;
                if (CoolInletFront)
                {
                    cooled |= MaintenanceCool.InletFront;
                }
                if (CoolInletBack)
                {
                    cooled |= MaintenanceCool.InletBack;
                }
                if (CoolDetectorFront)
                {
                    cooled |= MaintenanceCool.DetectorFront;
                }
                if (CoolDetectorBack)
                {
                    cooled |= MaintenanceCool.DetectorBack;
                }
                if (CoolDetectorAuxRight)
                {
                    cooled |= MaintenanceCool.DetectorAuxRight;
                }
                if (CoolDetectorAuxLeft)
                {
                    cooled |= MaintenanceCool.DetectorAuxLeft;
                }
                if (CoolAuxControl1)
                {
                    cooled |= MaintenanceCool.AuxControl1;
                }
                if (CoolAuxControl2)
                {
                    cooled |= MaintenanceCool.AuxControl2;
                }
                if (CoolValveOven1)
                {
                    cooled |= MaintenanceCool.ValveOven1;
                }
                if (CoolValveOven2)
                {
                    cooled |= MaintenanceCool.ValveOven2;
                }
                // A false return only shows an error; the checkbox choices are kept so the user
                // can retry.
                if (!m_control.StartCooldown(cooled))
                {
                    MessageBox.Show(this, Resources.Error_StartCooldown, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // Polls at once so the button text and checkbox enabling follow the new mode without
            // waiting for the next tick.
            UpdateCooldown();
        }

        private void lvMaintenanceRecord_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetDeleteButton();
        }

        private void btnAddStandardEntry_Click(object sender, EventArgs e)
        {
            // The child dialog copies this form's help button setting and forwards its help
            // requests to this form's HelpRequested handlers; using disposes it after the modal
            // call.
            using (var dlg = new MaintenanceLogAddStdEntryDlg(m_control))
            {
                dlg.HelpButton = HelpButton;
                dlg.HelpRequested += (sndr, hlpevent) => OnHelpRequested(hlpevent);
                dlg.ShowDialog(this);
            }
            // Reloads the list whatever the child dialog returned, so any entry it added appears.
            ShowMaintenanceRecord();
        }

        private void btnAddCustomEntry_Click(object sender, EventArgs e)
        {
            using (var dlg = new MaintenanceLogAddCustEntryDlg(m_control))
            {
                dlg.HelpButton = HelpButton;
                dlg.HelpRequested += (sndr, hlpevent) => OnHelpRequested(hlpevent);
                dlg.ShowDialog(this);
            }
            ShowMaintenanceRecord();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Holding Alt at click time switches from deleting the selection to clearing the whole
            // record.
            var deleteAll = (ModifierKeys & Keys.Alt) != 0;
            // With no Alt and no selection there is nothing to delete, so no prompt is shown.
            if (!deleteAll && lvMaintenanceRecord.SelectedItems.Count == 0)
            {
                return;
            }
            var msg = deleteAll ? Resources.Warn_MaintenanceDeleteAll : Resources.Warn_MaintenanceDeleteItem;
            if (MessageBox.Show(this, msg, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            if (deleteAll)
            {
                m_control.ClearMaintenanceRecord();
            }
            else
            {
                // Deletes the selected entries one at a time and stops at the first failure,
                // leaving the rest untried.
                foreach (ListViewItem item in lvMaintenanceRecord.SelectedItems)
                {
                    // The Tag is set in ShowMaintenanceRecord; an item whose Tag is not a
                    // MaintenanceEntry is skipped.
                    var entry = item.Tag as MaintenanceEntry;
                    if (entry != null)
                    {
                        // Standard and custom entries are deleted by their own index through
                        // separate controller calls.
                        var success = entry.IsStandardItem
                                          ? m_control.DeleteMaintenanceItem(entry.StandardItemIndex)
                                          : m_control.DeleteCustomMaintenanceItem(entry.CustomItemIndex);
                        if (!success)
                        {
                            MessageBox.Show(this, Resources.Error_MaintenanceDeleteItem, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        }
                    }
                }
            }
            // Reloads the list in every outcome, including a partial failure, so it shows what the
            // controller now holds.
            ShowMaintenanceRecord();
        }
        #endregion
        #region Window overrides
        /// <summary>
        /// Overridden OnLoad to start the timer
        /// </summary>
        /// <param name="e"> The <see cref="System.EventArgs"/> Event Args.</param>
        protected override void OnLoad(EventArgs e)
        {
            // The first poll runs before the timer starts so the labels, hidden rows and button
            // state are ready when the dialog appears.
            UpdateCooldown();
            // Checkboxes come from the controller's current cool mask, not from anything typed
            // earlier.
            ShowGCCoolZones();
            ShowMaintenanceRecord();
            timer.Start();
            base.OnLoad(e);
        }

        /// <summary>
        /// Overridden OnClosed to stop the timer
        /// </summary>
        /// <param name="e"> The <see cref="System.EventArgs"/> Event Args.</param>
        protected override void OnClosed(EventArgs e)
        {
            // Stops polling so no tick calls the controller after the dialog has closed.
            timer.Stop();
            base.OnClosed(e);
        }

        /// <summary>
        /// Allow wrapping to have a help button. This deals with canceling the event
        /// if it is handled.
        /// </summary>
        /// <param name="e">CancelEventArgs</param>
        protected override void OnHelpButtonClicked(CancelEventArgs e)
        {
            // Determine if the event has been handled or not.
            var hlpevent = new HelpEventArgs(Point.Empty);
            // Raises HelpRequested itself; if a handler marks it handled, the default help-button
            // behaviour is cancelled.
            OnHelpRequested(hlpevent);
            e.Cancel = hlpevent.Handled;
        }

        /// <summary>
        /// Process key before being sent to the control.
        /// </summary>
        /// <param name="m">Windows Message</param>
        /// <returns>true if the keystroke was handled.</returns>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            // Runs on each previewed key message so pressing or releasing Alt relabels the delete
            // button at once.
            SetDeleteButton();
            return base.ProcessKeyPreview(ref m);
        }
        #endregion
        #region Cooldown
        /// <summary>
        /// Hides every control in the row, sets the row height to zero and shrinks the form by the
        /// old height. Example: a 24-pixel row makes the form 24 pixels shorter.
        /// </summary>
        private void HideRow(CoolItemRow row)
        {
            var rowIndex = (int)row;
            // The float row height is converted to whole pixels; a row already at zero height is
            // left alone, so a repeated call does nothing.
            var height = Convert.ToInt32(tableLayoutPanel.RowStyles[rowIndex].Height);
            if (height > 0)
            {
                for (var columnIndex = 0; columnIndex < tableLayoutPanel.ColumnCount; columnIndex++)
                {
                    var control = tableLayoutPanel.GetControlFromPosition(columnIndex, rowIndex);
                    if (control != null)
                    {
                        control.Visible = false;
                    }
                }
                tableLayoutPanel.RowStyles[rowIndex].Height = 0;
                // The form shrinks only while the list view is taller than its minimum height (144
                // in InitializeComponent); otherwise only the row collapses.
                if (lvMaintenanceRecord.Height > lvMaintenanceRecord.MinimumSize.Height)
                {
                    Height -= height;
                }
            }
        }

        /// <summary>
        /// A null inlet, detector or auxiliary temperature entry means that zone is absent, and its
        /// row is hidden. It is called only from UpdateCooldown with m_currStatus, so status and
        /// m_currStatus are the same object here.
        /// </summary>
        private void InitializeCooldown(HermesStatus status)
        {
            if (status.Inlets[Front] == null)
            {
                HideRow(CoolItemRow.InletFront);
            }
            if (status.Inlets[Back] == null)
            {
                HideRow(CoolItemRow.InletBack);
            }
            if (status.Detectors[Front] == null)
            {
                HideRow(CoolItemRow.DetectorFront);
            }
            if (status.Detectors[Back] == null)
            {
                HideRow(CoolItemRow.DetectorBack);
            }
            if (status.Detectors[AuxRight] == null)
            {
                HideRow(CoolItemRow.DetectorAuxRight);
            }
            if (status.Detectors[AuxLeft] == null)
            {
                HideRow(CoolItemRow.DetectorAuxLeft);
            }
            if (m_currStatus.AuxTemperatures[0] == null)
            {
                HideRow(CoolItemRow.AuxControl1);
            }
            if (m_currStatus.AuxTemperatures[1] == null)
            {
                HideRow(CoolItemRow.AuxControl2);
            }
            if (m_currStatus.AuxTemperatures[2] == null)
            {
                HideRow(CoolItemRow.ValveOven1);
            }
            if (m_currStatus.AuxTemperatures[3] == null)
            {
                HideRow(CoolItemRow.ValveOven2);
            }
        }

        private void ShowGCCoolZones()
        {
            // Each box is checked when its flag is set in the mask; e.g. a mask of InletFront |
            // ValveOven2 checks only those two boxes.
            var cooled = m_control.GetMaintenanceCoolInfo();
            chkCoolInletFront.Checked = (cooled & MaintenanceCool.InletFront) != 0;
            chkCoolInletBack.Checked = (cooled & MaintenanceCool.InletBack) != 0;
            chkCoolDetFront.Checked = (cooled & MaintenanceCool.DetectorFront) != 0;
            chkCoolDetBack.Checked = (cooled & MaintenanceCool.DetectorBack) != 0;
            chkCoolDetAuxRight.Checked = (cooled & MaintenanceCool.DetectorAuxRight) != 0;
            chkCoolDetAuxLeft.Checked = (cooled & MaintenanceCool.DetectorAuxLeft) != 0;
            chkCoolAuxControl1.Checked = (cooled & MaintenanceCool.AuxControl1) != 0;
            chkCoolAuxControl2.Checked = (cooled & MaintenanceCool.AuxControl2) != 0;
            chkCoolValveOven1.Checked = (cooled & MaintenanceCool.ValveOven1) != 0;
            chkCoolValveOven2.Checked = (cooled & MaintenanceCool.ValveOven2) != 0;
        }

        /// <summary>
        /// Clears the readings and sets the status text to Unknown; it leaves the status colour,
        /// the checkboxes and the button as they were.
        /// </summary>
        private void ClearCooldown()
        {
            lblInletFrontTemperature.Text = string.Empty;
            lblInletBackTemperature.Text = string.Empty;
            lblDetectorFrontTemperature.Text = string.Empty;
            lblDetectorBackTemperature.Text = string.Empty;
            lblDetectorAuxRightTemperature.Text = string.Empty;
            lblDetectorAuxLeftTemperature.Text = string.Empty;
            lblAuxControl1Temperature.Text = string.Empty;
            lblAuxControl2Temperature.Text = string.Empty;
            lblValveOven1Temperature.Text = string.Empty;
            lblValveOven2Temperature.Text = string.Empty;
            lblStatus.Text = GCMainStatus.Unknown.ToStringMsg();
        }

        private void UpdateCooldown()
        {
            // Replaces the shared status on every call, including with null.
            m_currStatus = m_control.GetStatus();
            if (m_currStatus == null)
            {
                // Returns before SetMaintenanceControls, so the button text and checkbox enabling
                // keep their previous state while no status is available.
                ClearCooldown();
                return; // could not get status
            }

            // Hiding rows waits for the first non-null status, because it needs to know which
            // zones exist.
            if (!m_initialized)
            {
                InitializeCooldown(m_currStatus);
                m_initialized = true;
            }
            // Only present zones are written; a hidden row's label keeps its blank text.
            if (m_currStatus.Inlets[Front] != null)
            {
                InletFrontTemperature = m_currStatus.Inlets[Front].Temperature.Actual;
            }
            if (m_currStatus.Inlets[Back] != null)
            {
                InletBackTemperature = m_currStatus.Inlets[Back].Temperature.Actual;
            }
            if (m_currStatus.Detectors[Front] != null)
            {
                DetectorFrontTemperature = m_currStatus.Detectors[Front].Temperature.Actual;
            }
            if (m_currStatus.Detectors[Back] != null)
            {
                DetectorBackTemperature = m_currStatus.Detectors[Back].Temperature.Actual;
            }
            if (m_currStatus.Detectors[AuxRight] != null)
            {
                DetectorAuxRightTemperature = m_currStatus.Detectors[AuxRight].Temperature.Actual;
            }
            if (m_currStatus.Detectors[AuxLeft] != null)
            {
                DetectorAuxLeftTemperature = m_currStatus.Detectors[AuxLeft].Temperature.Actual;
            }
            if (m_currStatus.AuxTemperatures[0] != null)
            {
                AuxControl1Temperature = m_currStatus.AuxTemperatures[0].Actual;
            }
            if (m_currStatus.AuxTemperatures[1] != null)
            {
                AuxControl2Temperature = m_currStatus.AuxTemperatures[1].Actual;
            }
            if (m_currStatus.AuxTemperatures[2] != null)
            {
                ValveOven1Temperature = m_currStatus.AuxTemperatures[2].Actual;
            }
            if (m_currStatus.AuxTemperatures[3] != null)
            {
                ValveOven2Temperature = m_currStatus.AuxTemperatures[3].Actual;
            }
            GCStatus = m_currStatus.MainStatus;
            // Runs after GCStatus so the button and checkboxes follow the same status just
            // displayed.
            SetMaintenanceControls();
        }
        #endregion
        #region Maintenance Record
        private void ShowMaintenanceRecord()
        {
            // Redraw is suspended while the list is rebuilt; EndUpdate is needed on both exit
            // paths.
            lvMaintenanceRecord.BeginUpdate();
            lvMaintenanceRecord.Items.Clear();
            var items = m_control.GetMaintenanceRecord();
            // A null record leaves the list empty, and the delete button is not updated on this
            // path.
            if (items == null)
            {
                lvMaintenanceRecord.EndUpdate();
                return;
            }
            // Entries are listed in reverse of the order the controller returns them, so the last
            // one returned appears at the top.
            foreach (var entry in items.Reverse())
            {
                // "g" is the short date and short time pattern of the current culture.
                var strDate = entry.TimeStamp.ToString("g");
                // The entry is kept in Tag so btnDelete_Click can find its standard or custom
                // index.
                var lvi = new ListViewItem(new[] { strDate, entry.Description }) { Tag = entry };
                lvMaintenanceRecord.Items.Add(lvi);
            }
            lvMaintenanceRecord.EndUpdate();
            SetDeleteButton();
        }
        #endregion
        #region Set controls
        private void SetMaintenanceControls()
        {
            // In maintenance the button offers restoring temperatures; otherwise it offers
            // starting a cooldown.
            btnStartStopCooldown.Text  = IsInMaintenance ? Resources.Maintenance_RestoreTemperatures : Resources.Maintenance_StartCooldown;
            foreach (var cool in m_chkCoolItems)
            {
                // Zone choices are locked while a maintenance mode is active, because they are
                // read only when starting.
                cool.Enabled = !IsInMaintenance;
            }
        }

        /// <summary>
        /// With Alt held the button reads Delete All and is always enabled; without Alt it needs at
        /// least one selected entry.
        /// </summary>
        private void SetDeleteButton()
        {
            var deleteAll = (ModifierKeys & Keys.Alt) != 0;
            btnDelete.Text = deleteAll ? Resources.Maintenance_DeleteAll : Resources.Maintenance_Delete;
            btnDelete.Enabled = deleteAll || lvMaintenanceRecord.SelectedItems.Count > 0;
        }
        #endregion
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if disposing System resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container holds the timer, so disposing it also releases the timer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Designer InitializeComponent
        /// <summary>
        /// Component initialization.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MaintenanceDlg));
            grpCooldown = new GroupBox();
            tableLayoutPanel = new TableLayoutPanel();
            chkCoolInletFront = new CheckBox();
            label9 = new Label();
            lblInletFrontTemperature = new Label();
            label8 = new Label();
            lblDetectorAuxLeftTemperature = new Label();
            label4 = new Label();
            chkCoolDetAuxLeft = new CheckBox();
            label7 = new Label();
            chkCoolInletBack = new CheckBox();
            lblDetectorAuxRightTemperature = new Label();
            label6 = new Label();
            lblInletBackTemperature = new Label();
            chkCoolDetAuxRight = new CheckBox();
            lblDetectorBackTemperature = new Label();
            label5 = new Label();
            chkCoolDetFront = new CheckBox();
            lblDetectorFrontTemperature = new Label();
            chkCoolDetBack = new CheckBox();
            chkCoolAuxControl1 = new CheckBox();
            lblAuxControl1Temperature = new Label();
            label3 = new Label();
            chkCoolAuxControl2 = new CheckBox();
            lblAuxControl2Temperature = new Label();
            label11 = new Label();
            chkCoolValveOven1 = new CheckBox();
            lblValveOven1Temperature = new Label();
            label13 = new Label();
            chkCoolValveOven2 = new CheckBox();
            lblValveOven2Temperature = new Label();
            label15 = new Label();
            btnStartStopCooldown = new Button();
            lblStatus = new Label();
            label2 = new Label();
            timer = new Timer(components);
            btnAddStandardEntry = new Button();
            lvMaintenanceRecord = new ListView();
            columnDateTime = new ColumnHeader();
            columnDescription = new ColumnHeader();
            grpMaintenanceRecord = new GroupBox();
            btnDelete = new Button();
            btnAddCustomEntry = new Button();
            grpCooldown.SuspendLayout();
            tableLayoutPanel.SuspendLayout();
            grpMaintenanceRecord.SuspendLayout();
            SuspendLayout();
            // 
            // grpCooldown
            // 
            resources.ApplyResources(grpCooldown, "grpCooldown");
            grpCooldown.Controls.Add(tableLayoutPanel);
            grpCooldown.Controls.Add(btnStartStopCooldown);
            grpCooldown.Controls.Add(lblStatus);
            grpCooldown.Controls.Add(label2);
            grpCooldown.Name = "grpCooldown";
            grpCooldown.TabStop = false;
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
            tableLayoutPanel.Controls.Add(chkCoolInletFront, 0, 0);
            tableLayoutPanel.Controls.Add(label9, 2, 5);
            tableLayoutPanel.Controls.Add(lblInletFrontTemperature, 1, 0);
            tableLayoutPanel.Controls.Add(label8, 2, 4);
            tableLayoutPanel.Controls.Add(lblDetectorAuxLeftTemperature, 1, 5);
            tableLayoutPanel.Controls.Add(label4, 2, 0);
            tableLayoutPanel.Controls.Add(chkCoolDetAuxLeft, 0, 5);
            tableLayoutPanel.Controls.Add(label7, 2, 3);
            tableLayoutPanel.Controls.Add(chkCoolInletBack, 0, 1);
            tableLayoutPanel.Controls.Add(lblDetectorAuxRightTemperature, 1, 4);
            tableLayoutPanel.Controls.Add(label6, 2, 2);
            tableLayoutPanel.Controls.Add(lblInletBackTemperature, 1, 1);
            tableLayoutPanel.Controls.Add(chkCoolDetAuxRight, 0, 4);
            tableLayoutPanel.Controls.Add(lblDetectorBackTemperature, 1, 3);
            tableLayoutPanel.Controls.Add(label5, 2, 1);
            tableLayoutPanel.Controls.Add(chkCoolDetFront, 0, 2);
            tableLayoutPanel.Controls.Add(lblDetectorFrontTemperature, 1, 2);
            tableLayoutPanel.Controls.Add(chkCoolDetBack, 0, 3);
            tableLayoutPanel.Controls.Add(chkCoolAuxControl1, 0, 6);
            tableLayoutPanel.Controls.Add(lblAuxControl1Temperature, 1, 6);
            tableLayoutPanel.Controls.Add(label3, 2, 6);
            tableLayoutPanel.Controls.Add(chkCoolAuxControl2, 0, 7);
            tableLayoutPanel.Controls.Add(lblAuxControl2Temperature, 1, 7);
            tableLayoutPanel.Controls.Add(label11, 2, 7);
            tableLayoutPanel.Controls.Add(chkCoolValveOven1, 0, 8);
            tableLayoutPanel.Controls.Add(lblValveOven1Temperature, 1, 8);
            tableLayoutPanel.Controls.Add(label13, 2, 8);
            tableLayoutPanel.Controls.Add(chkCoolValveOven2, 0, 9);
            tableLayoutPanel.Controls.Add(lblValveOven2Temperature, 1, 9);
            tableLayoutPanel.Controls.Add(label15, 2, 9);
            tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // chkCoolInletFront
            // 
            resources.ApplyResources(chkCoolInletFront, "chkCoolInletFront");
            chkCoolInletFront.Name = "chkCoolInletFront";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // lblInletFrontTemperature
            // 
            lblInletFrontTemperature.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(lblInletFrontTemperature, "lblInletFrontTemperature");
            lblInletFrontTemperature.Name = "lblInletFrontTemperature";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // lblDetectorAuxLeftTemperature
            // 
            resources.ApplyResources(lblDetectorAuxLeftTemperature, "lblDetectorAuxLeftTemperature");
            lblDetectorAuxLeftTemperature.BorderStyle = BorderStyle.Fixed3D;
            lblDetectorAuxLeftTemperature.Name = "lblDetectorAuxLeftTemperature";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // chkCoolDetAuxLeft
            // 
            resources.ApplyResources(chkCoolDetAuxLeft, "chkCoolDetAuxLeft");
            chkCoolDetAuxLeft.Name = "chkCoolDetAuxLeft";
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // chkCoolInletBack
            // 
            resources.ApplyResources(chkCoolInletBack, "chkCoolInletBack");
            chkCoolInletBack.Name = "chkCoolInletBack";
            // 
            // lblDetectorAuxRightTemperature
            // 
            lblDetectorAuxRightTemperature.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(lblDetectorAuxRightTemperature, "lblDetectorAuxRightTemperature");
            lblDetectorAuxRightTemperature.Name = "lblDetectorAuxRightTemperature";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // lblInletBackTemperature
            // 
            lblInletBackTemperature.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(lblInletBackTemperature, "lblInletBackTemperature");
            lblInletBackTemperature.Name = "lblInletBackTemperature";
            // 
            // chkCoolDetAuxRight
            // 
            resources.ApplyResources(chkCoolDetAuxRight, "chkCoolDetAuxRight");
            chkCoolDetAuxRight.Name = "chkCoolDetAuxRight";
            // 
            // lblDetectorBackTemperature
            // 
            lblDetectorBackTemperature.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(lblDetectorBackTemperature, "lblDetectorBackTemperature");
            lblDetectorBackTemperature.Name = "lblDetectorBackTemperature";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // chkCoolDetFront
            // 
            resources.ApplyResources(chkCoolDetFront, "chkCoolDetFront");
            chkCoolDetFront.Name = "chkCoolDetFront";
            // 
            // lblDetectorFrontTemperature
            // 
            lblDetectorFrontTemperature.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(lblDetectorFrontTemperature, "lblDetectorFrontTemperature");
            lblDetectorFrontTemperature.Name = "lblDetectorFrontTemperature";
            // 
            // chkCoolDetBack
            // 
            resources.ApplyResources(chkCoolDetBack, "chkCoolDetBack");
            chkCoolDetBack.Name = "chkCoolDetBack";
            // 
            // chkCoolAuxControl1
            // 
            resources.ApplyResources(chkCoolAuxControl1, "chkCoolAuxControl1");
            chkCoolAuxControl1.Name = "chkCoolAuxControl1";
            // 
            // lblAuxControl1Temperature
            // 
            resources.ApplyResources(lblAuxControl1Temperature, "lblAuxControl1Temperature");
            lblAuxControl1Temperature.BorderStyle = BorderStyle.Fixed3D;
            lblAuxControl1Temperature.Name = "lblAuxControl1Temperature";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // chkCoolAuxControl2
            // 
            resources.ApplyResources(chkCoolAuxControl2, "chkCoolAuxControl2");
            chkCoolAuxControl2.Name = "chkCoolAuxControl2";
            // 
            // lblAuxControl2Temperature
            // 
            resources.ApplyResources(lblAuxControl2Temperature, "lblAuxControl2Temperature");
            lblAuxControl2Temperature.BorderStyle = BorderStyle.Fixed3D;
            lblAuxControl2Temperature.Name = "lblAuxControl2Temperature";
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // chkCoolValveOven1
            // 
            resources.ApplyResources(chkCoolValveOven1, "chkCoolValveOven1");
            chkCoolValveOven1.Name = "chkCoolValveOven1";
            // 
            // lblValveOven1Temperature
            // 
            resources.ApplyResources(lblValveOven1Temperature, "lblValveOven1Temperature");
            lblValveOven1Temperature.BorderStyle = BorderStyle.Fixed3D;
            lblValveOven1Temperature.Name = "lblValveOven1Temperature";
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // chkCoolValveOven2
            // 
            resources.ApplyResources(chkCoolValveOven2, "chkCoolValveOven2");
            chkCoolValveOven2.Name = "chkCoolValveOven2";
            // 
            // lblValveOven2Temperature
            // 
            resources.ApplyResources(lblValveOven2Temperature, "lblValveOven2Temperature");
            lblValveOven2Temperature.BorderStyle = BorderStyle.Fixed3D;
            lblValveOven2Temperature.Name = "lblValveOven2Temperature";
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // btnStartStopCooldown
            // 
            resources.ApplyResources(btnStartStopCooldown, "btnStartStopCooldown");
            btnStartStopCooldown.Name = "btnStartStopCooldown";
            btnStartStopCooldown.Click += btnStartStopCooldown_Click;
            // 
            // lblStatus
            // 
            resources.ApplyResources(lblStatus, "lblStatus");
            lblStatus.AutoEllipsis = true;
            lblStatus.BorderStyle = BorderStyle.Fixed3D;
            lblStatus.Name = "lblStatus";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // timer
            // 
            timer.Interval = 1000;
            timer.Tick += timer_Tick;
            // 
            // btnAddStandardEntry
            // 
            resources.ApplyResources(btnAddStandardEntry, "btnAddStandardEntry");
            btnAddStandardEntry.Name = "btnAddStandardEntry";
            btnAddStandardEntry.Click += btnAddStandardEntry_Click;
            // 
            // lvMaintenanceRecord
            // 
            resources.ApplyResources(lvMaintenanceRecord, "lvMaintenanceRecord");
            lvMaintenanceRecord.Columns.AddRange(new[] { columnDateTime, columnDescription });
            lvMaintenanceRecord.FullRowSelect = true;
            lvMaintenanceRecord.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvMaintenanceRecord.HideSelection = false;
            lvMaintenanceRecord.MinimumSize = new Size(336, 144);
            lvMaintenanceRecord.Name = "lvMaintenanceRecord";
            lvMaintenanceRecord.UseCompatibleStateImageBehavior = false;
            lvMaintenanceRecord.View = View.Details;
            lvMaintenanceRecord.SelectedIndexChanged += lvMaintenanceRecord_SelectedIndexChanged;
            // 
            // columnDateTime
            // 
            resources.ApplyResources(columnDateTime, "columnDateTime");
            // 
            // columnDescription
            // 
            resources.ApplyResources(columnDescription, "columnDescription");
            // 
            // grpMaintenanceRecord
            // 
            resources.ApplyResources(grpMaintenanceRecord, "grpMaintenanceRecord");
            grpMaintenanceRecord.Controls.Add(lvMaintenanceRecord);
            grpMaintenanceRecord.Controls.Add(btnDelete);
            grpMaintenanceRecord.Controls.Add(btnAddCustomEntry);
            grpMaintenanceRecord.Controls.Add(btnAddStandardEntry);
            grpMaintenanceRecord.Name = "grpMaintenanceRecord";
            grpMaintenanceRecord.TabStop = false;
            // 
            // btnDelete
            // 
            resources.ApplyResources(btnDelete, "btnDelete");
            btnDelete.Name = "btnDelete";
            btnDelete.Click += btnDelete_Click;
            // 
            // btnAddCustomEntry
            // 
            resources.ApplyResources(btnAddCustomEntry, "btnAddCustomEntry");
            btnAddCustomEntry.Name = "btnAddCustomEntry";
            btnAddCustomEntry.Click += btnAddCustomEntry_Click;
            // 
            // MaintenanceDlg
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(grpMaintenanceRecord);
            Controls.Add(grpCooldown);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MaintenanceDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            grpCooldown.ResumeLayout(false);
            tableLayoutPanel.ResumeLayout(false);
            grpMaintenanceRecord.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
