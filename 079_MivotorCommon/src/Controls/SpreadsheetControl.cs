using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// The kind of value a spreadsheet cell holds.
    /// </summary>
    public enum ValueType
    {
        Empty,
        Numeric,
        Text,
        Boolean,
        Error,
    }

    /// <summary>
    /// A rectangle of spreadsheet cells by one-based column (Left, Right) and row (Top, Bottom).
    /// </summary>
    public struct CellRange
    {
        public CellRange(int column, int row)
            : this(column, row, column, row)
        {
        }

        public CellRange(int left, int top, int right, int bottom)
            : this()
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }

        /// <summary>
        /// The address of the top-left cell in A1 notation ("C12").
        /// </summary>
        public string Adress
        {
            get { return ColumnName(Left) + Top.ToString(CultureInfo.InvariantCulture); }
        }

        public bool IntersectsWith(CellRange other)
        {
            return Left <= other.Right && other.Left <= Right && Top <= other.Bottom && other.Top <= Bottom;
        }

        /// <summary>
        /// The same range moved by <paramref name="columns"/> and <paramref name="rows"/>.
        /// </summary>
        public CellRange Shift(int columns, int rows)
        {
            return new CellRange(Left + columns, Top + rows, Right + columns, Bottom + rows);
        }

        public static string ColumnName(int column)
        {
            var name = new StringBuilder();
            for (int rest = column; rest > 0; rest = (rest - 1) / 26)
            {
                name.Insert(0, (char)('A' + (rest - 1) % 26));
            }
            return name.ToString();
        }
    }

    /// <summary>
    /// Reads and writes the page header and footer texts of a sheet, which carry their font in front:
    /// "&amp;"Arial,Bold,10"text" (Excel page-setup codes); a text without a font code keeps the default font.
    /// </summary>
    public static class HeaderFooterParser
    {
        public static void ReadFontAndText(string headerFooter, out Font font, out string text)
        {
            font = null;
            text = headerFooter ?? string.Empty;
            if (!text.StartsWith("&\"", StringComparison.Ordinal))
            {
                return;
            }
            int end = text.IndexOf('"', 2);
            if (end < 0)
            {
                return;
            }
            string[] parts = text.Substring(2, end - 2).Split(',');
            text = text.Substring(end + 1);
            float size = 10;
            if (parts.Length > 2)
            {
                float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out size);
            }
            FontStyle style = FontStyle.Regular;
            if (parts.Length > 1)
            {
                if (parts[1].IndexOf("Bold", StringComparison.OrdinalIgnoreCase) >= 0) style |= FontStyle.Bold;
                if (parts[1].IndexOf("Italic", StringComparison.OrdinalIgnoreCase) >= 0) style |= FontStyle.Italic;
            }
            font = new Font(parts[0], size > 0 ? size : 10, style);
        }

        public static string FormatFrom(string text, Font font)
        {
            if (font == null)
            {
                return text ?? string.Empty;
            }
            string style = (font.Bold ? "Bold" : string.Empty) + (font.Italic ? (font.Bold ? " Italic" : "Italic") : string.Empty);
            return "&\"" + font.Name + "," + (style.Length == 0 ? "Regular" : style) + ","
                + font.Size.ToString(CultureInfo.InvariantCulture) + "\"" + (text ?? string.Empty);
        }
    }
}

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Activates the side-by-side context the spreadsheet component runs in; the managed workbook below needs
    /// none, so the scope only marks where the component is used.
    /// </summary>
    public sealed class FormulaOneSideBySideActivationContextScope : IDisposable
    {
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The spreadsheet component that report definitions render into: one workbook.
    /// </summary>
    public sealed class FormulaOneSpreadsheet : IDisposable
    {
        public FormulaOneSpreadsheet()
        {
            Workbook = new Workbook();
        }

        public Workbook Workbook { get; private set; }

        public void Dispose()
        {
            Workbook.Sheets.Clear();
        }
    }

    /// <summary>
    /// The sheets of a spreadsheet.
    /// </summary>
    public sealed class Workbook
    {
        public Workbook()
        {
            Sheets = new List<Worksheet>();
        }

        public List<Worksheet> Sheets { get; private set; }

        public Worksheet this[string name]
        {
            get { return Sheets.FirstOrDefault(sheet => string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public Worksheet AddSheet(string name)
        {
            var sheet = new Worksheet(name);
            Sheets.Add(sheet);
            return sheet;
        }
    }

    /// <summary>
    /// One sheet: its cells, its page setup and whether it is protected.
    /// </summary>
    public sealed class Worksheet
    {
        public Worksheet(string name)
        {
            Name = name;
            CellRenderer = new CellRenderer();
            PageSetup = new SheetPageSetup();
        }

        public string Name { get; set; }

        public bool Protected { get; set; }

        public CellRenderer CellRenderer { get; private set; }

        public SheetPageSetup PageSetup { get; private set; }

        /// <summary>The last row that holds a cell (one-based; 0 when the sheet is empty).</summary>
        public int LastRow
        {
            get { return CellRenderer.Cells.Keys.Select(key => key.Item1).DefaultIfEmpty(0).Max(); }
        }

        /// <summary>The last column that holds a cell (one-based; 0 when the sheet is empty).</summary>
        public int LastColumn
        {
            get { return CellRenderer.Cells.Keys.Select(key => key.Item2).DefaultIfEmpty(0).Max(); }
        }
    }

    public sealed class SheetPageSetup
    {
        public SheetPageSetup()
        {
            LeftHeader = CenterHeader = RightHeader = LeftFooter = CenterFooter = RightFooter = string.Empty;
        }

        public string LeftHeader { get; set; }
        public string CenterHeader { get; set; }
        public string RightHeader { get; set; }
        public string LeftFooter { get; set; }
        public string CenterFooter { get; set; }
        public string RightFooter { get; set; }
    }

    /// <summary>
    /// The cells of a sheet by one-based (row, column): a value (number, text, truth value or error text) and
    /// an optional Excel formula.
    /// </summary>
    public sealed class CellRenderer
    {
        internal readonly Dictionary<Tuple<int, int>, Cell> Cells = new Dictionary<Tuple<int, int>, Cell>();

        internal sealed class Cell
        {
            public object Value;
            public string Formula;
            public bool IsError;
        }

        public object GetValue(int row, int column)
        {
            Cell cell;
            return Cells.TryGetValue(Tuple.Create(row, column), out cell) ? cell.Value : null;
        }

        public string GetText(int row, int column)
        {
            object value = GetValue(row, column);
            if (value is bool)
            {
                return (bool)value ? "TRUE" : "FALSE";
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
        }

        public ValueType GetValueType(int row, int column)
        {
            Cell cell;
            if (!Cells.TryGetValue(Tuple.Create(row, column), out cell) || cell.Value == null || (cell.Value as string) == string.Empty)
            {
                return ValueType.Empty;
            }
            if (cell.IsError) return ValueType.Error;
            if (cell.Value is bool) return ValueType.Boolean;
            if (cell.Value is string) return ValueType.Text;
            return ValueType.Numeric;
        }

        public string GetFormula(int row, int column)
        {
            Cell cell;
            return Cells.TryGetValue(Tuple.Create(row, column), out cell) ? cell.Formula ?? string.Empty : string.Empty;
        }

        /// <summary>
        /// Sets a value; numbers are kept as double, other values as they are, null empties the cell.
        /// </summary>
        public void SetValue(int row, int column, object value)
        {
            var key = Tuple.Create(row, column);
            if (value == null)
            {
                Cells.Remove(key);
                return;
            }
            if (value is IConvertible && !(value is string) && !(value is bool) && !(value is char) && !(value is DateTime))
            {
                value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            Cells[key] = new Cell { Value = value };
        }

        public void SetError(int row, int column, string message)
        {
            Cells[Tuple.Create(row, column)] = new Cell { Value = message, IsError = true };
        }

        public void SetFormula(int row, int column, string formula)
        {
            var key = Tuple.Create(row, column);
            Cell cell;
            if (!Cells.TryGetValue(key, out cell))
            {
                Cells[key] = cell = new Cell();
            }
            cell.Formula = formula;
        }
    }
}
