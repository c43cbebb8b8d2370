/*
 * Shows setpoint and actual temperatures for the oven, two inlets, four detectors with a cell row
 * each and four auxiliary heater zones in a table of labels. SetConfig runs first: it keeps the
 * configuration, collapses the rows of devices that are absent and writes each remaining row's
 * caption. UpdateStatus then fills the setpoint and actual columns from a status snapshot, reading
 * the kept configuration to choose detector cell rows and auxiliary zones, and falls back to
 * ClearStatus when the instrument is not connected. Every cell is reached by its table position
 * through the RowIndex and ColumnIndex values, not through the label fields.
 */
using System.Drawing;
using System.Windows.Forms;

using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Status
{
    /// <summary>
    /// Keeps no status data of its own: everything shown lives in label texts, and only the
    /// configuration is kept between calls.
    /// </summary>
    public class TemperatureStatusControl : UserControl, IStatusControl
    {
        /// <summary>
        /// Fixed-point with one decimal, so 249.96 is shown as 250.0; ToString uses the current
        /// culture, so the decimal separator follows it.
        /// </summary>
        private const string TemperatureFormat = "F1";

        /// <summary>
        /// Values are the table column positions passed to GetControlFromPosition: caption,
        /// setpoint text, actual text.
        /// </summary>
        private enum ColumnIndex
        {
            Label = 0,
            Setpoint = 1,
            Actual = 2,
        }

        /// <summary>
        /// Values must equal the table rows in which InitializeComponent places the labels, e.g.
        /// lblInletFrontSet sits at column 1, row 3, matching InletFront. Separator rows hold no
        /// labels, so SetLabel finds nothing there; moving rows in the designer requires
        /// renumbering here.
        /// </summary>
        private enum RowIndex
        {
            Header = 0,
            Oven = 1,
            Separator1 = 2,
            InletFront = 3,
            InletBack = 4,
            Separator2 = 5,
            DetFront = 6,
            DetFrontCell = 7,
            DetBack = 8,
            DetBackCell = 9,
            DetAuxRight = 10,
            DetAuxRightCell = 11,
            DetAuxLeft = 12,
            DetAuxLeftCell = 13,
            AuxSeparator = 14,
            AuxControl1 = 15,
            AuxControl2 = 16,
            ValveOven1 = 17,
            ValveOven2 = 18,
        }

        /// <summary>
        /// Indexed by inlet number 0 or 1, in step with InletLabels, config.Inlet and
        /// status.Inlets.
        /// </summary>
        private static readonly RowIndex[] InletRows = new[]
        {
            RowIndex.InletFront,
            RowIndex.InletBack,
        };

        /// <summary>
        /// Two entries per detector: element 2*i is detector i's main row and 2*i+1 its cell row,
        /// e.g. detector 2 uses DetAuxRight and DetAuxRightCell. DetectorLabels follows the same
        /// order.
        /// </summary>
        private static readonly RowIndex[] DetectorRows = new[]
        {
            RowIndex.DetFront,     RowIndex.DetFrontCell,
            RowIndex.DetBack,      RowIndex.DetBackCell,
            RowIndex.DetAuxRight,  RowIndex.DetAuxRightCell,
            RowIndex.DetAuxLeft,   RowIndex.DetAuxLeftCell,
        };

        /// <summary>
        /// Ordered to match the hasAux flags built in UpdateStatus and the positions in
        /// status.AuxTemperatures: two aux control zones, then two valve oven zones.
        /// </summary>
        private static readonly RowIndex[] AuxRows = new[]
        {
            RowIndex.AuxControl1,
            RowIndex.AuxControl2,
            RowIndex.ValveOven1,
            RowIndex.ValveOven2,
        };

        /// <summary>
        /// Format strings; SetConfig inserts the device name into them with string.Format.
        /// </summary>
        private static readonly string[] InletLabels = new[]
        {
            Resources.Status_InletTemperatureFront,
            Resources.Status_InletTemperatureBack,
        };

        private static readonly string[] DetectorLabels = new[]
        {
            Resources.Status_DetTemperatureFront,    Resources.Status_DetCellTemperatureFront,
            Resources.Status_DetTemperatureBack,     Resources.Status_DetCellTemperatureBack,
            Resources.Status_DetTemperatureAuxRight, Resources.Status_DetCellTemperatureAuxRight,
            Resources.Status_DetTemperatureAuxLeft,  Resources.Status_DetCellTemperatureAuxLeft,
        };

        /// <summary>
        /// Set by SetConfig and read by UpdateStatus to decide which detector cell rows and aux
        /// zones to fill; it is null until SetConfig runs, and UpdateStatus dereferences it once
        /// detector or aux data arrive, so SetConfig must come first.
        /// </summary>
        private HermesConfig m_config;

        private System.ComponentModel.IContainer components;


        /// <summary>
        /// InitializeComponent creates the table and labels that every other method reads, so it
        /// must run before any of them.
        /// </summary>
        public TemperatureStatusControl()
        {
            // This call is required by the Windows Forms Designer.
            InitializeComponent();
        }

        private bool HasCellTemperature(DetectorType detType)
        {
            return detType == DetectorType.None;
        }

        /// <summary>
        /// Collapses each row by setting its RowStyle height to zero and shrinks the group box by
        /// the old height, e.g. a row of height 20 makes the box 20 shorter. Hiding a row twice is
        /// harmless because its height is already zero the second time. Afterwards the scroll
        /// minimum height is reset to the box bottom plus an 8-pixel margin, keeping the width, so
        /// scrolling matches the smaller content.
        /// </summary>
        private void HideRows(params RowIndex[] rows)
        {
            foreach (RowIndex index in rows)
            {
                int style = (int)index;
                float height = tableLayoutPanel.RowStyles[style].Height;
                tableLayoutPanel.RowStyles[style].Height = 0;

                groupBox.Height -= (int)height;
            }

            AutoScrollMinSize = new Size(AutoScrollMinSize.Width, groupBox.Bottom + 8);
        }

        /// <summary>
        /// Looks the cell up by position; yields null when the cell is empty, as in separator rows,
        /// or holds a control that is not a Label.
        /// </summary>
        private Label GetLabel(RowIndex row, ColumnIndex column)
        {
            return tableLayoutPanel.GetControlFromPosition((int)column, (int)row) as Label;
        }

        /// <summary>
        /// Does nothing when GetLabel finds no label, so callers need no guard for empty cells.
        /// </summary>
        private void SetLabel(RowIndex row, ColumnIndex column, string text)
        {
            Label label = GetLabel(row, column);
            if (label != null)
            {
                label.Text = text;
            }
        }

        /// <summary>
        /// Replaces both value columns with the not-available text; the caption column keeps its
        /// text.
        /// </summary>
        private void ClearValues(params RowIndex[] rows)
        {
            foreach (RowIndex row in rows)
            {
                SetLabel(row, ColumnIndex.Setpoint, Resources.StatusValue_ValueNotAvailable);
                SetLabel(row, ColumnIndex.Actual, Resources.StatusValue_ValueNotAvailable);
            }
        }

        /// <summary>
        /// A null status leaves the previous texts in place. When the zone is off the setpoint
        /// column shows the off text, but the actual temperature is still shown.
        /// </summary>
        private void ShowValues(RowIndex row, TemperatureStatus value)
        {
            if (value != null)
            {
                SetLabel(row, ColumnIndex.Setpoint, value.IsOn ? value.Setpoint.Celsius.ToString(TemperatureFormat) : Resources.StatusValue_Off);
                SetLabel(row, ColumnIndex.Actual, value.Actual.Celsius.ToString(TemperatureFormat));
            }
        }

        #region IStatusControl Members

        /// <summary>
        /// Must be called before UpdateStatus. Rows are only ever collapsed here, never restored,
        /// so calling it again with a configuration that has more devices does not bring hidden
        /// rows back.
        /// </summary>
        public void SetConfig(HermesConfig config)
        {
            m_config = config;

            // Inlets ...

            for (int i = 0; i < 2; ++i)
            {
                // Walks both inlet slots, so config.Inlet needs at least two entries.
                InletType inletType = config.Inlet[i].InletType;
                if (inletType == InletType.None)
                {
                    HideRows(InletRows[i]);
                }
                else
                {
                    // The name combines inlet type and subtype and is inserted into the front or
                    // back caption.
                    string name = DeviceInfo.Inlet.GetName(inletType, config.Inlet[i].InletSubtype);

                    SetLabel(InletRows[i], ColumnIndex.Label, string.Format(InletLabels[i], name));
                }
            }


            // Detectors ...

            for (int i = 0; i < 4; ++i)
            {
                // Each detector takes two consecutive entries in DetectorRows and DetectorLabels,
                // e.g. i = 3 gives index 6 (DetAuxLeft) and indexCell 7 (DetAuxLeftCell).
                int index = 2 * i;
                int indexCell = index + 1;

                // config.Detector needs four entries; a detector of type none hides both its main
                // and cell rows.
                DetectorType detType = config.Detector[i].DetectorType;
                if (detType == DetectorType.None)
                {
                    HideRows(DetectorRows[index], DetectorRows[indexCell]);
                }
                else
                {
                    string name = detType.ToStringMsg();

                    SetLabel(DetectorRows[index], ColumnIndex.Label, string.Format(DetectorLabels[index], name));

                    if (!HasCellTemperature(detType))
                    {
                        HideRows(DetectorRows[indexCell]);
                    }
                    else
                    {
                        SetLabel(DetectorRows[indexCell], ColumnIndex.Label, string.Format(DetectorLabels[indexCell], name));
                    }
                }
            }


            // Auxiliary temperature zones ...
            // Do we have any ?

            if (!config.HasAuxControlHeater && !config.HasValveOvenHeater)
            {
                // The separator above the aux rows goes only when neither aux control nor valve
                // oven heaters exist.
                HideRows(RowIndex.AuxSeparator);
            }


            // Aux Control ...

            if (!config.HasAuxControlModule)
            {
                // Without the module both aux control rows go whatever the heater settings; with
                // it, each heater of type none hides only its own row.
                HideRows(RowIndex.AuxControl1, RowIndex.AuxControl2);
            }
            else
            {
                if (config.AuxHeater1 == AuxHeaterType.AUX_HEATER_TYPE_NONE)
                {
                    HideRows(RowIndex.AuxControl1);
                }
                else
                {
                    // Caption is the shared aux format filled with the heater type's message text.
                    string name = string.Format(Resources.Status_AuxTemperature, config.AuxHeater1.ToStringMsg());
                    SetLabel(RowIndex.AuxControl1, ColumnIndex.Label, name);
                }

                if (config.AuxHeater2 == AuxHeaterType.AUX_HEATER_TYPE_NONE)
                {
                    HideRows(RowIndex.AuxControl2);
                }
                else
                {
                    string name = string.Format(Resources.Status_AuxTemperature, config.AuxHeater2.ToStringMsg());
                    SetLabel(RowIndex.AuxControl2, ColumnIndex.Label, name);
                }
            }


            // Valve/Aux oven ...

            if (!config.HasValveOvenModule)
            {
                // Same pattern as the aux control block, for the valve oven module and its two
                // heaters.
                HideRows(RowIndex.ValveOven1, RowIndex.ValveOven2);
            }
            else
            {
                if (config.ValveOvenHeater1 == AuxHeaterType.AUX_HEATER_TYPE_NONE)
                {
                    HideRows(RowIndex.ValveOven1);
                }
                else
                {
                    string name = string.Format(Resources.Status_AuxTemperature, config.ValveOvenHeater1.ToStringMsg());
                    SetLabel(RowIndex.ValveOven1, ColumnIndex.Label, name);
                }

                if (config.ValveOvenHeater2 == AuxHeaterType.AUX_HEATER_TYPE_NONE)
                {
                    HideRows(RowIndex.ValveOven2);
                }
                else
                {
                    string name = string.Format(Resources.Status_AuxTemperature, config.ValveOvenHeater2.ToStringMsg());
                    SetLabel(RowIndex.ValveOven2, ColumnIndex.Label, name);
                }
            }
        }

        /// <summary>
        /// Resets the value cells of every group, including rows hidden by SetConfig; captions keep
        /// their configured text.
        /// </summary>
        public void ClearStatus(bool serverFailed)
        {
            // Oven ...

            ClearValues(RowIndex.Oven);

            // Inlets ...

            ClearValues(InletRows);

            // Detectors ...

            ClearValues(DetectorRows);

            // Auxiliary temperature zones ...

            ClearValues(AuxRows);
        }

        public void UpdateStatus(HermesStatus status)
        {
            // When not connected the table is cleared and nothing else in the snapshot is read.
            bool connected = status.IsConnected;
            if (!connected)
            {
                ClearStatus(false);
                return;
            }

            // Oven
            ShowValues(RowIndex.Oven, status.OvenTemperature);


            // Inlets

            if (status.Inlets != null)
            {
                // Both bounds apply: at most two inlets are shown, and a shorter Inlets array or a
                // null entry leaves that row's texts as they were.
                for (int i = 0; i < 2; ++i)
                {
                    if (i < status.Inlets.Length)
                    {
                        InletStatus inletStatus = status.Inlets[i];
                        if (inletStatus != null)
                        {
                            ShowValues(InletRows[i], inletStatus.Temperature);
                        }
                    }
                }
            }


            // Detectors

            if (status.Detectors != null)
            {
                // Up to four detectors, with the same index pairing as SetConfig; a shorter array
                // or a null entry leaves those rows as they were.
                for (int i = 0; i < 4; ++i)
                {
                    if (i < status.Detectors.Length)
                    {
                        DetectorStatus detStatus = status.Detectors[i];
                        if (detStatus != null)
                        {
                            int index = 2 * i;
                            int indexCell = index + 1;

                            ShowValues(DetectorRows[index], detStatus.Temperature);

                            if (HasCellTemperature(m_config.Detector[i].DetectorType))
                            {
                                ShowValues(DetectorRows[indexCell], detStatus.CellTemperature);
                            }
                        }
                    }
                }
            }

            // Auxiliary temperature zones

            if (status.AuxTemperatures != null)
            {
                // Flags are in AuxRows order, so index i selects the same zone in hasAux, AuxRows
                // and status.AuxTemperatures; e.g. i = 2 shows AuxTemperatures[2] in the
                // ValveOven1 row, and only when HasValveOvenHeater1 is set.
                bool[] hasAux = new[]
                {
                    m_config.HasAuxHeater1,
                    m_config.HasAuxHeater2,
                    m_config.HasValveOvenHeater1,
                    m_config.HasValveOvenHeater2,
                };

                for (int i = 0; i < hasAux.Length; ++i)
                {
                    if (hasAux[i])
                    {
                        // A shorter AuxTemperatures array leaves the later zones untouched.
                        if (i < status.AuxTemperatures.Length)
                        {
                            TemperatureStatus auxStatus = status.AuxTemperatures[i];
                            if (auxStatus != null)
                            {
                                ShowValues(AuxRows[i], auxStatus);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; base.Dispose then releases the control
            // itself and its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemperatureStatusControl));
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblAuxZone4Act = new System.Windows.Forms.Label();
            this.lblAuxZone4Set = new System.Windows.Forms.Label();
            this.lblAuxZone3Act = new System.Windows.Forms.Label();
            this.lblAuxZone3Set = new System.Windows.Forms.Label();
            this.lblAuxZone4Label = new System.Windows.Forms.Label();
            this.lblAuxZone3Label = new System.Windows.Forms.Label();
            this.lblDetAuxLeftAct = new System.Windows.Forms.Label();
            this.lblDetAuxLeftSet = new System.Windows.Forms.Label();
            this.lblDetAuxLeftLabel = new System.Windows.Forms.Label();
            this.lblDetAuxRightAct = new System.Windows.Forms.Label();
            this.lblDetAuxRightSet = new System.Windows.Forms.Label();
            this.lblDetAuxRightLabel = new System.Windows.Forms.Label();
            this.lblOvenSet = new System.Windows.Forms.Label();
            this.lblOvenAct = new System.Windows.Forms.Label();
            this.lblInletFrontLabel = new System.Windows.Forms.Label();
            this.lblInletBackLabel = new System.Windows.Forms.Label();
            this.lblDetFrontLabel = new System.Windows.Forms.Label();
            this.lblDetBackLabel = new System.Windows.Forms.Label();
            this.lblAuxZone1Label = new System.Windows.Forms.Label();
            this.lblAuxZone2Label = new System.Windows.Forms.Label();
            this.lblInletFrontSet = new System.Windows.Forms.Label();
            this.lblInletFrontAct = new System.Windows.Forms.Label();
            this.lblInletBackSet = new System.Windows.Forms.Label();
            this.lblInletBackAct = new System.Windows.Forms.Label();
            this.lblDetFrontSet = new System.Windows.Forms.Label();
            this.lblDetFrontAct = new System.Windows.Forms.Label();
            this.lblDetBackSet = new System.Windows.Forms.Label();
            this.lblDetBackAct = new System.Windows.Forms.Label();
            this.lblAuxZone1Set = new System.Windows.Forms.Label();
            this.lblAuxZone1Act = new System.Windows.Forms.Label();
            this.lblAuxZone2Set = new System.Windows.Forms.Label();
            this.lblAuxZone2Act = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.tableLayoutPanel);
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Name = "groupBox";
            this.groupBox.TabStop = false;
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.label15, 2, 13);
            this.tableLayoutPanel.Controls.Add(this.label14, 1, 13);
            this.tableLayoutPanel.Controls.Add(this.label13, 2, 11);
            this.tableLayoutPanel.Controls.Add(this.label12, 1, 11);
            this.tableLayoutPanel.Controls.Add(this.label11, 2, 9);
            this.tableLayoutPanel.Controls.Add(this.label10, 1, 9);
            this.tableLayoutPanel.Controls.Add(this.label9, 2, 7);
            this.tableLayoutPanel.Controls.Add(this.label8, 1, 7);
            this.tableLayoutPanel.Controls.Add(this.label7, 0, 13);
            this.tableLayoutPanel.Controls.Add(this.label6, 0, 11);
            this.tableLayoutPanel.Controls.Add(this.label5, 0, 9);
            this.tableLayoutPanel.Controls.Add(this.label4, 0, 7);
            this.tableLayoutPanel.Controls.Add(this.lblAuxZone4Act, 2, 18);
            this.tableLayoutPanel.Controls.Add(this.lblAuxZone4Set, 1, 18);
            this.tableLayoutPanel.Controls.Add(this.lblAuxZone3Act, 2, 17);
            this.tableLayoutPanel.Controls.Add(this.lblAuxZone3Set, 1, 17);
            this.tableLayoutPanel.Controls.Add(this.lblAuxZone4Label, 0, 18);
            this.tableLayoutPanel.Controls.Add(this.lblAuxZone3Label, 0, 17);
            this.tableLayoutPanel.Controls.Add(this.lblDetAuxLeftAct, 2, 12);
            this.tableLayoutPanel.Controls.Add(this.lblDetAuxLeftSet, 1, 12);
            this.tableLayoutPanel.Controls.Add(this.lblDetAuxLeftLabel, 0, 12);
            this.tableLayoutPanel.Controls.Add(this.lblDetAuxRightAct, 2, 10);
            this.tableLayoutPanel.Controls.Add(this.lblDetAuxRightSet, 1, 10);
            this.tableLayoutPanel.Controls.Add(this.lblDetAuxRightLabel, 0, 10);
            this.tableLayoutPanel.Controls.Add(this.lblOvenSet, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.lblOvenAct, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.lblInletFrontLabel, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.lblInletBackLabel, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.lblDetFrontLabel, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.lblDetBackLabel, 0, 8);
            this.tableLayoutPanel.Controls.Add(this.lblAuxZone1Label, 0, 15);
            this.tableLayoutPanel.Controls.Add(this.lblAuxZone2Label, 0, 16);
            this.tableLayoutPanel.Controls.Add(this.lblInletFrontSet, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.lblInletFrontAct, 2, 3);
            this.tableLayoutPanel.Controls.Add(this.lblInletBackSet, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.lblInletBackAct, 2, 4);
            this.tableLayoutPanel.Controls.Add(this.lblDetFrontSet, 1, 6);
            this.tableLayoutPanel.Controls.Add(this.lblDetFrontAct, 2, 6);
            this.tableLayoutPanel.Controls.Add(this.lblDetBackSet, 1, 8);
            this.tableLayoutPanel.Controls.Add(this.lblDetBackAct, 2, 8);
            this.tableLayoutPanel.Controls.Add(this.lblAuxZone1Set, 1, 15);
            this.tableLayoutPanel.Controls.Add(this.lblAuxZone1Act, 2, 15);
            this.tableLayoutPanel.Controls.Add(this.lblAuxZone2Set, 1, 16);
            this.tableLayoutPanel.Controls.Add(this.lblAuxZone2Act, 2, 16);
            this.tableLayoutPanel.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.label1, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.label2, 2, 0);
            this.tableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblAuxZone4Act
            // 
            resources.ApplyResources(this.lblAuxZone4Act, "lblAuxZone4Act");
            this.lblAuxZone4Act.Name = "lblAuxZone4Act";
            // 
            // lblAuxZone4Set
            // 
            resources.ApplyResources(this.lblAuxZone4Set, "lblAuxZone4Set");
            this.lblAuxZone4Set.Name = "lblAuxZone4Set";
            // 
            // lblAuxZone3Act
            // 
            resources.ApplyResources(this.lblAuxZone3Act, "lblAuxZone3Act");
            this.lblAuxZone3Act.Name = "lblAuxZone3Act";
            // 
            // lblAuxZone3Set
            // 
            resources.ApplyResources(this.lblAuxZone3Set, "lblAuxZone3Set");
            this.lblAuxZone3Set.Name = "lblAuxZone3Set";
            // 
            // lblAuxZone4Label
            // 
            resources.ApplyResources(this.lblAuxZone4Label, "lblAuxZone4Label");
            this.lblAuxZone4Label.Name = "lblAuxZone4Label";
            // 
            // lblAuxZone3Label
            // 
            resources.ApplyResources(this.lblAuxZone3Label, "lblAuxZone3Label");
            this.lblAuxZone3Label.Name = "lblAuxZone3Label";
            // 
            // lblDetAuxLeftAct
            // 
            resources.ApplyResources(this.lblDetAuxLeftAct, "lblDetAuxLeftAct");
            this.lblDetAuxLeftAct.Name = "lblDetAuxLeftAct";
            // 
            // lblDetAuxLeftSet
            // 
            resources.ApplyResources(this.lblDetAuxLeftSet, "lblDetAuxLeftSet");
            this.lblDetAuxLeftSet.Name = "lblDetAuxLeftSet";
            // 
            // lblDetAuxLeftLabel
            // 
            resources.ApplyResources(this.lblDetAuxLeftLabel, "lblDetAuxLeftLabel");
            this.lblDetAuxLeftLabel.Name = "lblDetAuxLeftLabel";
            // 
            // lblDetAuxRightAct
            // 
            resources.ApplyResources(this.lblDetAuxRightAct, "lblDetAuxRightAct");
            this.lblDetAuxRightAct.Name = "lblDetAuxRightAct";
            // 
            // lblDetAuxRightSet
            // 
            resources.ApplyResources(this.lblDetAuxRightSet, "lblDetAuxRightSet");
            this.lblDetAuxRightSet.Name = "lblDetAuxRightSet";
            // 
            // lblDetAuxRightLabel
            // 
            resources.ApplyResources(this.lblDetAuxRightLabel, "lblDetAuxRightLabel");
            this.lblDetAuxRightLabel.Name = "lblDetAuxRightLabel";
            // 
            // lblOvenSet
            // 
            resources.ApplyResources(this.lblOvenSet, "lblOvenSet");
            this.lblOvenSet.Name = "lblOvenSet";
            // 
            // lblOvenAct
            // 
            resources.ApplyResources(this.lblOvenAct, "lblOvenAct");
            this.lblOvenAct.Name = "lblOvenAct";
            // 
            // lblInletFrontLabel
            // 
            resources.ApplyResources(this.lblInletFrontLabel, "lblInletFrontLabel");
            this.lblInletFrontLabel.Name = "lblInletFrontLabel";
            // 
            // lblInletBackLabel
            // 
            resources.ApplyResources(this.lblInletBackLabel, "lblInletBackLabel");
            this.lblInletBackLabel.Name = "lblInletBackLabel";
            // 
            // lblDetFrontLabel
            // 
            resources.ApplyResources(this.lblDetFrontLabel, "lblDetFrontLabel");
            this.lblDetFrontLabel.Name = "lblDetFrontLabel";
            // 
            // lblDetBackLabel
            // 
            resources.ApplyResources(this.lblDetBackLabel, "lblDetBackLabel");
            this.lblDetBackLabel.Name = "lblDetBackLabel";
            // 
            // lblAuxZone1Label
            // 
            resources.ApplyResources(this.lblAuxZone1Label, "lblAuxZone1Label");
            this.lblAuxZone1Label.Name = "lblAuxZone1Label";
            // 
            // lblAuxZone2Label
            // 
            resources.ApplyResources(this.lblAuxZone2Label, "lblAuxZone2Label");
            this.lblAuxZone2Label.Name = "lblAuxZone2Label";
            // 
            // lblInletFrontSet
            // 
            resources.ApplyResources(this.lblInletFrontSet, "lblInletFrontSet");
            this.lblInletFrontSet.Name = "lblInletFrontSet";
            // 
            // lblInletFrontAct
            // 
            resources.ApplyResources(this.lblInletFrontAct, "lblInletFrontAct");
            this.lblInletFrontAct.Name = "lblInletFrontAct";
            // 
            // lblInletBackSet
            // 
            resources.ApplyResources(this.lblInletBackSet, "lblInletBackSet");
            this.lblInletBackSet.Name = "lblInletBackSet";
            // 
            // lblInletBackAct
            // 
            resources.ApplyResources(this.lblInletBackAct, "lblInletBackAct");
            this.lblInletBackAct.Name = "lblInletBackAct";
            // 
            // lblDetFrontSet
            // 
            resources.ApplyResources(this.lblDetFrontSet, "lblDetFrontSet");
            this.lblDetFrontSet.Name = "lblDetFrontSet";
            // 
            // lblDetFrontAct
            // 
            resources.ApplyResources(this.lblDetFrontAct, "lblDetFrontAct");
            this.lblDetFrontAct.Name = "lblDetFrontAct";
            // 
            // lblDetBackSet
            // 
            resources.ApplyResources(this.lblDetBackSet, "lblDetBackSet");
            this.lblDetBackSet.Name = "lblDetBackSet";
            // 
            // lblDetBackAct
            // 
            resources.ApplyResources(this.lblDetBackAct, "lblDetBackAct");
            this.lblDetBackAct.Name = "lblDetBackAct";
            // 
            // lblAuxZone1Set
            // 
            resources.ApplyResources(this.lblAuxZone1Set, "lblAuxZone1Set");
            this.lblAuxZone1Set.Name = "lblAuxZone1Set";
            // 
            // lblAuxZone1Act
            // 
            resources.ApplyResources(this.lblAuxZone1Act, "lblAuxZone1Act");
            this.lblAuxZone1Act.Name = "lblAuxZone1Act";
            // 
            // lblAuxZone2Set
            // 
            resources.ApplyResources(this.lblAuxZone2Set, "lblAuxZone2Set");
            this.lblAuxZone2Set.Name = "lblAuxZone2Set";
            // 
            // lblAuxZone2Act
            // 
            resources.ApplyResources(this.lblAuxZone2Act, "lblAuxZone2Act");
            this.lblAuxZone2Act.Name = "lblAuxZone2Act";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // TemperatureStatusControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox);
            this.Name = "TemperatureStatusControl";
            this.groupBox.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Host of the table; HideRows shrinks its height as rows collapse.
        /// </summary>
        private GroupBox groupBox;
        /// <summary>
        /// Fixed-size table whose cells are addressed by ColumnIndex and RowIndex.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel;
        /// <summary>
        /// Created and placed by InitializeComponent; the logic above reaches these labels only by
        /// table position through GetLabel, never by field name.
        /// </summary>
        private Label label1;
        private Label label2;
        private Label label3;
        private Label lblOvenSet;
        private Label lblOvenAct;
        private Label lblInletFrontLabel;
        private Label lblInletBackLabel;
        private Label lblDetFrontLabel;
        private Label lblDetBackLabel;
        private Label lblAuxZone1Label;
        private Label lblAuxZone2Label;
        private Label lblInletFrontSet;
        private Label lblInletFrontAct;
        private Label lblInletBackSet;
        private Label lblInletBackAct;
        private Label lblDetFrontSet;
        private Label lblDetFrontAct;
        private Label lblDetBackSet;
        private Label lblDetBackAct;
        private Label lblAuxZone1Set;
        private Label lblAuxZone1Act;
        private Label lblAuxZone2Set;
        private Label lblAuxZone2Act;
        private Label lblDetAuxLeftAct;
        private Label lblDetAuxLeftSet;
        private Label lblDetAuxLeftLabel;
        private Label lblDetAuxRightAct;
        private Label lblDetAuxRightSet;
        private Label lblDetAuxRightLabel;
        private Label lblAuxZone4Act;
        private Label lblAuxZone4Set;
        private Label lblAuxZone3Act;
        private Label lblAuxZone3Set;
        private Label lblAuxZone4Label;
        private Label lblAuxZone3Label;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label4;
        private Label label15;
        private Label label14;
        private Label label13;
        private Label label12;
        private Label label11;
        private Label label10;
        private Label label9;
        private Label label8;
    }
}
