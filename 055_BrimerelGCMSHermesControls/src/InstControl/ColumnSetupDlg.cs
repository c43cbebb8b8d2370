using System;
using System.Windows.Forms;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes.Controls.InstControl
{
    public class ColumnSetupDlg : Form
    {
        private const double MinColumnLength = 0.01;
        private const double MaxColumnLength = 200;

        private const double MinColumnID = 0.05;
        private const double MaxColumnID = 0.999;

        private const double MinFilmThickness = 0;
        private const double MaxFilmThickness = 20;

        private const double MinPrePostColumnLength = 0.01;
        private const double MaxPrePostColumnLength = 200;

        private const double MinPrePostColumnID = 0.05;
        private const double MaxPrePostColumnID = 0.999;

        #region Fields

        private readonly IColumnEvalControl m_instControl;

        #endregion

        #region Constructors

        public ColumnSetupDlg(IColumnEvalControl instControl)
        {
            InitializeComponent();

            m_instControl = instControl;

            cboInlet.Items.Clear();
            if (m_instControl.HasFrontInlet)
                cboInlet.Items.Add(new InletLocationItem(InletLocation.Front));
            if (m_instControl.HasBackInlet)
                cboInlet.Items.Add(new InletLocationItem(InletLocation.Back));
            if (m_instControl.HasAuxCarrierModule1)
            {
                cboInlet.Items.Add(new InletLocationItem(InletLocation.AuxModule1_Front));
                cboInlet.Items.Add(new InletLocationItem(InletLocation.AuxModule1_Middle));
                cboInlet.Items.Add(new InletLocationItem(InletLocation.AuxModule1_Rear));
            }
            if (m_instControl.HasAuxCarrierModule2)
            {
                cboInlet.Items.Add(new InletLocationItem(InletLocation.AuxModule2_Front));
                cboInlet.Items.Add(new InletLocationItem(InletLocation.AuxModule2_Middle));
                cboInlet.Items.Add(new InletLocationItem(InletLocation.AuxModule2_Rear));
            }
            // Assigning a value that matches no item makes the setter fall back to the first inlet
            // in the list, or to no selection when the instrument reports no inlets. Setting the
            // selection raises SelectedIndexChanged, which loads that inlet's setup from the
            // instrument.
            InletLocation = 0;

            ColumnLocation = 0;

            // Assumes the first entry of cboUseColumnID means "stated", matching the enum's order.
            UseColumnID = UseColumnIDType.Stated;

            // Loading values into the text boxes raises TextChanged, which sets IsModified, so the
            // flag is cleared last so that a freshly opened dialog never counts as edited.
            IsModified = false;
        }

        #endregion

        #region Properties

        private bool IsModified { get; set; }

        /// <summary>
        /// Get/Set the inlet currently selected on the form.
        /// </summary>
        private InletLocation InletLocation
        {
            get
            {
                // When nothing is selected this falls back to the front inlet, even if the
                // instrument has no front inlet.
                InletLocationItem item = cboInlet.SelectedItem as InletLocationItem;
                return item != null ? item.Location : InletLocation.Front;
            }
            set
            {
                foreach (InletLocationItem item in cboInlet.Items)
                {
                    if (item.Location == value)
                    {
                        cboInlet.SelectedItem = item;
                        return;
                    }
                }
                cboInlet.SelectedIndex = cboInlet.Items.Count > 0 ? 0 : -1;
            }
        }

        /// <summary>
        /// Get/Set the column location currently selected on the form.
        /// </summary>
        private ColumnLocation ColumnLocation
        {
            // Relies on the items in cboLocation being listed in the same order as the
            // ColumnLocation enum values; returns -1 cast to the enum when nothing is selected.
            get { return (ColumnLocation)cboLocation.SelectedIndex; }
            set
            {
                int index = (int) value;
                // Values outside the three combo items fall back to the first item instead of
                // throwing.
                if (index < 0 || index >= cboLocation.Items.Count)
                    index = 0;
                cboLocation.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Get/Set the column length currently stated on the form.
        /// </summary>
        private Length ColumnLength
        {
            get { return Length.FromMeters(txtColumnLength.Value); }
            set { txtColumnLength.Value = value.Meters; }
        }

        /// <summary>
        /// Get/Set the column ID currently stated on the form.
        /// </summary>
        private Length ColumnID
        {
            get { return Length.FromMillimeters(txtColumnID.Value); }
            set { txtColumnID.Value = value.Millimeters; }
        }

        /// <summary>
        /// Get/Set the film thickness currently stated on the form.
        /// </summary>
        private Length FilmThickness
        {
            get { return Length.FromMicrometers(txtFilmThickness.Value); }
            set { txtFilmThickness.Value = value.Micrometers; }
        }

        /// <summary>
        /// Get/Set the column description currently stated on the form.
        /// </summary>
        private string ColumnDescription
        {
            get { return txtColumnDescription.Text; }
            set { txtColumnDescription.Text = value; }
        }

        /// <summary>
        /// Get/Set the value of the user choice of whether to use the pre column.
        /// </summary>
        private bool UsePreColumn
        {
            get { return chkUsePreColumn.Checked; }
            set { chkUsePreColumn.Checked = value; }
        }

        /// <summary>
        /// Get/Set the pre column length currently stated on the form.
        /// </summary>
        private Length PreColumnLength
        {
            get { return Length.FromMeters(txtPreColumnLength.Value); }
            set { txtPreColumnLength.Value = value.Meters; }
        }

        /// <summary>
        /// Get/Set the pre column ID currently stated on the form.
        /// </summary>
        private Length PreColumnID
        {
            get { return Length.FromMillimeters(txtPreColumnID.Value); }
            set { txtPreColumnID.Value = value.Millimeters; }
        }

        /// <summary>
        /// Get/Set the value of the user choice of whether to use the post column.
        /// </summary>
        private bool UsePostColumn
        {
            get { return chkUsePostColumn.Checked; }
            set { chkUsePostColumn.Checked = value; }
        }

        /// <summary>
        /// Get/Set the post column length currently stated on the form.
        /// </summary>
        private Length PostColumnLength
        {
            get { return Length.FromMeters(txtPostColumnLength.Value); }
            set { txtPostColumnLength.Value = value.Meters; }
        }

        /// <summary>
        /// Get/Set the post column ID currently stated on the form.
        /// </summary>
        private Length PostColumnID
        {
            get { return Length.FromMillimeters(txtPostColumnID.Value); }
            set { txtPostColumnID.Value = value.Millimeters; }
        }

        /// <summary>
        /// Set the measured column ID currently stated on the form.
        /// </summary>
        private Length MeasuredColumnID
        {
            // A measured ID of zero or less means no measurement has been taken, so the
            // placeholder text is shown. The number is formatted with the stated-ID box's format,
            // e.g. 0.2503 mm is shown as "0.250" with "F3".
            set { lblMeasuredColumnID.Text = value.Millimeters > 0 ? value.Millimeters.ToString(txtColumnID.Format) : Properties.Resources.ColumnEval_NoMeasuredID; }
        }

        /// <summary>
        /// Get/Set the choice of column ID (stated or measured) currently stated on the form.
        /// </summary>
        private UseColumnIDType UseColumnID
        {
            // The cast depends on the combo items being in the enum's order: index 0 is Stated and
            // index 1 is Measured.
            get { return (UseColumnIDType) cboUseColumnID.SelectedIndex; }
            set { cboUseColumnID.SelectedIndex = (int) value; }
        }

        private enum UseColumnIDType
        {
            Stated,
            Measured
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Event handler for when the user has changed a value on the dialog, so that the
        /// "IsModified" flag is set.
        /// </summary>
        /// <param name="sender">typical sender parameter</param>
        /// <param name="e">typical event parameter</param>
        private void ctrl_ValueChanged(object sender, EventArgs e)
        {
            IsModified = true;
        }

        private bool m_inletChanging;
        private InletLocation m_prevInletLocation;

        /// <summary>
        /// Event handler for when the user has changed the inlet selection.  Also
        /// updates the form's enabled state for some controls.
        /// </summary>
        /// <param name="sender">typical sender parameter</param>
        /// <param name="e">typical event parameter</param>
        private void cboInlet_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reentrancy guard: reverting the selection below raises SelectedIndexChanged again,
            // and without this check the revert would prompt the user a second time and reload the
            // setup.
            if (m_inletChanging)
                return;

            // if user has modified the column setup, but not committed it yet,
            // confirm that they really want to change inlets and that we should act
            // like they never modified the setup initially.
            if (IsModified && MessageBox.Show(this, Properties.Resources.Warn_ColumnSetupChanged, Text,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                // The guard flag is set around the revert so the nested SelectedIndexChanged is
                // ignored; m_prevInletLocation is not updated, so the dialog stays on the inlet
                // whose unsaved edits the user chose to keep.
                m_inletChanging = true;
                InletLocation = m_prevInletLocation;
                m_inletChanging = false;
                return;
            }

            // UpdateInfo overwrites every field from the instrument and clears IsModified, so any
            // uncommitted edits for the previous inlet are discarded here.
            UpdateInfo();

            // Only the front and back inlets allow a measured column ID and have a fixed column
            // location; aux module inlets get an editable location and are forced back to the
            // stated ID, because MeasureColumnID refuses any other inlet.
            bool frontOrBack = InletLocation == InletLocation.Front || InletLocation == InletLocation.Back;
            cboLocation.Enabled = !frontOrBack;
            pnlMeasureID.Enabled = frontOrBack;
            if (!frontOrBack)
                UseColumnID = UseColumnIDType.Stated;

            // Recorded only after a change is accepted, so a declined change can restore the last
            // accepted inlet.
            m_prevInletLocation = InletLocation;
        }

        /// <summary>
        /// Event handler for when the user has clicked on the pre-column checkbox.  Also
        /// updates the form's enabled state for some controls.
        /// </summary>
        /// <param name="sender">typical sender parameter</param>
        /// <param name="e">typical event parameter</param>
        private void chkUsePreColumn_CheckedChanged(object sender, EventArgs e)
        {
            // Only the enabled state changes; the pre-column values are still sent to the
            // instrument together with the UsePreColumn flag.
            bool enabled = chkUsePreColumn.Checked;
            txtPreColumnLength.Enabled = enabled;
            txtPreColumnID.Enabled = enabled;

            IsModified = true;
        }

        /// <summary>
        /// Event handler for when the user has clicked on the post-column checkbox.  Also
        /// updates the form's enabled state for some controls.
        /// </summary>
        /// <param name="sender">typical sender parameter</param>
        /// <param name="e">typical event parameter</param>
        private void chkUsePostColumn_CheckedChanged(object sender, EventArgs e)
        {
            // Only the enabled state changes; the post-column values are still sent to the
            // instrument together with the UsePostColumn flag.
            bool enabled = chkUsePostColumn.Checked;
            txtPostColumnLength.Enabled = enabled;
            txtPostColumnID.Enabled = enabled;

            IsModified = true;
        }

        /// <summary>
        /// Event handler for when the user has clicked the "measure column ID" button.
        /// </summary>
        /// <param name="sender">typical sender parameter</param>
        /// <param name="e">typical event parameter</param>
        private void btnMeasureColumnID_Click(object sender, EventArgs e)
        {
            MeasureColumnID();
        }

        /// <summary>
        /// Event handler for when the user has clicked the "Apply" button.
        /// </summary>
        /// <param name="sender">typical sender parameter</param>
        /// <param name="e">typical event parameter</param>
        private void btnApply_Click(object sender, EventArgs e)
        {
            SendColumnInfo();
        }

        /// <summary>
        /// Event handler for when a text box has been validated, which may mean some actions
        /// to do to the visual appearance of the box to indicate an error.
        /// </summary>
        /// <param name="sender">typical sender parameter</param>
        /// <param name="e">typical event parameter</param>
        private void txtBox_Validated(object sender, EventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            // Validated runs only when Validating was not cancelled, so clearing the error here
            // removes the marker once the value is back in range.
            if (txtBox != null)
                errorProvider.SetError(txtBox, string.Empty);
        }

        /// <summary>
        /// Event handler for when the column length text box is about to lose focus.
        /// </summary>
        /// <param name="sender">typical sender parameter</param>
        /// <param name="e">typical event parameter</param>
        private void txtColumnLength_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps the focus in the box until the value is in range; btnClose sets
            // CausesValidation to false so the dialog can still be closed.
            if (!ValidateValue(ColumnLength.Meters, MinColumnLength, MaxColumnLength, txtColumnLength, Properties.Resources.ValidateError_ColumnLength))
                e.Cancel = true;
        }

        /// <summary>
        /// Event handler for when the column ID text box is about to lose focus.
        /// </summary>
        /// <param name="sender">typical sender parameter</param>
        /// <param name="e">typical event parameter</param>
        private void txtColumnID_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(ColumnID.Millimeters, MinColumnID, MaxColumnID, txtColumnID, Properties.Resources.ValidateError_ColumnID))
                e.Cancel = true;
        }

        /// <summary>
        /// Event handler for when the film thickness text box is about to lose focus.
        /// </summary>
        /// <param name="sender">typical sender parameter</param>
        /// <param name="e">typical event parameter</param>
        private void txtFilmThickness_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The minimum film thickness is zero, so a column with no film passes.
            if (!ValidateValue(FilmThickness.Micrometers, MinFilmThickness, MaxFilmThickness, txtFilmThickness, Properties.Resources.ValidateError_FilmThickness))
                e.Cancel = true;
        }

        /// <summary>
        /// Event handler for when the pre-column length text box is about to lose focus.
        /// </summary>
        /// <param name="sender">typical sender parameter</param>
        /// <param name="e">typical event parameter</param>
        private void txtPreColumnLength_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(PreColumnLength.Meters, MinPrePostColumnLength, MaxPrePostColumnLength, txtPreColumnLength, Properties.Resources.ValidateError_PreColumnLength))
                e.Cancel = true;
        }

        /// <summary>
        /// Event handler for when the pre-column ID text box is about to lose focus.
        /// </summary>
        /// <param name="sender">typical sender parameter</param>
        /// <param name="e">typical event parameter</param>
        private void txtPreColumnID_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(PreColumnID.Millimeters, MinPrePostColumnID, MaxPrePostColumnID, txtPreColumnID, Properties.Resources.ValidateError_PreColumnID))
                e.Cancel = true;
        }

        /// <summary>
        /// Event handler for when the post-column length text box is about to lose focus.
        /// </summary>
        /// <param name="sender">typical sender parameter</param>
        /// <param name="e">typical event parameter</param>
        private void txtPostColumnLength_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(PostColumnLength.Meters, MinPrePostColumnLength, MaxPrePostColumnLength, txtPostColumnLength, Properties.Resources.ValidateError_PostColumnLength))
                e.Cancel = true;
        }

        /// <summary>
        /// Event handler for when the post-column ID text box is about to lose focus.
        /// </summary>
        /// <param name="sender">typical sender parameter</param>
        /// <param name="e">typical event parameter</param>
        private void txtPostColumnID_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(PostColumnID.Millimeters, MinPrePostColumnID, MaxPrePostColumnID, txtPostColumnID, Properties.Resources.ValidateError_PostColumnID))
                e.Cancel = true;
        }

        ///<summary>
        ///Raises the <see cref="E:System.Windows.Forms.Form.HelpButtonClicked"></see> event.
        ///</summary>
        ///
        ///<param name="e">A <see cref="T:System.ComponentModel.CancelEventArgs"></see> that contains the event data.</param>
        protected override void OnHelpButtonClicked(System.ComponentModel.CancelEventArgs e)
        {
            // The help button is routed through the HelpRequested event, and closing is cancelled
            // only when a handler marks the request as handled.
            HelpEventArgs arg = new HelpEventArgs(System.Drawing.Point.Empty);
            OnHelpRequested(arg);
            e.Cancel = arg.Handled;
        }

        #endregion

        #region Private/Protected members

        /// <summary>
        /// Validate one of the user-input values in a text box, flagging if it is outside its
        /// valid range.
        /// </summary>
        /// <param name="value">value typed in</param>
        /// <param name="min">minimum allowed value</param>
        /// <param name="max">maximum allowed value</param>
        /// <param name="txtBox">text box containing the value</param>
        /// <param name="msg">message to apply to the error provider on a validation failure</param>
        /// <returns>true if the value is valid</returns>
        private bool ValidateValue(double value, double min, double max, TextBox txtBox, string msg)
        {
            // Both bounds are inclusive, e.g. column length accepts 0.01 through 200 m. A NaN
            // value fails both comparisons and is rejected.
            if (value >= min && value <= max)
                return true;

            // The resource message is expected to contain {0} and {1} placeholders for the minimum
            // and maximum values.
            errorProvider.SetError(txtBox, string.Format(msg, min, max));
            return false;
        }

        /// <summary>
        /// Update the information stated on the form by querying the instrument for its
        /// column setup (which was previously set/obtained by the ICP).
        /// </summary>
        private void UpdateInfo()
        {
            ColumnInfo columnInfo = m_instControl.GetColumnInfo(InletLocation);
            // If the instrument has no setup for this inlet, the form keeps its current values and
            // IsModified is left unchanged.
            if (columnInfo == null)
                return;

            // The column location is loaded first, so the TextChanged events raised by the
            // following assignments mark the form as modified until the final reset.
            ColumnLocation = columnInfo.ColumnLocation;
            ColumnLength = columnInfo.ColumnLength;
            ColumnID = columnInfo.ColumnID;
            FilmThickness = columnInfo.FilmThickness;
            ColumnDescription = columnInfo.ColumnDescription;
            UsePreColumn = columnInfo.UsePreColumn;
            PreColumnLength = columnInfo.PreColumnLength;
            PreColumnID = columnInfo.PreColumnID;
            UsePostColumn = columnInfo.UsePostColumn;
            PostColumnLength = columnInfo.PostColumnLength;
            PostColumnID = columnInfo.PostColumnID;
            MeasuredColumnID = columnInfo.MeasuredColumnID;

            // Cleared after every field is loaded, because each assignment above raises the change
            // handlers.
            IsModified = false;
        }

        /// <summary>
        /// Perform the sequence for measuring the column ID:
        /// - Start a column eval on the instrument.
        /// - Wait until the capacity (and flow) tolerances are met.
        /// - Prompt the user to enter a measured flow (done by closing the first dialog and opening
        ///   another).
        /// - Send the measured flow to the instrument.
        /// - Update the measured column ID stated on the form.
        /// </summary>
        private void MeasureColumnID()
        {
            InletLocation inletLoc = InletLocation;
            // Only the front and back inlets support measurement; this matches the panel that is
            // enabled in cboInlet_SelectedIndexChanged.
            if (inletLoc != InletLocation.Front && inletLoc != InletLocation.Back)
                return;

            ColumnEvalStatus status;
            using (ColumnEvalWaitDlg frm = new ColumnEvalWaitDlg(inletLoc, m_instControl))
            {
                // Cancelling the wait dialog is treated as a stopped evaluation, so it reports the
                // same message as an evaluation the instrument stopped.
                if (frm.ShowDialog(this) == DialogResult.Cancel)
                    status = ColumnEvalStatus.Stopped;
                else
                    status = frm.Status;
            }

            if (status != ColumnEvalStatus.StatusOK)
            {
                string msg;
                switch (status)
                {
                    case ColumnEvalStatus.Idle:
                        msg = Properties.Resources.ColumnEval_Idle;
                        break;
                    case ColumnEvalStatus.FlowLow:
                        msg = Properties.Resources.ColumnEval_FlowLow;
                        break;
                    case ColumnEvalStatus.FlowHigh:
                        msg = Properties.Resources.ColumnEval_FlowHigh;
                        break;
                    case ColumnEvalStatus.Stopped:
                        msg = Properties.Resources.ColumnEval_Stopped;
                        break;
                    case ColumnEvalStatus.CannotStart:
                        msg = Properties.Resources.ColumnEval_CannotStart;
                        break;
                    case ColumnEvalStatus.PressureNotReached:
                        msg = Properties.Resources.ColumnEval_PressureNotReached;
                        break;
                    case ColumnEvalStatus.Timeout:
                        msg = Properties.Resources.ColumnEval_Timeout;
                        break;
                    default:
                        // Status values with no message of their own are shown by their numeric
                        // value so they can still be identified.
                        msg = string.Format(Properties.Resources.ColumnEval_UnknownStatus, (int)status);
                        break;
                }

                MessageBox.Show(this, msg, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // No StopColumnEval call is made on this path, unlike when the user cancels the
                // flow entry below.
                return;
            }

            VolumeFlow measuredFlow;
            using (ColumnEvalFlowDlg frm = new ColumnEvalFlowDlg())
            {
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    // The evaluation was already running when the user declined to enter a flow,
                    // so it is stopped explicitly so the instrument does not stay in evaluation.
                    m_instControl.StopColumnEval(inletLoc);
                    return;
                }
                measuredFlow = frm.MeasuredFlow;
            }

            m_instControl.SendMeasuredFlow(inletLoc, measuredFlow);

            // Wait - without this pause, setting a proper ID (only done when committing the 
            // setup) may fail because the GC will have gone not-ready (because querying the
            // GC status for configuration changes affects the high level GC/system status).
            System.Threading.Thread.Sleep(100);

            // Reloads every field from the instrument to show the new measured ID; this also
            // discards any unsaved edits on the form.
            UpdateInfo();
        }

        /// <summary>
        /// Upload the desired column setup back to the instrument.
        /// </summary>
        private void SendColumnInfo()
        {
            InletLocation inletLoc = InletLocation;
            Length columnID;
            // The measured ID is read again from the instrument instead of from the label, so the
            // label's formatting and rounding never affect the value that is sent.
            if (UseColumnID == UseColumnIDType.Stated)
            {
                columnID = ColumnID;
            }
            else
            {
                // Equal to inletLoc, captured above.
                ColumnInfo columnInfo = m_instControl.GetColumnInfo(InletLocation);
                // Returns silently when the instrument has no setup, with no message shown to the
                // user.
                if (columnInfo == null)
                    return;
                // Zero is the instrument's marker for no measurement yet, the same test the
                // MeasuredColumnID display uses.
                if (columnInfo.MeasuredColumnID.Millimeters == 0)
                {
                    MessageBox.Show(this, Properties.Resources.Error_ColumnIDNotMeasured, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                columnID = columnInfo.MeasuredColumnID;
            }

            // MeasuredColumnID is not set on the outgoing info; only the chosen ID travels as
            // ColumnID.
            ColumnInfo info = new ColumnInfo();
            info.ColumnLocation = ColumnLocation;
            info.ColumnLength = ColumnLength;
            info.ColumnID = columnID;
            info.FilmThickness = FilmThickness;
            info.ColumnDescription = ColumnDescription;
            info.UsePreColumn = UsePreColumn;
            info.PreColumnLength = PreColumnLength;
            info.PreColumnID = PreColumnID;
            info.UsePostColumn = UsePostColumn;
            info.PostColumnLength = PostColumnLength;
            info.PostColumnID = PostColumnID;
            // On failure IsModified stays set, so a later inlet change still asks before
            // discarding the edits.
            if (!m_instControl.SendColumnInfo(inletLoc, info))
            {
                MessageBox.Show(this, Properties.Resources.Error_SendColumnInfo, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            IsModified = false;
        }

        /// <summary>
        /// Class for map between InletLocation and text in the inlet combo box.
        /// </summary>
        private class InletLocationItem
        {
            /// <summary>
            /// Wraps an inlet so the combo box shows a readable message while the code reads
            /// Location back.
            /// </summary>
            public InletLocationItem(InletLocation location)
            {
                Location = location;
            }

            public InletLocation Location { get; private set; }

            /// <summary>
            /// Override that retrieves the text to display in the inlet combo box.
            /// </summary>
            /// <returns>text to display in combo box</returns>
            public override string ToString()
            {
                // Display text comes from the enum's message extension, so the combo shows
                // localized names rather than raw enum names.
                return ExtensionMethods.EnumEx.ToStringMsg(Location);
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private ComboBox cboInlet;
        private Label label1;
        private GroupBox groupBox1;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private Brimerel.GCMS.Controls.DoubleTextBox txtColumnLength;
        private Label label5;
        private Label label4;
        private Brimerel.GCMS.Controls.DoubleTextBox txtFilmThickness;
        private Brimerel.GCMS.Controls.DoubleTextBox txtColumnID;
        private Label label7;
        private Label label3;
        private Label label6;
        private Label label2;
        private TextBox txtColumnDescription;
        private Label label8;
        private Button btnMeasureColumnID;
        private CheckBox chkUsePreColumn;
        private Label label11;
        private Brimerel.GCMS.Controls.DoubleTextBox txtPreColumnID;
        private Label label12;
        private Brimerel.GCMS.Controls.DoubleTextBox txtPreColumnLength;
        private Label label13;
        private Label label14;
        private CheckBox chkUsePostColumn;
        private Label label17;
        private Label label18;
        private Label label15;
        private Brimerel.GCMS.Controls.DoubleTextBox txtPostColumnID;
        private Label label16;
        private Brimerel.GCMS.Controls.DoubleTextBox txtPostColumnLength;
        private Label label19;
        private ComboBox cboUseColumnID;
        private Button btnClose;
        private Label lblMeasuredColumnID;
        private Label label9;
        private Label label10;
        private Button btnApply;
        private ErrorProvider errorProvider;
        private ComboBox cboLocation;
        private Label label20;
        private Panel pnlMeasureID;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnSetupDlg));
            cboInlet = new ComboBox();
            label1 = new Label();
            groupBox1 = new GroupBox();
            pnlMeasureID = new Panel();
            btnMeasureColumnID = new Button();
            lblMeasuredColumnID = new Label();
            cboUseColumnID = new ComboBox();
            label10 = new Label();
            label9 = new Label();
            label19 = new Label();
            txtColumnDescription = new TextBox();
            txtFilmThickness = new Brimerel.GCMS.Controls.DoubleTextBox();
            txtColumnID = new Brimerel.GCMS.Controls.DoubleTextBox();
            txtColumnLength = new Brimerel.GCMS.Controls.DoubleTextBox();
            label7 = new Label();
            label3 = new Label();
            label5 = new Label();
            label8 = new Label();
            label6 = new Label();
            label2 = new Label();
            label4 = new Label();
            groupBox3 = new GroupBox();
            chkUsePreColumn = new CheckBox();
            label11 = new Label();
            txtPreColumnID = new Brimerel.GCMS.Controls.DoubleTextBox();
            label12 = new Label();
            txtPreColumnLength = new Brimerel.GCMS.Controls.DoubleTextBox();
            label13 = new Label();
            label14 = new Label();
            groupBox4 = new GroupBox();
            chkUsePostColumn = new CheckBox();
            label17 = new Label();
            label15 = new Label();
            txtPostColumnID = new Brimerel.GCMS.Controls.DoubleTextBox();
            label16 = new Label();
            txtPostColumnLength = new Brimerel.GCMS.Controls.DoubleTextBox();
            label18 = new Label();
            btnClose = new Button();
            btnApply = new Button();
            errorProvider = new ErrorProvider(components);
            label20 = new Label();
            cboLocation = new ComboBox();
            groupBox1.SuspendLayout();
            pnlMeasureID.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();
            // 
            // cboInlet
            // 
            cboInlet.DropDownStyle = ComboBoxStyle.DropDownList;
            cboInlet.FormattingEnabled = true;
            resources.ApplyResources(cboInlet, "cboInlet");
            cboInlet.Name = "cboInlet";
            cboInlet.SelectedIndexChanged += new EventHandler(cboInlet_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(pnlMeasureID);
            groupBox1.Controls.Add(txtColumnDescription);
            groupBox1.Controls.Add(txtFilmThickness);
            groupBox1.Controls.Add(txtColumnID);
            groupBox1.Controls.Add(txtColumnLength);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label4);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // pnlMeasureID
            // 
            pnlMeasureID.BackColor = System.Drawing.Color.Transparent;
            pnlMeasureID.Controls.Add(btnMeasureColumnID);
            pnlMeasureID.Controls.Add(lblMeasuredColumnID);
            pnlMeasureID.Controls.Add(cboUseColumnID);
            pnlMeasureID.Controls.Add(label10);
            pnlMeasureID.Controls.Add(label9);
            pnlMeasureID.Controls.Add(label19);
            resources.ApplyResources(pnlMeasureID, "pnlMeasureID");
            pnlMeasureID.Name = "pnlMeasureID";
            // 
            // btnMeasureColumnID
            // 
            resources.ApplyResources(btnMeasureColumnID, "btnMeasureColumnID");
            btnMeasureColumnID.Name = "btnMeasureColumnID";
            btnMeasureColumnID.Click += new EventHandler(btnMeasureColumnID_Click);
            // 
            // lblMeasuredColumnID
            // 
            lblMeasuredColumnID.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(lblMeasuredColumnID, "lblMeasuredColumnID");
            lblMeasuredColumnID.Name = "lblMeasuredColumnID";
            // 
            // cboUseColumnID
            // 
            cboUseColumnID.DropDownStyle = ComboBoxStyle.DropDownList;
            cboUseColumnID.FormattingEnabled = true;
            cboUseColumnID.Items.AddRange(new object[] {
                resources.GetString("cboUseColumnID.Items"),
                resources.GetString("cboUseColumnID.Items1")});
            resources.ApplyResources(cboUseColumnID, "cboUseColumnID");
            cboUseColumnID.Name = "cboUseColumnID";
            // 
            // label10
            // 
            label10.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // label19
            // 
            resources.ApplyResources(label19, "label19");
            label19.Name = "label19";
            // 
            // txtColumnDescription
            // 
            resources.ApplyResources(txtColumnDescription, "txtColumnDescription");
            txtColumnDescription.Name = "txtColumnDescription";
            txtColumnDescription.TextChanged += new EventHandler(ctrl_ValueChanged);
            // 
            // txtFilmThickness
            // 
            txtFilmThickness.Format = "F2";
            resources.ApplyResources(txtFilmThickness, "txtFilmThickness");
            txtFilmThickness.Name = "txtFilmThickness";
            txtFilmThickness.TextChanged += new EventHandler(ctrl_ValueChanged);
            txtFilmThickness.Validating += new System.ComponentModel.CancelEventHandler(txtFilmThickness_Validating);
            txtFilmThickness.Validated += new EventHandler(txtBox_Validated);
            // 
            // txtColumnID
            // 
            txtColumnID.Format = "F3";
            resources.ApplyResources(txtColumnID, "txtColumnID");
            txtColumnID.Name = "txtColumnID";
            txtColumnID.TextChanged += new EventHandler(ctrl_ValueChanged);
            txtColumnID.Validating += new System.ComponentModel.CancelEventHandler(txtColumnID_Validating);
            txtColumnID.Validated += new EventHandler(txtBox_Validated);
            // 
            // txtColumnLength
            // 
            txtColumnLength.Format = "F2";
            resources.ApplyResources(txtColumnLength, "txtColumnLength");
            txtColumnLength.Name = "txtColumnLength";
            txtColumnLength.TextChanged += new EventHandler(ctrl_ValueChanged);
            txtColumnLength.Validating += new System.ComponentModel.CancelEventHandler(txtColumnLength_Validating);
            txtColumnLength.Validated += new EventHandler(txtBox_Validated);
            // 
            // label7
            // 
            label7.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // label3
            // 
            label3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label5
            // 
            label5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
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
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(chkUsePreColumn);
            groupBox3.Controls.Add(label11);
            groupBox3.Controls.Add(txtPreColumnID);
            groupBox3.Controls.Add(label12);
            groupBox3.Controls.Add(txtPreColumnLength);
            groupBox3.Controls.Add(label13);
            groupBox3.Controls.Add(label14);
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // chkUsePreColumn
            // 
            resources.ApplyResources(chkUsePreColumn, "chkUsePreColumn");
            chkUsePreColumn.Name = "chkUsePreColumn";
            chkUsePreColumn.CheckedChanged += new EventHandler(chkUsePreColumn_CheckedChanged);
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // txtPreColumnID
            // 
            resources.ApplyResources(txtPreColumnID, "txtPreColumnID");
            txtPreColumnID.Format = "F3";
            txtPreColumnID.Name = "txtPreColumnID";
            txtPreColumnID.TextChanged += new EventHandler(ctrl_ValueChanged);
            txtPreColumnID.Validating += new System.ComponentModel.CancelEventHandler(txtPreColumnID_Validating);
            txtPreColumnID.Validated += new EventHandler(txtBox_Validated);
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // txtPreColumnLength
            // 
            resources.ApplyResources(txtPreColumnLength, "txtPreColumnLength");
            txtPreColumnLength.Format = "F2";
            txtPreColumnLength.Name = "txtPreColumnLength";
            txtPreColumnLength.TextChanged += new EventHandler(ctrl_ValueChanged);
            txtPreColumnLength.Validating += new System.ComponentModel.CancelEventHandler(txtPreColumnLength_Validating);
            txtPreColumnLength.Validated += new EventHandler(txtBox_Validated);
            // 
            // label13
            // 
            label13.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // label14
            // 
            label14.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(chkUsePostColumn);
            groupBox4.Controls.Add(label17);
            groupBox4.Controls.Add(label15);
            groupBox4.Controls.Add(txtPostColumnID);
            groupBox4.Controls.Add(label16);
            groupBox4.Controls.Add(txtPostColumnLength);
            groupBox4.Controls.Add(label18);
            resources.ApplyResources(groupBox4, "groupBox4");
            groupBox4.Name = "groupBox4";
            groupBox4.TabStop = false;
            // 
            // chkUsePostColumn
            // 
            resources.ApplyResources(chkUsePostColumn, "chkUsePostColumn");
            chkUsePostColumn.Name = "chkUsePostColumn";
            chkUsePostColumn.CheckedChanged += new EventHandler(chkUsePostColumn_CheckedChanged);
            // 
            // label17
            // 
            resources.ApplyResources(label17, "label17");
            label17.Name = "label17";
            // 
            // label15
            // 
            label15.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // txtPostColumnID
            // 
            resources.ApplyResources(txtPostColumnID, "txtPostColumnID");
            txtPostColumnID.Format = "F3";
            txtPostColumnID.Name = "txtPostColumnID";
            txtPostColumnID.TextChanged += new EventHandler(ctrl_ValueChanged);
            txtPostColumnID.Validating += new System.ComponentModel.CancelEventHandler(txtPostColumnID_Validating);
            txtPostColumnID.Validated += new EventHandler(txtBox_Validated);
            // 
            // label16
            // 
            label16.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(label16, "label16");
            label16.Name = "label16";
            // 
            // txtPostColumnLength
            // 
            resources.ApplyResources(txtPostColumnLength, "txtPostColumnLength");
            txtPostColumnLength.Format = "F2";
            txtPostColumnLength.Name = "txtPostColumnLength";
            txtPostColumnLength.TextChanged += new EventHandler(ctrl_ValueChanged);
            txtPostColumnLength.Validating += new System.ComponentModel.CancelEventHandler(txtPostColumnLength_Validating);
            txtPostColumnLength.Validated += new EventHandler(txtBox_Validated);
            // 
            // label18
            // 
            resources.ApplyResources(label18, "label18");
            label18.Name = "label18";
            // 
            // btnClose
            // 
            resources.ApplyResources(btnClose, "btnClose");
            btnClose.CausesValidation = false;
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Name = "btnClose";
            btnClose.UseVisualStyleBackColor = true;
            // 
            // btnApply
            // 
            resources.ApplyResources(btnApply, "btnApply");
            btnApply.Name = "btnApply";
            btnApply.UseVisualStyleBackColor = true;
            btnApply.Click += new EventHandler(btnApply_Click);
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // label20
            // 
            resources.ApplyResources(label20, "label20");
            label20.Name = "label20";
            // 
            // cboLocation
            // 
            cboLocation.DropDownStyle = ComboBoxStyle.DropDownList;
            cboLocation.FormattingEnabled = true;
            cboLocation.Items.AddRange(new object[] {
                resources.GetString("cboLocation.Items"),
                resources.GetString("cboLocation.Items1"),
                resources.GetString("cboLocation.Items2")});
            resources.ApplyResources(cboLocation, "cboLocation");
            cboLocation.Name = "cboLocation";
            cboLocation.SelectedIndexChanged += new EventHandler(ctrl_ValueChanged);
            // 
            // ColumnSetupDlg
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnClose;
            Controls.Add(btnApply);
            Controls.Add(btnClose);
            Controls.Add(groupBox4);
            Controls.Add(groupBox3);
            Controls.Add(groupBox1);
            Controls.Add(cboLocation);
            Controls.Add(label20);
            Controls.Add(cboInlet);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ColumnSetupDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            pnlMeasureID.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
