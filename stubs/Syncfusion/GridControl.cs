// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// GridControl is a virtual grid shown through a DataGridView: row 0 holds the column headers and
// column 0 the row headers; the cells 1..RowCount x 1..ColCount ask QueryCellInfo for their value
// each time they are drawn and report an edit through SaveCellInfo. A column whose style has
// CellType "CheckBox" or "ComboBox" shows check boxes or drop-down lists. Looks (themes, borders,
// fonts, serialization) are only kept.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
    public enum GridSelectionFlags
    {
        None,
        Row
    }

    public enum GridSerializeCellsBehavior
    {
        SerializeIntoCode,
        IncludeOnlyPropertiesToBeSerialized
    }

    public enum GridHorizontalAlignment
    {
        Left,
        Center
    }

    public enum GridShowButtons
    {
        ShowOnCellHover,
        ShowAlways
    }

    public enum GridDropDownStyle
    {
        Editable,
        Exclusive
    }

    public enum GridBorderStyle
    {
        Solid
    }

    public class GridBorder
    {
        public GridBorder(GridBorderStyle style)
        {
            Style = style;
        }

        public GridBorderStyle Style { get; }
    }

    public class GridBordersInfo
    {
        public GridBorder Top { get; set; }

        public GridBorder Bottom { get; set; }

        public GridBorder Left { get; set; }

        public GridBorder Right { get; set; }
    }

    public class GridMarginsInfo
    {
        public int Left { get; set; }

        public int Right { get; set; }

        public int Top { get; set; }
    }

    public class GridFontInfo
    {
        public bool Bold { get; set; }
    }

    public class GridCheckBoxCellInfo
    {
        public string CheckedValue { get; set; } = "True";

        public string UncheckedValue { get; set; } = "False";

        public string IndetermValue { get; set; } = string.Empty;
    }

    /// <summary>The look and the value of a cell, or the defaults of a column.</summary>
    public class GridStyleInfo
    {
        public string CellType { get; set; }

        public object CellValue { get; set; }

        /// <summary>
        /// CellValueType is only copied along and nothing is ever converted to it here, unlike
        /// Syncfusion, which parses entered text into this type, so a value typed into a text
        /// column reaches SaveCellInfo as the editor gives it.
        /// </summary>
        public Type CellValueType { get; set; }

        /// <summary>The cell value as text.</summary>
        public string Text
        {
            get { return CellValue == null ? string.Empty : Convert.ToString(CellValue); }
            set { CellValue = value; }
        }

        public string CellTipText { get; set; }

        public GridHorizontalAlignment HorizontalAlignment { get; set; }

        public GridShowButtons ShowButtons { get; set; }

        public GridDropDownStyle DropDownStyle { get; set; }

        public StringCollection ChoiceList { get; set; }

        public bool TriState { get; set; }

        public GridCheckBoxCellInfo CheckBoxOptions { get; } = new GridCheckBoxCellInfo();

        public GridFontInfo Font { get; } = new GridFontInfo();

        public BrushInfo Interior { get; set; }

        /// <summary>
        /// MaxLength is only kept and does not limit what can be typed into a cell, unlike
        /// Syncfusion, where it caps the length of the edited text.
        /// </summary>
        public int MaxLength { get; set; }

        public GridMarginsInfo TextMargins { get; } = new GridMarginsInfo();

        public GridBordersInfo Borders { get; } = new GridBordersInfo();
    }

    public class GridCellInfoEventArgs : EventArgs
    {
        public GridCellInfoEventArgs(int rowIndex, int colIndex, GridStyleInfo style)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
            Style = style;
        }

        public int RowIndex { get; }

        public int ColIndex { get; }

        public GridStyleInfo Style { get; }
    }

    public class GridQueryCellInfoEventArgs : GridCellInfoEventArgs
    {
        public GridQueryCellInfoEventArgs(int rowIndex, int colIndex, GridStyleInfo style)
            : base(rowIndex, colIndex, style)
        {
        }
    }

    public class GridSaveCellInfoEventArgs : GridCellInfoEventArgs
    {
        public GridSaveCellInfoEventArgs(int rowIndex, int colIndex, GridStyleInfo style)
            : base(rowIndex, colIndex, style)
        {
        }
    }

    public delegate void GridQueryCellInfoEventHandler(object sender, GridQueryCellInfoEventArgs e);

    public delegate void GridSaveCellInfoEventHandler(object sender, GridSaveCellInfoEventArgs e);

    public class GridColWidth
    {
        public GridColWidth(int index, int width)
        {
            Index = index;
            Width = width;
        }

        public int Index { get; }

        public int Width { get; }
    }

    public class GridColWidthCollection
    {
        private readonly GridControl m_Grid;

        internal GridColWidthCollection(GridControl grid)
        {
            m_Grid = grid;
        }

        internal Dictionary<int, int> Widths { get; } = new Dictionary<int, int>();

        public void AddRange(GridColWidth[] widths)
        {
            foreach (GridColWidth width in widths)
            {
                Widths[width.Index] = width.Width;
            }

            m_Grid.RebuildView();
        }
    }

    /// <summary>The default style of each column, by column index.</summary>
    public class GridColStyles
    {
        private readonly Dictionary<int, GridStyleInfo> m_Styles = new Dictionary<int, GridStyleInfo>();

        public GridStyleInfo this[int colIndex]
        {
            get
            {
                GridStyleInfo style;
                if (!m_Styles.TryGetValue(colIndex, out style))
                {
                    style = new GridStyleInfo();
                    m_Styles.Add(colIndex, style);
                }

                return style;
            }
        }
    }

    public class GridModel
    {
        private readonly GridControl m_Grid;

        internal GridModel(GridControl grid)
        {
            m_Grid = grid;
        }

        /// <summary>Drops the shown values so that the next drawing asks QueryCellInfo again.</summary>
        public void ResetVolatileData()
        {
            m_Grid.View.Invalidate();
        }
    }

    public class GridCurrentCell
    {
        private readonly GridControl m_Grid;

        internal GridCurrentCell(GridControl grid)
        {
            m_Grid = grid;
        }

        public bool HasCurrentCell => m_Grid.View.CurrentCell != null;

        /// <summary>Moves to a cell; a header position (row or column 0) leaves no current cell.</summary>
        public bool MoveTo(int rowIndex, int colIndex)
        {
            DataGridView view = m_Grid.View;
            if (rowIndex >= 1 && colIndex >= 1 && rowIndex <= view.RowCount && colIndex <= view.ColumnCount)
            {
                view.CurrentCell = view[colIndex - 1, rowIndex - 1];
                return true;
            }

            view.CurrentCell = null;
            return rowIndex == 0 || colIndex == 0;
        }
    }

    public class GridControl : Control, ISupportInitialize
    {
        private readonly Dictionary<Tuple<int, int>, GridStyleInfo> m_CellStyles = new Dictionary<Tuple<int, int>, GridStyleInfo>();
        private int m_RowCount;
        private int m_ColCount;
        private int m_DefaultColWidth = 65;
        private bool m_Initializing;

        public GridControl()
        {
            View = new DataGridView
            {
                Dock = DockStyle.Fill,
                VirtualMode = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing,
                SelectionMode = DataGridViewSelectionMode.CellSelect,
                MultiSelect = false
            };
            View.CellValueNeeded += OnCellValueNeeded;
            View.CellValuePushed += OnCellValuePushed;
            View.CellToolTipTextNeeded += OnCellToolTipTextNeeded;
            View.CurrentCellDirtyStateChanged += OnCurrentCellDirtyStateChanged;
            View.EditingControlShowing += OnEditingControlShowing;
            View.CellValidating += OnCellValidating;
            View.DataError += (sender, e) => e.ThrowException = false;
            View.GotFocus += (sender, e) => OnGotFocus(e);
            Controls.Add(View);
            ColWidthEntries = new GridColWidthCollection(this);
            Model = new GridModel(this);
            CurrentCell = new GridCurrentCell(this);
        }

        public event GridQueryCellInfoEventHandler QueryCellInfo;

        public event GridSaveCellInfoEventHandler SaveCellInfo;

        /// <summary>Rows below the header row.</summary>
        public int RowCount
        {
            get { return m_RowCount; }
            set
            {
                m_RowCount = Math.Max(0, value);
                RebuildView();
            }
        }

        /// <summary>Columns right of the header column.</summary>
        public int ColCount
        {
            get { return m_ColCount; }
            set
            {
                m_ColCount = Math.Max(0, value);
                RebuildView();
            }
        }

        public int DefaultColWidth
        {
            get { return m_DefaultColWidth; }
            set
            {
                m_DefaultColWidth = value;
                RebuildView();
            }
        }

        public GridColWidthCollection ColWidthEntries { get; }

        public GridColStyles ColStyles { get; } = new GridColStyles();

        public GridModel Model { get; }

        public GridCurrentCell CurrentCell { get; }

        /// <summary>The stored style of one cell; row 0 and column 0 are the headers.</summary>
        public GridStyleInfo this[int rowIndex, int colIndex]
        {
            get
            {
                var key = Tuple.Create(rowIndex, colIndex);
                GridStyleInfo style;
                if (!m_CellStyles.TryGetValue(key, out style))
                {
                    style = new GridStyleInfo();
                    m_CellStyles.Add(key, style);
                }

                return style;
            }
        }

        public BorderStyle BorderStyle
        {
            get { return View.BorderStyle; }
            set { View.BorderStyle = value; }
        }

        /// <summary>
        /// AllowSelection is only kept: the view always selects a single cell, whatever this is set
        /// to, unlike Syncfusion, where it decides whether whole rows can be selected.
        /// </summary>
        public GridSelectionFlags AllowSelection { get; set; }

        public bool WantTabKey
        {
            get { return !View.StandardTab; }
            set { View.StandardTab = !value; }
        }

        public GridSerializeCellsBehavior SerializeCellsBehavior { get; set; }

        public bool SmartSizeBox { get; set; }

        public bool ThemesEnabled { get; set; }

        public bool UseRightToLeftCompatibleTextBox { get; set; }

        internal DataGridView View { get; }

        public override void Refresh()
        {
            RebuildView();
            base.Refresh();
        }

        void ISupportInitialize.BeginInit()
        {
            m_Initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            m_Initializing = false;
            RebuildView();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RebuildView();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                RebuildView();
            }
        }

        /// <summary>Makes the DataGridView's columns, headers and rows follow the grid's styles.</summary>
        internal void RebuildView()
        {
            if (m_Initializing)
            {
                return;
            }

            DataGridViewCell current = View.CurrentCell;
            int currentRow = current?.RowIndex ?? -1;
            int currentCol = current?.ColumnIndex ?? -1;
            View.RowCount = 0;
            while (View.ColumnCount > m_ColCount)
            {
                View.Columns.RemoveAt(View.ColumnCount - 1);
            }

            for (int col = 1; col <= m_ColCount; col++)
            {
                GridStyleInfo colStyle = ColStyles[col];
                DataGridViewColumn column = col <= View.ColumnCount ? View.Columns[col - 1] : null;
                DataGridViewColumn wanted = CreateColumn(colStyle, column);
                if (wanted != column)
                {
                    if (column != null)
                    {
                        View.Columns.RemoveAt(col - 1);
                    }

                    View.Columns.Insert(col - 1, wanted);
                    column = wanted;
                }

                GridStyleInfo header = QueryStyle(0, col);
                column.HeaderText = header.Text;
                column.ToolTipText = header.CellTipText ?? string.Empty;
                column.HeaderCell.Style.Alignment = ToContentAlignment(header.HorizontalAlignment);
                column.DefaultCellStyle.Alignment = ToContentAlignment(colStyle.HorizontalAlignment);
                column.Width = ColumnWidth(col);
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            View.RowHeadersWidth = Math.Max(4, ColumnWidth(0));
            View.RowCount = m_RowCount;
            for (int row = 1; row <= m_RowCount; row++)
            {
                View.Rows[row - 1].HeaderCell.Value = QueryStyle(row, 0).Text;
            }

            if (currentRow >= 0 && currentRow < View.RowCount && currentCol >= 0 && currentCol < View.ColumnCount)
            {
                View.CurrentCell = View[currentCol, currentRow];
            }

            View.Invalidate();
        }

        private int ColumnWidth(int colIndex)
        {
            int width;
            return ColWidthEntries.Widths.TryGetValue(colIndex, out width) ? width : m_DefaultColWidth;
        }

        private static DataGridViewContentAlignment ToContentAlignment(GridHorizontalAlignment alignment)
        {
            return alignment == GridHorizontalAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// The DataGridView column type comes only from the column style, so a CellType set by
        /// QueryCellInfo or on one cell changes neither the editor nor the look of that cell,
        /// unlike Syncfusion, where each cell can have its own cell type.
        /// </summary>
        private static DataGridViewColumn CreateColumn(GridStyleInfo colStyle, DataGridViewColumn existing)
        {
            if (colStyle.CellType == "CheckBox")
            {
                var checkColumn = existing as DataGridViewCheckBoxColumn ?? new DataGridViewCheckBoxColumn();
                checkColumn.ThreeState = colStyle.TriState;
                return checkColumn;
            }

            if (colStyle.CellType == "ComboBox")
            {
                var comboColumn = existing as DataGridViewComboBoxColumn ?? new DataGridViewComboBoxColumn();
                comboColumn.DisplayStyle = colStyle.ShowButtons == GridShowButtons.ShowAlways
                    ? DataGridViewComboBoxDisplayStyle.DropDownButton
                    : DataGridViewComboBoxDisplayStyle.Nothing;
                comboColumn.Items.Clear();
                if (colStyle.ChoiceList != null)
                {
                    foreach (string choice in colStyle.ChoiceList)
                    {
                        comboColumn.Items.Add(choice);
                    }
                }

                return comboColumn;
            }

            return existing != null && existing.GetType() == typeof(DataGridViewTextBoxColumn) ? existing : new DataGridViewTextBoxColumn();
        }

        /// <summary>The column's style, then the cell's own value, then what QueryCellInfo sets.</summary>
        private GridStyleInfo QueryStyle(int rowIndex, int colIndex)
        {
            GridStyleInfo colStyle = ColStyles[colIndex];
            var style = new GridStyleInfo
            {
                CellType = colStyle.CellType,
                CellValueType = colStyle.CellValueType,
                HorizontalAlignment = colStyle.HorizontalAlignment,
                ShowButtons = colStyle.ShowButtons,
                DropDownStyle = colStyle.DropDownStyle,
                ChoiceList = colStyle.ChoiceList,
                TriState = colStyle.TriState,
                CellValue = colStyle.CellValue,
                CellTipText = colStyle.CellTipText
            };
            style.CheckBoxOptions.CheckedValue = colStyle.CheckBoxOptions.CheckedValue;
            style.CheckBoxOptions.UncheckedValue = colStyle.CheckBoxOptions.UncheckedValue;
            style.CheckBoxOptions.IndetermValue = colStyle.CheckBoxOptions.IndetermValue;

            GridStyleInfo cellStyle;
            if (m_CellStyles.TryGetValue(Tuple.Create(rowIndex, colIndex), out cellStyle))
            {
                // Of a cell's own stored style only the value and the tip text, plus the alignment
                // of header cells, are used; fonts, interiors, choice lists and cell types set on
                // a single cell are ignored here, while Syncfusion applies them.
                style.CellValue = cellStyle.CellValue ?? style.CellValue;
                style.CellTipText = cellStyle.CellTipText ?? style.CellTipText;
                if (rowIndex == 0 || colIndex == 0)
                {
                    style.HorizontalAlignment = cellStyle.HorizontalAlignment;
                }
            }

            QueryCellInfo?.Invoke(this, new GridQueryCellInfoEventArgs(rowIndex, colIndex, style));
            return style;
        }

        private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            GridStyleInfo style = QueryStyle(e.RowIndex + 1, e.ColumnIndex + 1);
            if (style.CellType == "CheckBox")
            {
                string text = style.Text;
                GridCheckBoxCellInfo options = style.CheckBoxOptions;
                if (style.TriState)
                {
                    e.Value = text == options.CheckedValue ? CheckState.Checked : text == options.UncheckedValue ? CheckState.Unchecked : CheckState.Indeterminate;
                }
                else
                {
                    e.Value = text == options.CheckedValue;
                }
            }
            else if (style.CellType == "ComboBox")
            {
                var column = View.Columns[e.ColumnIndex] as DataGridViewComboBoxColumn;
                if (column != null && !column.Items.Contains(style.Text))
                {
                    column.Items.Add(style.Text);
                }

                e.Value = style.Text;
            }
            else
            {
                e.Value = style.CellValue;
            }
        }

        private void OnCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            int rowIndex = e.RowIndex + 1;
            int colIndex = e.ColumnIndex + 1;
            GridStyleInfo colStyle = ColStyles[colIndex];
            object value = e.Value;
            if (colStyle.CellType == "CheckBox")
            {
                GridCheckBoxCellInfo options = colStyle.CheckBoxOptions;
                if (value is CheckState)
                {
                    var state = (CheckState)value;
                    value = state == CheckState.Checked ? options.CheckedValue : state == CheckState.Unchecked ? options.UncheckedValue : options.IndetermValue;
                }
                else
                {
                    value = Equals(value, true) ? options.CheckedValue : options.UncheckedValue;
                }
            }

            // The pushed value is always stored in the cell's own style as well, whatever a
            // SaveCellInfo handler does with it; these event args have no Handled flag, unlike
            // Syncfusion's.
            GridStyleInfo cellStyle = this[rowIndex, colIndex];
            cellStyle.CellValue = value;
            var style = new GridStyleInfo { CellType = colStyle.CellType, CellValueType = colStyle.CellValueType, CellValue = value };
            SaveCellInfo?.Invoke(this, new GridSaveCellInfoEventArgs(rowIndex, colIndex, style));
        }

        private void OnCellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                e.ToolTipText = QueryStyle(e.RowIndex + 1, e.ColumnIndex + 1).CellTipText ?? string.Empty;
            }
        }

        private void OnCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A check box takes effect when clicked, not only when the cell is left.
            if (View.IsCurrentCellDirty && View.CurrentCell is DataGridViewCheckBoxCell)
            {
                View.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var comboBox = e.Control as ComboBox;
            if (comboBox != null && View.CurrentCell != null)
            {
                GridStyleInfo colStyle = ColStyles[View.CurrentCell.ColumnIndex + 1];
                comboBox.DropDownStyle = colStyle.DropDownStyle == GridDropDownStyle.Editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            }
        }

        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Text typed into an editable drop-down list is kept as a choice of its own.
            var column = View.Columns[e.ColumnIndex] as DataGridViewComboBoxColumn;
            string text = e.FormattedValue as string;
            if (column != null && text != null && !column.Items.Contains(text) && ColStyles[e.ColumnIndex + 1].DropDownStyle == GridDropDownStyle.Editable)
            {
                column.Items.Add(text);
            }
        }
    }
}
