using System;
using System.Drawing;
using System.Windows.Forms;

using Brimerel.GCMS.Common.DataModel;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.DeviceInfo;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Status
{
    /// <summary>
    /// User control for displaying detector status information.
    /// </summary>
    public partial class DetectorStatusControl : UserControl, IStatusControl
    {
        #region Member Variables

        // format string for detector signal levels
        private const string SignalLevelFormat = "G4";

        // indexes for detector table rows
        private enum RowIndex
        {
             /// <summary>
             /// Values must match the row numbers used when the labels are added to
             /// tableLayoutPanel in the designer file. GetControlFromPosition looks cells up by
             /// these numbers.
             /// </summary>
             SignalFront = 0
           , StateFront = 1
           , Separator1 = 2
           , SignalBack = 3
           , StateBack = 4
           , Separator2 = 5
           , SignalAuxRight = 6
           , StateAuxRight = 7
           , Separator3 = 8
           , SignalAuxLeft = 9
           , StateAuxLeft = 10
        }

        // indexes for detector table columns
        private enum ColumnIndex
        {
             /// <summary>
             /// Values must match the column numbers used in the designer file: label text, value,
             /// units.
             /// </summary>
             Label = 0
           , Value = 1
           , Units = 2
        }

        // row indexes for front detector
        private static readonly RowIndex[] FrontRows = new RowIndex[] {
             RowIndex.SignalFront
           , RowIndex.StateFront
           , RowIndex.Separator1
        };

        // row indexes for back detector
        private static readonly RowIndex[] BackRows = new RowIndex[] {
             RowIndex.SignalBack
           , RowIndex.StateBack
           , RowIndex.Separator1
        };

        // row indexes for aux right detector
        private static readonly RowIndex[] AuxRightRows = new RowIndex[] {
             RowIndex.SignalAuxRight
           , RowIndex.StateAuxRight
           , RowIndex.Separator2
        };

        // row indexes for aux left detector
        private static readonly RowIndex[] AuxLeftRows = new RowIndex[] {
             RowIndex.SignalAuxLeft
           , RowIndex.StateAuxLeft
           , RowIndex.Separator3
        };

        // row indexes for each detector
        private static readonly RowIndex[][] DetectorRows = new RowIndex[][] {
            FrontRows, BackRows, AuxRightRows, AuxLeftRows
        };

        // collection of text to label the signal levels for each detector
        private static readonly string[] SignalLabels = new string[] {
               Resources.Status_DetSignalFront
            ,  Resources.Status_DetSignalBack
            ,  Resources.Status_DetSignalAuxRight
            ,  Resources.Status_DetSignalAuxLeft
        };

        // collection of text to label the status of each detector
        private static readonly string[] StateLabels = new string[] {
               Resources.Status_DetStateFront
            ,  Resources.Status_DetStateBack
            ,  Resources.Status_DetStateAuxRight
            ,  Resources.Status_DetStateAuxLeft
        };

        // indexes for signal and state data in arrays
        private const int Signal = 0;   // index for signal cells
        /// <summary>
        /// These index into each per-detector row array, so every array must list its signal row
        /// first and its state row second.
        /// </summary>
        private const int State = 1;    // index for state cells

        // local copy of config data
        private HermesConfig m_config;

        #endregion

        #region Constructors

        public DetectorStatusControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public and Private Methods

        /// <summary>
        /// Hides the specified rows representing detectors that are not present.
        /// </summary>
        /// <param name="rows">An array of detector row indexes.</param>
        private void HideRows(params RowIndex[] rows)
        {
            foreach (var row in rows )
            {
                int rowIndex = (int)row;
                int rowCount = tableLayoutPanel.RowCount;
                if (rowIndex < rowCount)
                {
                    // Read the height before zeroing it so the group box shrinks by exactly the
                    // row's former height. A row hidden a second time already has height 0, so the
                    // box does not shrink again. Rows beyond RowCount are skipped and leave the
                    // box size unchanged.
                    float height = tableLayoutPanel.RowStyles[rowIndex].Height;
                    tableLayoutPanel.RowStyles[rowIndex].Height = 0.0F;
                    groupBox.Height -= (int)height;
                }

                // adjust size of scrolling area
                AutoScrollMinSize = new Size(AutoScrollMinSize.Width, groupBox.Bottom + 8);
            }
        }

        /// <summary>
        /// Gets the <see cref="Label"/> in the specified cell.
        /// </summary>
        /// <param name="row">The table row.</param>
        /// <param name="column">The table column.</param>
        /// <returns>A <see cref="Label"/>.</returns>
        private Label GetLabel(RowIndex row, ColumnIndex column)
        {
            return tableLayoutPanel.GetControlFromPosition((int)column, (int)row) as Label;
        }

        /// <summary>
        /// Sets the given <paramref name="text"/> into the <see cref="Label"/>
        /// in the specified cell.
        /// </summary>
        /// <param name="row">The table row.</param>
        /// <param name="column">The table column.</param>
        /// <param name="text">The text to set into the label.</param>
        private void SetLabel(RowIndex row, ColumnIndex column, String text)
        {
            Label lbl = GetLabel(row, column);
            if (lbl != null)
            {
                lbl.Text = text;
            }
        }

        /// <summary>
        /// Clears any values in table cells adjacent to the specified
        /// row labels.
        /// </summary>
        /// <param name="rows">An array of row labels.</param>
        private void ClearValues(params RowIndex[] rows)
        {
            foreach (RowIndex row in rows)
            {
                SetLabel(row, ColumnIndex.Value, Resources.StatusValue_ValueNotAvailable);
            }
        }

        /// <summary>
        /// Displays status information for the specified detector in the
        /// specified table rows.
        /// </summary>
        /// <param name="rows">An array of row indices.</param>
        /// <param name="status">The detector status.</param>
        private void ShowValues(RowIndex[] rows, DetectorStatus status)
        {
            // A null status leaves the previous values on screen.
            if (status != null)
            {
                // "G4" keeps four significant digits. For example, 1.23456 shows as "1.235" and
                // 12345.6 shows as "1.235E+04".
                SetLabel(rows[Signal], ColumnIndex.Value,
                    status.SignalLevel.ToString(SignalLevelFormat));

                SetLabel(rows[State], ColumnIndex.Value,
                    status.State.ToStringMsg());
            }
        }
        #endregion

        #region Implementation of IStatusControl

        public void SetConfig(HermesConfig config)
        {
            m_config = config;

            // Index i ties together DetectorRows, SignalLabels, StateLabels and config.Detector,
            // so all four must use the same order: front, back, aux right, aux left.
            // config.Detector needs at least DetectorRows.Length entries.
            for (int i = 0; i < DetectorRows.Length; i++)
            {
                DetectorType type = config.Detector[i].DetectorType;
                if (type != DetectorType.None)
                {
                    string typeMsg = type.ToStringMsg();
                    // The label resource is a format string that receives the detector type text,
                    // so a resource without a placeholder shows no type.
                    SetLabel(DetectorRows[i][Signal], ColumnIndex.Label,
                        string.Format(SignalLabels[i], typeMsg));

                    SetLabel(DetectorRows[i][Signal], ColumnIndex.Units,
                        Detector.GetDataUnits(type));

                    SetLabel(DetectorRows[i][State], ColumnIndex.Label,
                        string.Format(StateLabels[i], typeMsg));
                }
                else
                {
                    // A detector set to None has its rows hidden rather than labelled, so its
                    // cells keep their designer text.
                    HideRows(DetectorRows[i]);
                }
            }
        }

        public void ClearStatus(bool serverFailed)
        {
            for (int i = 0; i < DetectorRows.Length; i++)
            {
                // m_config is read here, so SetConfig must run before the first clear. Hidden
                // detectors are skipped.
                if (m_config.Detector[i].DetectorType != DetectorType.None)
                {
                    ClearValues(DetectorRows[i]);
                }
            }
        }

        public void UpdateStatus(HermesStatus status)
        {
            // On disconnect, values are reset to the not-available text rather than left stale.
            if (!status.IsConnected)
            {
                ClearStatus(false);
                return;
            }

            DetectorStatus[] detectors = status.Detectors;
            if (detectors != null)
            {
                for (int i = 0; i < DetectorRows.Length; i++)
                {
                    // If the status array is shorter than the table, or an entry is null, that
                    // detector keeps its last shown values instead of being cleared.
                    if (i < detectors.Length && detectors[i] != null)
                    {
                        ShowValues(DetectorRows[i], detectors[i]);
                    }
                }
            }
        }
        #endregion
    }
}
