/*
 * Edits a method's auxiliary temperature zones and valve-oven zones: each group box holds up to
 * two rows of checkbox, temperature box and unit label. SetConfig stores the configuration and
 * shows, hides or collapses rows and groups by heater type. ShowMethod then loads zone flags and
 * clamped temperatures into the rows, and CommitMethod writes them back after the base Commit
 * succeeds. Each checkbox's Tag holds its temperature box and each box's Tag holds its unit label;
 * the event handlers follow that chain to keep a row's parts in step. SetConfig must run before
 * ShowMethod, because the valve-oven setters read m_config.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Brimerel.GCMS.Controls;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.Hermes.Controls.Properties;
using Brimerel.GCMS.Hermes.DeviceInfo;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes;

namespace Brimerel.GCMS.Hermes.Controls.Method
{
    /// <summary>
    /// An editor methods for the Hermes' Auxilary temperatures.
    /// </summary>
    public class AuxTemperatureControl : MethodEditorControl
    {
        /// <summary>
        /// Set only by SetConfig and null until then. The valve-oven validator skips its check
        /// while it is null, but the valve-oven temperature setters dereference it directly.
        /// </summary>
        private HermesConfig m_config;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpAuxControl;
        private System.Windows.Forms.CheckBox chkAuxTemperatureEnable1;
        private Brimerel.GCMS.Controls.DoubleTextBox txtAuxTemperature1;
        private System.Windows.Forms.Label lblAuxUnits1;
        private System.Windows.Forms.CheckBox chkAuxTemperatureEnable2;
        private Brimerel.GCMS.Controls.DoubleTextBox txtAuxTemperature2;
        private System.Windows.Forms.Label lblAuxUnits2;
        private System.Windows.Forms.GroupBox grpValveOven;
        private System.Windows.Forms.CheckBox chkValveOvenEnable1;
        private Brimerel.GCMS.Controls.DoubleTextBox txtValveOvenTemperature1;
        private System.Windows.Forms.Label lblValveOvenUnits1;
        private System.Windows.Forms.CheckBox chkValveOvenEnable2;
        private Brimerel.GCMS.Controls.DoubleTextBox txtValveOvenTemperature2;
        private System.Windows.Forms.Label lblValveOvenUnits2;
        private System.Windows.Forms.ToolTip toolTip;

        /// <summary>
        /// Initialize a new instance of the Auxilary temperature control.
        /// </summary>
        public AuxTemperatureControl()
        {
            InitializeComponent();
            
            //Assinging tags to associate the controls.
            chkAuxTemperatureEnable1.Tag = txtAuxTemperature1;
            // These Tags are assigned after InitializeComponent has wired the handlers, so any
            // checkbox event raised during construction finds no Tag and returns without effect.
            chkAuxTemperatureEnable2.Tag = txtAuxTemperature2;
            chkValveOvenEnable1.Tag = txtValveOvenTemperature1;
            chkValveOvenEnable2.Tag = txtValveOvenTemperature2;
            txtAuxTemperature1.Tag = lblAuxUnits1;
            txtAuxTemperature2.Tag = lblAuxUnits2;
            txtValveOvenTemperature1.Tag = lblValveOvenUnits1;
            txtValveOvenTemperature2.Tag = lblValveOvenUnits2;
        }

        /// <summary>
        /// Any text change in any of the four temperature boxes marks the editor as modified.
        /// </summary>
        private void txtBox_TextChanged(object sender, EventArgs e)
        {
            IsModified = true;
        }

        /// <summary>
        /// The box is enabled only when its checkbox is both enabled and checked, so a checked but
        /// disabled row stays locked. If the sender or its Tag has the wrong type, the handler
        /// returns before IsModified is set.
        /// </summary>
        private void chkBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            if (chkBox == null)
            {
                return;
            }

            TextBox textBox = chkBox.Tag as System.Windows.Forms.TextBox;
            if (textBox == null)
            {
                return;
            }

            SetTextBoxEnable(chkBox.Enabled && chkBox.Checked, textBox);
            IsModified = true;
        }

        /// <summary>
        /// Hiding a checkbox hides its temperature box and unit label too. The full Tag chain must
        /// be present, or nothing changes.
        /// </summary>
        private void chkBox_VisibleChanged(object sender, EventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;

            if (chkBox == null)
            {
                return;
            }

            TextBox textBox = chkBox.Tag as System.Windows.Forms.TextBox;

            //If there is no text box there is nothing we can do.
            if (textBox == null)
            {
                return;
            }

            Label lbl = textBox.Tag as Label;

            if (lbl == null)
            {
                return;
            }

            //We have both so we need to change the visibility of both.
            textBox.Visible = chkBox.Visible;
            lbl.Visible = chkBox.Visible;
        }

        /// <summary>
        /// Passes the checkbox's new enabled state, with all three controls of its row, to the base
        /// class helper. Nothing happens unless the checkbox, its box and its label are all found.
        /// </summary>
        private void chkBox_EnabledChanged(object sender, EventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;

            if (chkBox == null)
            {
                return;
            }

            TextBox textBox = chkBox.Tag as System.Windows.Forms.TextBox;

            //If there is no text box there is nothing we can do.
            if (textBox == null)
            {
                return;
            }

            Label lbl = textBox.Tag as Label;

            if (lbl == null)
            {
                return;
            }

            SetCheckTextGroupEnable(chkBox.Enabled, chkBox, textBox, lbl);
        }

        /// <summary>
        /// Both auxiliary boxes share the fixed AuxControl range. A failed ValidateValue cancels
        /// validation, which in WinForms keeps focus on the box.
        /// </summary>
        private void txtAuxTemperature_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DoubleTextBox box = sender as DoubleTextBox;

            if (box == null)
            {
                return;
            }

            if (!ValidateValue(box.Value, AuxControl.Temperature_Min, AuxControl.Temperature_Max, Resources.Error_Temperature))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Unlike the auxiliary check, the upper limit depends on the heater installed in that row.
        /// </summary>
        private void txtValveOvenTemperature_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_config == null)
            {
                return;
            }

            DoubleTextBox box = sender as DoubleTextBox;

            if (box == null)
            {
                return;
            }

            // Chosen by reference: txtValveOvenTemperature1 uses heater 1, and any other box is
            // treated as row 2.
            Brimerel.GCMS.GC.AuxHeaterType heater = box == txtValveOvenTemperature1 ? m_config.ValveOvenHeater1 : m_config.ValveOvenHeater2;
            Temperature maxTemperature = GetMaxValveOvenTemperature(heater);

            if (!ValidateValue(box.Value, ValveOven.Temperature_Min, maxTemperature, Resources.Error_Temperature))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Write-only. Hiding the group also disables it, and AdjustGroupBoxes may hide it again
        /// later even when this is set true.
        /// </summary>
        private bool HasAuxControlModule
        {
            set
            {
                grpAuxControl.Visible = value;
                grpAuxControl.Enabled = value;
            }
        }

        private bool HasValveOven
        {
            set
            {
                grpValveOven.Visible = value;
                grpValveOven.Enabled = value;
            }
        }

        /// <summary>
        /// None hides and disables row 1; the Visible and Enabled changes reach the row's box and
        /// label through the checkbox handlers.
        /// </summary>
        private AuxHeaterType AuxHeaterType1
        {
            set
            {
                bool isVisible = value != AuxHeaterType.None;

                chkAuxTemperatureEnable1.Text = GetAuxHeaterLabel(value, 1);
                chkAuxTemperatureEnable1.Visible = isVisible;
                chkAuxTemperatureEnable1.Enabled = isVisible;

                // Moves row 2 up to row 1's position so that no empty gap is left.
                // AdjustGroupBoxes then shrinks the group to a single row.
                if (!isVisible)
                {
                    chkAuxTemperatureEnable2.Top = chkAuxTemperatureEnable1.Top;
                    txtAuxTemperature2.Top = chkAuxTemperatureEnable1.Top;
                    lblAuxUnits2.Top=lblAuxUnits1.Top;
                }

                AdjustGroupBoxes();
            }
        }

        /// <summary>
        /// Row 2 only hides; nothing below it has to move up.
        /// </summary>
        private AuxHeaterType AuxHeaterType2
        {
            set
            {
                bool isVisible = value != AuxHeaterType.None;
                chkAuxTemperatureEnable2.Text = GetAuxHeaterLabel(value, 2);
                chkAuxTemperatureEnable2.Visible = isVisible;
                chkAuxTemperatureEnable2.Enabled = isVisible;
                AdjustGroupBoxes();
            }
        }

        /// <summary>
        /// Same layout rule as AuxHeaterType1, applied to the valve-oven group.
        /// </summary>
        private AuxHeaterType ValveOvenHeaterType1
        {
            set
            {
                bool isVisible = value != AuxHeaterType.None;
                chkValveOvenEnable1.Text = GetAuxHeaterLabel(value, 1);
                chkValveOvenEnable1.Visible = isVisible;
                chkValveOvenEnable1.Enabled = isVisible;

                if (!isVisible)
                {
                    chkValveOvenEnable2.Top = chkValveOvenEnable1.Top;
                    txtValveOvenTemperature2.Top=chkValveOvenEnable1.Top;
                    lblValveOvenUnits2.Top=lblValveOvenUnits1.Top;
                }

                AdjustGroupBoxes();
            }
        }

        private AuxHeaterType ValveOvenHeaterType2
        {
            set
            {
                bool isVisible = value != AuxHeaterType.None;
                chkValveOvenEnable2.Text = GetAuxHeaterLabel(value, 2);
                chkValveOvenEnable2.Visible = isVisible;
                chkValveOvenEnable2.Enabled = isVisible;
                AdjustGroupBoxes();
            }
        }

        private bool AuxTemperature1Enable
        {
            get
            {
                return chkAuxTemperatureEnable1.Checked;
            }
            set
            {
                chkAuxTemperatureEnable1.Checked = value;
            }
        }

        /// <summary>
        /// The text box holds Celsius. The setter clamps into the AuxControl range before display,
        /// so an out-of-range method value appears as the nearest limit.
        /// </summary>
        private Temperature AuxTemperature1
        {
            get
            {
                return Temperature.FromCelsius(txtAuxTemperature1.Value);
            }
            set
            {
                txtAuxTemperature1.Value = MinMaxValue(value, AuxControl.Temperature_Min, AuxControl.Temperature_Max).Celsius;
            }
        }

        private bool AuxTemperature2Enable
        {
            get
            {
                return chkAuxTemperatureEnable2.Checked;
            }
            set
            {
                chkAuxTemperatureEnable2.Checked = value;
            }
        }

        private Temperature AuxTemperature2
        {
            get
            {
                return Temperature.FromCelsius(txtAuxTemperature2.Value);
            }
            set
            {
                txtAuxTemperature2.Value = MinMaxValue(value, AuxControl.Temperature_Min, AuxControl.Temperature_Max).Celsius;
            }
        }

        private bool ValveOven1Enable
        {
            get
            {
                return chkValveOvenEnable1.Checked;
            }
            set
            {
                chkValveOvenEnable1.Checked = value;
            }
        }

        /// <summary>
        /// The upper clamp comes from heater 1's type in m_config, which therefore must already be
        /// set.
        /// </summary>
        private Temperature ValveOvenTemperature1
        {
            get
            {
                return Temperature.FromCelsius(txtValveOvenTemperature1.Value);
            }
            set
            {
                Temperature maxTemperature = GetMaxValveOvenTemperature(m_config.ValveOvenHeater1);
                txtValveOvenTemperature1.Value = MinMaxValue(value, ValveOven.Temperature_Min, maxTemperature).Celsius;
            }
        }

        private bool ValveOven2Enable
        {
            get
            {
                return chkValveOvenEnable2.Checked;
            }
            set
            {
                chkValveOvenEnable2.Checked = value;
            }
        }

        /// <summary>
        /// Same as ValveOvenTemperature1, but limited by heater 2's type.
        /// </summary>
        private Temperature ValveOvenTemperature2
        {
            get
            {
                return Temperature.FromCelsius(txtValveOvenTemperature2.Value);
            }
            set
            {
                Temperature maxTemperature = GetMaxValveOvenTemperature(m_config.ValveOvenHeater2);
                txtValveOvenTemperature2.Value = MinMaxValue(value, ValveOven.Temperature_Min, maxTemperature).Celsius;
            }
        }

        /// <summary>
        /// FileA and FileB heaters get the indexed format with the row number (1 or 2), so two
        /// heaters of the same type can be told apart. Every other type, None included, gets the
        /// format with the name only.
        /// </summary>
        private string GetAuxHeaterLabel(AuxHeaterType heater, int line)
        {
            string heaterName = heater.ToStringMsg();

            string heaterLabel;

            // aux types 1-2 have indexed labels
            switch (heater)
            {
                case AuxHeaterType.FileA:
                case AuxHeaterType.FileB:
                    heaterLabel = String.Format(Resources.AuxHeaterLabel_Indexed, heaterName, line);
                    break;
                default:
                    heaterLabel = String.Format(Resources.AuxHeaterLabel, heaterName);
                    break;
            }

            return heaterLabel;

        }

        /// <summary>
        /// Runs after each heater-type setter, so it sees the layout as it stands at that point in
        /// SetConfig. A child's Visible reads false while its group is hidden, so a hidden group
        /// counts as having no rows.
        /// </summary>
        private void AdjustGroupBoxes()
        {
            // With no valve-oven rows left, the group is hidden and the auxiliary group moves into
            // its place.
            if (!grpValveOven.Visible || (!chkValveOvenEnable1.Visible && !chkValveOvenEnable2.Visible))
            {
                grpValveOven.Visible = false;
                grpValveOven.Enabled = false;
                grpAuxControl.Location = grpValveOven.Location;
            }
            else if (!chkValveOvenEnable1.Visible || !chkValveOvenEnable2.Visible)
            {
                grpValveOven.Height = chkValveOvenEnable1.Top + 32;
            }

            // The return skips the height adjustment for a group that is hidden anyway.
            if (!grpAuxControl.Visible || (!chkAuxTemperatureEnable1.Visible && !chkAuxTemperatureEnable2.Visible))
            {
                grpAuxControl.Visible = false;
                grpAuxControl.Enabled = false;
                return;
            }

            if (!chkAuxTemperatureEnable1.Visible || !chkAuxTemperatureEnable2.Visible)
            {
                grpAuxControl.Height = chkAuxTemperatureEnable1.Top + 32;
            }
        }

        /// <summary>
        /// The three named heater types get their own maximum; every other value, None included,
        /// falls back to the general maximum.
        /// </summary>
        private Temperature GetMaxValveOvenTemperature(AuxHeaterType heater)
        {
            switch (heater)
            {
                case AuxHeaterType.ValveOven:
                    return DeviceInfo.ValveOven.ValveOvenTemperature_Max;
                case AuxHeaterType.HTValveOven:
                    return DeviceInfo.ValveOven.HTValveOvenTemperature_Max;
                case AuxHeaterType.ColumnOven:
                    return DeviceInfo.ValveOven.ColumnOvenTemperature_Max;
                default:
                    return DeviceInfo.ValveOven.GeneralTemperature_Max;
            }
        }

        /// <summary>
        /// Configures the method editor for the Hermes hardware. Typically , the inherited class
        /// caches a reference to the config for use in later edit operations.
        /// </summary>
        /// <param name="config">The Hermes configuration.</param>
        public override void SetConfig(HermesConfig config)
        {
            m_config = config;

            // Each setter lays out its own part and calls AdjustGroupBoxes. The auxiliary setters
            // run before HasValveOven is applied, so their first adjustments see the valve-oven
            // group as the designer left it.
            HasAuxControlModule = config.HasAuxControlModule;
            AuxHeaterType1 = config.AuxHeater1;
            AuxHeaterType2 = config.AuxHeater2;
            HasValveOven = config.HasValveOvenModule;
            ValveOvenHeaterType1 = config.ValveOvenHeater1;
            ValveOvenHeaterType2 = config.ValveOvenHeater2;

            // The base call comes last, once this control's layout matches the configuration.
            base.SetConfig(config);
        }

        /// <summary>
        /// Shows the method in this editor control.
        /// </summary>
        /// <param name="method">The method.</param>
        public override void ShowMethod(HermesMethod method)
        {
            // The finally block ensures EndInit runs even if a zone access throws partway.
            BeginInit();
            try
            {
                AuxMethod aux = method.Aux;

                if (aux.HasAuxControlHeater)
                {
                    // Setting Enable raises CheckedChanged, which enables or disables the matching
                    // text box before its value arrives.
                    AuxTemperature1Enable = aux.TemperatureZone[0].Enable;
                    AuxTemperature1 = aux.TemperatureZone[0].Value;
                    AuxTemperature2Enable = aux.TemperatureZone[1].Enable;
                    AuxTemperature2 = aux.TemperatureZone[1].Value;
                }

                if (aux.HasValveOvenHeater)
                {
                    ValveOven1Enable = aux.ValveOvenZone[0].Enable;
                    // Clamped against the limit for heater 1's type, so SetConfig must have stored
                    // m_config.
                    ValveOvenTemperature1 = aux.ValveOvenZone[0].Value;
                    ValveOven2Enable = aux.ValveOvenZone[1].Enable;
                    ValveOvenTemperature2 = aux.ValveOvenZone[1].Value;
                }
            }
            finally
            {
                EndInit();
            }
        }

        /// <summary>
        /// Commits any changes in this editor to method.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <returns>
        /// 	<c>true</c> if there were no errors, otherwise <c>false</c>.
        /// </returns>
        public override bool CommitMethod(HermesMethod method)
        {
            if (!Commit())
            {
                return false;
            }

            AuxMethod aux = method.Aux;

            // Zones are written only where the method reports the heater present, using the same
            // index layout that ShowMethod reads. Temperatures are rebuilt from the boxes' Celsius
            // values.
            if (aux.HasAuxControlHeater)
            {
                aux.TemperatureZone[0].Enable = AuxTemperature1Enable;
                aux.TemperatureZone[0].Value = AuxTemperature1;
                aux.TemperatureZone[1].Enable = AuxTemperature2Enable;
                aux.TemperatureZone[1].Value = AuxTemperature2;
            }

            if (aux.HasValveOvenHeater)
            {
                aux.ValveOvenZone[0].Enable = ValveOven1Enable;
                aux.ValveOvenZone[0].Value = ValveOvenTemperature1;
                aux.ValveOvenZone[1].Enable = ValveOven2Enable;
                aux.ValveOvenZone[1].Value = ValveOvenTemperature2;
            }

            return true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every checkbox shares the same three handlers and every temperature box shares
        /// TextChanged plus its group's validator; the handlers tell rows apart only through the
        /// Tags the constructor assigns afterwards. All four boxes start at 50 with format F0 until
        /// ShowMethod supplies method values.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuxTemperatureControl));
            this.grpAuxControl = new System.Windows.Forms.GroupBox();
            this.chkAuxTemperatureEnable1 = new System.Windows.Forms.CheckBox();
            this.txtAuxTemperature1 = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.lblAuxUnits1 = new System.Windows.Forms.Label();
            this.chkAuxTemperatureEnable2 = new System.Windows.Forms.CheckBox();
            this.txtAuxTemperature2 = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.lblAuxUnits2 = new System.Windows.Forms.Label();
            this.grpValveOven = new System.Windows.Forms.GroupBox();
            this.chkValveOvenEnable1 = new System.Windows.Forms.CheckBox();
            this.txtValveOvenTemperature1 = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.lblValveOvenUnits1 = new System.Windows.Forms.Label();
            this.chkValveOvenEnable2 = new System.Windows.Forms.CheckBox();
            this.txtValveOvenTemperature2 = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.lblValveOvenUnits2 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.grpAuxControl.SuspendLayout();
            this.grpValveOven.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grpAuxControl
            // 
            this.grpAuxControl.Controls.Add(this.chkAuxTemperatureEnable1);
            this.grpAuxControl.Controls.Add(this.txtAuxTemperature1);
            this.grpAuxControl.Controls.Add(this.lblAuxUnits1);
            this.grpAuxControl.Controls.Add(this.chkAuxTemperatureEnable2);
            this.grpAuxControl.Controls.Add(this.txtAuxTemperature2);
            this.grpAuxControl.Controls.Add(this.lblAuxUnits2);
            resources.ApplyResources(this.grpAuxControl, "grpAuxControl");
            this.grpAuxControl.Name = "grpAuxControl";
            this.grpAuxControl.TabStop = false;
            // 
            // chkAuxTemperatureEnable1
            // 
            resources.ApplyResources(this.chkAuxTemperatureEnable1, "chkAuxTemperatureEnable1");
            this.chkAuxTemperatureEnable1.Name = "chkAuxTemperatureEnable1";
            this.toolTip.SetToolTip(this.chkAuxTemperatureEnable1, resources.GetString("chkAuxTemperatureEnable1.ToolTip"));
            this.chkAuxTemperatureEnable1.CheckedChanged += new System.EventHandler(this.chkBox_CheckedChanged);
            this.chkAuxTemperatureEnable1.EnabledChanged += new System.EventHandler(this.chkBox_EnabledChanged);
            this.chkAuxTemperatureEnable1.VisibleChanged += new System.EventHandler(this.chkBox_VisibleChanged);
            // 
            // txtAuxTemperature1
            // 
            resources.ApplyResources(this.txtAuxTemperature1, "txtAuxTemperature1");
            this.txtAuxTemperature1.Format = "F0";
            this.txtAuxTemperature1.Name = "txtAuxTemperature1";
            this.toolTip.SetToolTip(this.txtAuxTemperature1, resources.GetString("txtAuxTemperature1.ToolTip"));
            this.txtAuxTemperature1.Value = 50D;
            this.txtAuxTemperature1.TextChanged += new System.EventHandler(this.txtBox_TextChanged);
            this.txtAuxTemperature1.Validating += new System.ComponentModel.CancelEventHandler(this.txtAuxTemperature_Validating);
            // 
            // lblAuxUnits1
            // 
            resources.ApplyResources(this.lblAuxUnits1, "lblAuxUnits1");
            this.lblAuxUnits1.Name = "lblAuxUnits1";
            // 
            // chkAuxTemperatureEnable2
            // 
            resources.ApplyResources(this.chkAuxTemperatureEnable2, "chkAuxTemperatureEnable2");
            this.chkAuxTemperatureEnable2.Name = "chkAuxTemperatureEnable2";
            this.toolTip.SetToolTip(this.chkAuxTemperatureEnable2, resources.GetString("chkAuxTemperatureEnable2.ToolTip"));
            this.chkAuxTemperatureEnable2.CheckedChanged += new System.EventHandler(this.chkBox_CheckedChanged);
            this.chkAuxTemperatureEnable2.EnabledChanged += new System.EventHandler(this.chkBox_EnabledChanged);
            this.chkAuxTemperatureEnable2.VisibleChanged += new System.EventHandler(this.chkBox_VisibleChanged);
            // 
            // txtAuxTemperature2
            // 
            resources.ApplyResources(this.txtAuxTemperature2, "txtAuxTemperature2");
            this.txtAuxTemperature2.Format = "F0";
            this.txtAuxTemperature2.Name = "txtAuxTemperature2";
            this.toolTip.SetToolTip(this.txtAuxTemperature2, resources.GetString("txtAuxTemperature2.ToolTip"));
            this.txtAuxTemperature2.Value = 50D;
            this.txtAuxTemperature2.TextChanged += new System.EventHandler(this.txtBox_TextChanged);
            this.txtAuxTemperature2.Validating += new System.ComponentModel.CancelEventHandler(this.txtAuxTemperature_Validating);
            // 
            // lblAuxUnits2
            // 
            resources.ApplyResources(this.lblAuxUnits2, "lblAuxUnits2");
            this.lblAuxUnits2.Name = "lblAuxUnits2";
            // 
            // grpValveOven
            // 
            this.grpValveOven.Controls.Add(this.chkValveOvenEnable1);
            this.grpValveOven.Controls.Add(this.txtValveOvenTemperature1);
            this.grpValveOven.Controls.Add(this.lblValveOvenUnits1);
            this.grpValveOven.Controls.Add(this.chkValveOvenEnable2);
            this.grpValveOven.Controls.Add(this.txtValveOvenTemperature2);
            this.grpValveOven.Controls.Add(this.lblValveOvenUnits2);
            resources.ApplyResources(this.grpValveOven, "grpValveOven");
            this.grpValveOven.Name = "grpValveOven";
            this.grpValveOven.TabStop = false;
            // 
            // chkValveOvenEnable1
            // 
            resources.ApplyResources(this.chkValveOvenEnable1, "chkValveOvenEnable1");
            this.chkValveOvenEnable1.Name = "chkValveOvenEnable1";
            this.toolTip.SetToolTip(this.chkValveOvenEnable1, resources.GetString("chkValveOvenEnable1.ToolTip"));
            this.chkValveOvenEnable1.CheckedChanged += new System.EventHandler(this.chkBox_CheckedChanged);
            this.chkValveOvenEnable1.EnabledChanged += new System.EventHandler(this.chkBox_EnabledChanged);
            this.chkValveOvenEnable1.VisibleChanged += new System.EventHandler(this.chkBox_VisibleChanged);
            // 
            // txtValveOvenTemperature1
            // 
            resources.ApplyResources(this.txtValveOvenTemperature1, "txtValveOvenTemperature1");
            this.txtValveOvenTemperature1.Format = "F0";
            this.txtValveOvenTemperature1.Name = "txtValveOvenTemperature1";
            this.toolTip.SetToolTip(this.txtValveOvenTemperature1, resources.GetString("txtValveOvenTemperature1.ToolTip"));
            this.txtValveOvenTemperature1.Value = 50D;
            this.txtValveOvenTemperature1.TextChanged += new System.EventHandler(this.txtBox_TextChanged);
            this.txtValveOvenTemperature1.Validating += new System.ComponentModel.CancelEventHandler(this.txtValveOvenTemperature_Validating);
            // 
            // lblValveOvenUnits1
            // 
            resources.ApplyResources(this.lblValveOvenUnits1, "lblValveOvenUnits1");
            this.lblValveOvenUnits1.Name = "lblValveOvenUnits1";
            // 
            // chkValveOvenEnable2
            // 
            resources.ApplyResources(this.chkValveOvenEnable2, "chkValveOvenEnable2");
            this.chkValveOvenEnable2.Name = "chkValveOvenEnable2";
            this.toolTip.SetToolTip(this.chkValveOvenEnable2, resources.GetString("chkValveOvenEnable2.ToolTip"));
            this.chkValveOvenEnable2.CheckedChanged += new System.EventHandler(this.chkBox_CheckedChanged);
            this.chkValveOvenEnable2.EnabledChanged += new System.EventHandler(this.chkBox_EnabledChanged);
            this.chkValveOvenEnable2.VisibleChanged += new System.EventHandler(this.chkBox_VisibleChanged);
            // 
            // txtValveOvenTemperature2
            // 
            resources.ApplyResources(this.txtValveOvenTemperature2, "txtValveOvenTemperature2");
            this.txtValveOvenTemperature2.Format = "F0";
            this.txtValveOvenTemperature2.Name = "txtValveOvenTemperature2";
            this.toolTip.SetToolTip(this.txtValveOvenTemperature2, resources.GetString("txtValveOvenTemperature2.ToolTip"));
            this.txtValveOvenTemperature2.Value = 50D;
            this.txtValveOvenTemperature2.TextChanged += new System.EventHandler(this.txtBox_TextChanged);
            this.txtValveOvenTemperature2.Validating += new System.ComponentModel.CancelEventHandler(this.txtValveOvenTemperature_Validating);
            // 
            // lblValveOvenUnits2
            // 
            resources.ApplyResources(this.lblValveOvenUnits2, "lblValveOvenUnits2");
            this.lblValveOvenUnits2.Name = "lblValveOvenUnits2";
            // 
            // AuxTemperatureControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpValveOven);
            this.Controls.Add(this.grpAuxControl);
            this.Name = "AuxTemperatureControl";
            this.grpAuxControl.ResumeLayout(false);
            this.grpAuxControl.PerformLayout();
            this.grpValveOven.ResumeLayout(false);
            this.grpValveOven.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
