using System;
using Mivotor.Common.Controls;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.SheetObjects;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.ProcessingMethods.ReportSheets;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Utilities;
using CellValueType = Mivotor.Common.Controls.ValueType;

namespace Brimerel.Torrerix.Sdk.Data
{
  /// <summary>
  /// Represents a cell within a <see cref="Data.ReportTemplate"/> object. (See <see cref="ICell"/> for details.)
  /// </summary>
  internal class Cell : ICell
  {
    private Sheet m_Sheet;
    private CellRange m_CellRange;

    /// <summary>
    /// Instantiates a new instance of this class.
    /// </summary>
    /// <param name="rowIndex"> The row index of the new cell.</param>
    /// <param name="columnIndex">The column index of the new cell.</param>
    /// <param name="sheet">The sheet that contains the new cell.</param>
    public Cell(int rowIndex, int columnIndex, Sheet sheet)
    {
      m_Sheet = sheet;
      // CellRange takes the column first and the row second. Elsewhere in this class Top is the
      // row and Left is the column, and the renderer calls pass (Top, Left), so row comes before
      // column.
      m_CellRange = new CellRange(columnIndex, rowIndex);
    }

    #region Implementation of ICell

    /// <summary>
    /// Gets the text that is displayed for this cell within a report. (See <see cref="ICell.Text"/> for details.)
    /// </summary>
    public string Text
    {
      get
      {
        return m_Sheet.Adaptee.Renderer.CellRenderer.GetText(m_CellRange.Top, m_CellRange.Left);
      }
    }

    /// <summary>
    /// Gets or sets the value of this cell. (See <see cref="ICell.Value"/> for details.)
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown if the sheet that contains the cell is protected.</exception>
    public object Value
    {
      get
      {
        var value = m_Sheet.Adaptee.Renderer.CellRenderer.GetValue(m_CellRange.Top, m_CellRange.Left);
        //bool values are stored as strings "TRUE" or "FALSE" for historic reasons
        if (m_Sheet.Adaptee.Renderer.CellRenderer.GetValueType(m_CellRange.Top, m_CellRange.Left) == CellValueType.Boolean)
        {
          // Boolean cells hold their value as a string. It is turned into a bool only when
          // bool.TryParse succeeds, and that parse ignores case. Any other content, including null
          // or empty, is returned unchanged.
          if (value is string boolString && !string.IsNullOrEmpty(boolString))
          {
            bool boolValue;
            if (bool.TryParse(boolString, out boolValue))
            {
              value = boolValue;
            }
          }
        }
        return value;
      }
      set
      {
        // The privilege check comes first, so a caller without the privilege gets the privilege
        // failure even when the sheet is also protected.
        m_Sheet.ReportTemplate.CheckPrivilege("ModifyReportTemplate");
        if (m_Sheet.Adaptee.Protected)
        {
          throw new InvalidOperationException(ImplResources.FailedToChangeCellValueProtectedSheet);
        }

        m_Sheet.Adaptee.Renderer.CellRenderer.SetValue(m_CellRange.Top, m_CellRange.Left, value);
        // The sheet is marked modified and the owning data item is forced into a changed state, so
        // the edit is seen at the item level and not only inside the renderer.
        m_Sheet.Adaptee.IsModified = true;
        m_Sheet.Adaptee.Parent.DataItem.ForceChanged();
      }
    }

    /// <summary>
    /// Gets the Excel or Torrerix forumula stored in the cell.  (See <see cref="ICell.Formula"/> for details.)
    /// </summary>
    public string Formula
    {
      get
      {
        // An Excel formula takes precedence over a Torrerix formula. The result is never null,
        // so callers can test it with string.IsNullOrEmpty.
        var formula = GetExcelFormula();
        if (string.IsNullOrEmpty(formula))
        {
          formula = GetTorrerixFormula();
        }
        if (string.IsNullOrEmpty(formula))
        {
          formula = string.Empty;
        }
        return formula;
      }
    }

    /// <summary>
    /// Gets the <see cref="FormulaType"/> of the formula stored in the cell. <see cref="ICell.FormulaType"/> for details.)
    /// </summary>
    public FormulaType FormulaType
    {
      get
      {
        // This uses the same precedence as Formula, so the type always matches the formula text
        // returned. Keep the two in step.
        if (!string.IsNullOrEmpty(GetExcelFormula()))
        {
          return FormulaType.Excel;
        }
        if (!string.IsNullOrEmpty(GetTorrerixFormula()))
        {
          return FormulaType.Torrerix;
        }
        return FormulaType.None;
      }
    }

    /// <summary>
    /// Gets the <see cref="Interfaces.Data.ValueType"/> of the value stored in the cell. (See <see cref="ICell.ValueType"/> for details.)
    /// </summary>
    public Interfaces.Data.ValueType ValueType
    {
      get
      {
        // Excel treats numeric, text, boolean or errors values as constants
        var valueType = m_Sheet.Adaptee.Renderer.CellRenderer.GetValueType(m_CellRange.Top, m_CellRange.Left);
        switch (valueType)
        {
          case CellValueType.Empty:
            return Interfaces.Data.ValueType.Empty;
          case CellValueType.Numeric:
            return Interfaces.Data.ValueType.Numeric;
          case CellValueType.Text:
            return Interfaces.Data.ValueType.Text;
          case CellValueType.Boolean:
            return Interfaces.Data.ValueType.Boolean;
          case CellValueType.Error:
            return Interfaces.Data.ValueType.Error;
          // Any renderer value type not listed here is reported as Error.
          default:
            return Interfaces.Data.ValueType.Error;
        }
      }
    }

    /// <summary>
    /// Gets the cell address of the cell. (See <see cref="ICell.Address"/> for details.)
    /// </summary>
    public string Address
    {
      get { return m_CellRange.Adress; }
    }

    #endregion

    private string GetExcelFormula()
    {
      return m_Sheet.Adaptee.Renderer.CellRenderer.GetFormula(m_CellRange.Top, m_CellRange.Left);
    }

    /// <summary>
    /// The first intersecting cell object that is a formula or table object decides the result, so
    /// the order of the collection matters. Intersecting objects of other kinds are passed over.
    /// </summary>
    private string GetTorrerixFormula()
    {
      // for each sheet object in the sheet object collection of the wrapped sheet
      foreach (var sheetObject in m_Sheet.Adaptee.SheetObjectCollection)
      {
        // boolResult = it is a CellObject and it intersects with the range of the cell (the wrapped CellRange)
        if (sheetObject is ICellObject cellObject && cellObject.IntersectsWithRange(m_CellRange))
        {
          // boolResult = it is a ReportFormulaObject
          if (cellObject is IReportFormulaObject reportFormularObject)
          {
            // then return the formula string of that ReportFormulaObject
            return reportFormularObject.Formula;
          }

          // boolResult = it is a ReportTableObject
          if (cellObject is IReportTableObject reportTableObject)
          {
            // figure out what the relevant cell of each cell object is (in each table copy)
            var range = m_CellRange.Shift(-cellObject.Range.Left, -cellObject.Range.Top);
            // then return the content of that cell
            return reportTableObject.Table.ReportTable.GetCellContent(range.Top, range.Left);
          }
        }
      }
      // nothing found
      return string.Empty;
    }
  }
}
