/*
 * Builds a page that edits two settings for each device under the component's symbol that has both
 * an ActiveColumn child and a SystemPressure child. Each setting is a check box and a pump choice
 * in a grid, and a list view beside the grid compares chosen read-only properties across those
 * devices. Initialize must run before the page is used: it collects the devices and creates one
 * step link per setting, in lists that share indexes with the device list, and then fills both
 * controls. The grid holds no values itself: QueryCellInfo reads each cell from its step link, and
 * SaveCellInfo writes the edited text back. When a new method is entered, the pressure links are
 * preset to the only pump's name, or to null.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.FLM3x00.EditorPlugIn.Properties;
using Mivotor.Torrerix.Help;
#endregion

namespace Mivotor.DDK.V2.FLM3x00.EditorPlugIn
{
  public class ColumnPage : UserControl, IInitPage
  {
    /// <summary>
    /// Shared by all instances and set up once, with units on, by the static constructor;
    /// FillColumnView uses it to turn numeric property values into display text.
    /// </summary>
    static private Mivotor.Torrerix.DDK.V2.Symbols.NumericFormatInfo m_NumericPropertyFormatOptions;

    /// <summary>
    /// Grid column indexes: column 0 shows the device name, column 1 a check box for ActiveColumn,
    /// and column 2 a combo box for SystemPressure; grid row 0 is the header row.
    /// </summary>
    const int ColumnColumn = 0;
    const int ActiveColumn = 1;
    const int SystemPressureColumn = 2;

    private IPage m_Page;
    /// <summary>
    /// Names of the properties the list view compares. Only the constructor that takes the array
    /// sets this field.
    /// </summary>
    private string[] m_PropertiesToShow;

    private System.ComponentModel.IContainer components = null;
    private GridControl m_ColumnGrid;
    private ListView m_ColumnView;
    private ColumnHeader columnProperty;

    public ColumnPage()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Rejects a null array here, because FillColumnView enumerates it.
    /// </summary>
    public ColumnPage(string[] propertiesToShow)
    {
      if (propertiesToShow == null)
        throw new ArgumentNullException(nameof(propertiesToShow));

      m_PropertiesToShow = propertiesToShow;
      InitializeComponent();
    }

    static ColumnPage()
    {
      m_NumericPropertyFormatOptions = new Mivotor.Torrerix.DDK.V2.Symbols.NumericFormatInfo();
      m_NumericPropertyFormatOptions.UseUnits = true;
    }

    /// <summary>
    /// These two lists and m_Columns are filled together in Initialize, so index i refers to the
    /// same device in all three and is shown in grid row i + 1.
    /// </summary>
    List<IStepLink> m_ActiveColumnStepLinks = new List<IStepLink>();
    List<IStepLink> m_SystemPressureStepLinks = new List<IStepLink>();

    IEditMethod m_EditMethod;
    List<ISymbol> m_Columns = new List<ISymbol>();

    /// <summary>
    /// Pump names followed by one empty string; the SystemPressure combo box offers these entries.
    /// </summary>
    StringCollection m_SystemPressureChoiceList = new StringCollection();

    public void Initialize(IPage page, IEditMethod editMethod)
    {
      (page as IPageHelpSupport).TopicId = (HelpTopicId)13500200;
      m_Page = page;
      m_Page.Component.PageEnterEvent += Component_PageEnterEvent;
      m_EditMethod = editMethod;

      // find all device symbols with ActiveColumn/SystemPressure properties
      foreach (ISymbol child in page.Component.Symbol.Children)
      {
        if (child is IDevice)
        {
          var activeColumnSymbol = child.Child("ActiveColumn");
          var systemPressureSymbol = child.Child("SystemPressure");
          // A device that lacks either child is skipped, so it gets no grid row and no list view
          // column.
          if (activeColumnSymbol != null && systemPressureSymbol != null)
          {
            m_Columns.Add(child);
            m_ActiveColumnStepLinks.Add(editMethod.CreateStepLink(activeColumnSymbol, m_Page.Component, SeparationMethodStage.AllStages));
            m_SystemPressureStepLinks.Add(editMethod.CreateStepLink(systemPressureSymbol, m_Page.Component, SeparationMethodStage.AllStages));
          }
        }
      }

      // Must follow the loop, because both Fill methods size and label their controls from
      // m_Columns.
      FillColumnGrid();
      FillColumnView();
      CreateSystemPressureChoiceList();
    }

    void Component_PageEnterEvent(object sender, PageEnterArgs e)
    {
      // If this is a new method and the FLM has only one pump, set the system
      // pressure for the first column to that pump.
      if (m_EditMethod.Mode == EditMode.New)
      {
        string firstPumpName = null;
        // With zero pumps or more than one pump, firstPumpName stays null, so every pressure link
        // is cleared. For example, two pumps leave null in every row.
        if (m_Page.Component.SystemComponent.PumpSubsystem.Pumps.Count() == 1)
        {
          firstPumpName = m_Page.Component.SystemComponent.PumpSubsystem.Pumps.First().DeviceSymbol.Name;
        }

        // allow null values for the string symbol.
        foreach (var systemPressureStepLink in m_SystemPressureStepLinks)
        {
          // The symbol is set to accept null before the possibly null name is assigned to it.
          systemPressureStepLink.PropertySymbolValue.AllowNullValue = true;
          (systemPressureStepLink.PropertySymbolValue as IStringSymbolValue).Value = firstPumpName;
        }
      }

      // Drops the grid's cached cell data and repaints, so the cells are queried again and show
      // the values just set.
      m_ColumnGrid.Model.ResetVolatileData();
      m_ColumnGrid.Refresh();
    }

    private void FillColumnGrid()
    {
      // One data row per device below the header: with 3 devices, the data sits in rows 1 to 3.
      m_ColumnGrid.RowCount = m_Columns.Count;

      m_ColumnGrid[0, ColumnColumn].Text = Resources.Column;
      m_ColumnGrid[0, ColumnColumn].HorizontalAlignment = GridHorizontalAlignment.Center;
      m_ColumnGrid[0, ActiveColumn].Text = Resources.Active;
      m_ColumnGrid[0, SystemPressureColumn].Text = Resources.UsePressureFrom;

      var activeColumnStyle = m_ColumnGrid.ColStyles[ActiveColumn];
      activeColumnStyle.CellType = "CheckBox";
      activeColumnStyle.HorizontalAlignment = GridHorizontalAlignment.Center;
      // The cell stores the strings "Yes", "No" or "" instead of booleans, and SaveCellInfo passes
      // that text straight to the step link.
      activeColumnStyle.CheckBoxOptions.IndetermValue = "";
      activeColumnStyle.CheckBoxOptions.CheckedValue = "Yes";
      activeColumnStyle.CheckBoxOptions.UncheckedValue = "No";
      // The third, indeterminate state can be chosen only when an existing method is being edited.
      activeColumnStyle.TriState = (m_EditMethod.Mode == EditMode.Edit);
      activeColumnStyle.CellValueType = typeof(string);

      var pressureColumnStyle = m_ColumnGrid.ColStyles[SystemPressureColumn];
      pressureColumnStyle.CellType = "ComboBox";
      pressureColumnStyle.ShowButtons = GridShowButtons.ShowAlways;
      // A new method allows only entries from the list; other modes let the user type free text.
      pressureColumnStyle.DropDownStyle = (m_EditMethod.Mode == EditMode.New) ? GridDropDownStyle.Exclusive : GridDropDownStyle.Editable;
      pressureColumnStyle.CellValueType = typeof(string);
      pressureColumnStyle.ChoiceList = m_SystemPressureChoiceList;

      int rowIndex = 0;
      foreach (ISymbol column in m_Columns)
      {
        // Incremented before use, so the first device lands in row 1 rather than in the header
        // row.
        rowIndex++;
        GridStyleInfo columnStyle = m_ColumnGrid[rowIndex, ColumnColumn];
        columnStyle.Text = column.Name;

        columnStyle.Font.Bold = false;
      }
    }

    private void CreateSystemPressureChoiceList()
    {
      foreach (var pump in m_Page.Component.SystemComponent.PumpSubsystem.Pumps)
        m_SystemPressureChoiceList.Add(pump.DeviceSymbol.Name);

      // Add an empty string as last element, so that system pressure can be 'unset'.
      m_SystemPressureChoiceList.Add(string.Empty);
    }

    void PropertyView_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Clears any selection at once, so the list view works only as a display.
      m_ColumnView.SelectedItems.Clear();
    }


    void SetColumnViewHeaders()
    {
      foreach (ISymbol column in m_Columns)
        m_ColumnView.Columns.Add(column.Name).Width = -1;
    }

    private void FillColumnView()
    {
      m_ColumnView.Items.Clear();
      m_ColumnView.ShowItemToolTips = true;

      SetColumnViewHeaders();

      // A row appears for a property name only if at least one device has that property with an
      // audit level above Readonly.
      foreach (string propertyName in m_PropertiesToShow)
      {
        bool hasProperty = false;

        // Check whether current column has this property
        foreach (ISymbol column in m_Columns)
        {
          IProperty property = column.Child(propertyName) as IProperty;
          if ((property != null) && (((ISymbol)property).AuditLevel > AuditLevel.Readonly))
          {
            hasProperty = true;
            break;
          }
        }

        if (hasProperty)
        {
          ListViewItem item = m_ColumnView.Items.Add(propertyName);
          foreach (ISymbol column in m_Columns)
          {
            IProperty property = column.Child(propertyName) as IProperty;
            if (property == null)
            {
              // Turning off the item style lets the red text colour apply to this single sub-item.
              item.UseItemStyleForSubItems = false;
              item.SubItems.Add(Resources.NotFound).ForeColor = Color.Red;
            }
            else
            {
              // Each device that has the property overwrites the tooltip, so the last such
              // device's help text is kept.
              item.ToolTipText = property.HelpText;

              IStringProperty stringProperty = property as IStringProperty;
              if (stringProperty != null)
              {
                item.SubItems.Add(stringProperty.Value);
              }
              else
              {
                INumericProperty numericProperty = property as INumericProperty;
                if (numericProperty != null)
                {
                  string formatedValue = numericProperty.DataType.ToString(numericProperty.Value, m_NumericPropertyFormatOptions);
                  item.SubItems.Add(formatedValue);
                }
                else
                  item.SubItems.Add("");
              }
            }
          }
        }
      }
    }

    void m_ColumnGrid_QueryCellInfo(object sender, GridQueryCellInfoEventArgs e)
    {
      // Converts a grid row to a list index: row 1 becomes index 0, and the header row gives -1,
      // which the range checks reject.
      int row = (e.RowIndex - 1);
      if (e.ColIndex == ActiveColumn && m_ActiveColumnStepLinks != null && row >= 0 && row < m_ActiveColumnStepLinks.Count)
      {
        IStepLink stepLink = m_ActiveColumnStepLinks[row];
        if (stepLink != null)
        {
          e.Style.CellValue = stepLink.PropertySymbolValue.BindingValue;
          e.Style.CellTipText = stepLink.Symbol.HelpText;
        }
      }

      if (e.ColIndex == SystemPressureColumn && m_SystemPressureStepLinks != null && row >= 0 && row < m_SystemPressureStepLinks.Count)
      {
        IStepLink stepLink = m_SystemPressureStepLinks[row];
        if (stepLink != null && stepLink.PropertySymbolValue != null)
        {
          e.Style.CellValue = stepLink.PropertySymbolValue.BindingValue;
          e.Style.CellTipText = stepLink.Symbol.HelpText;
        }
      }
    }

    void m_ColumnGrid_SaveCellInfo(object sender, GridSaveCellInfoEventArgs e)
    {
      int row = (e.RowIndex - 1);
      if (e.ColIndex == ActiveColumn && m_ActiveColumnStepLinks != null && row >= 0 && row < m_ActiveColumnStepLinks.Count)
      {
        var stepLink = m_ActiveColumnStepLinks[row];
        if (stepLink != null && stepLink.PropertySymbolValue != null)
        {
          // Writes the check box text "Yes", "No" or "" into the ActiveColumn symbol value.
          stepLink.PropertySymbolValue.BindingValue = e.Style.Text;
        }
      }

      if (e.ColIndex == SystemPressureColumn && m_SystemPressureStepLinks != null && row >= 0 && row < m_SystemPressureStepLinks.Count)
      {
        var stepLink = m_SystemPressureStepLinks[row];
        if (stepLink != null && stepLink.PropertySymbolValue != null)
        {
          // Writes the chosen or typed pump name, which may be the empty entry, into the
          // SystemPressure symbol value.
          stepLink.PropertySymbolValue.BindingValue = e.Style.Text;
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnPage));
      this.m_ColumnGrid = new Syncfusion.Windows.Forms.Grid.GridControl();
      this.m_ColumnView = new System.Windows.Forms.ListView();
      this.columnProperty = new System.Windows.Forms.ColumnHeader();
      ((System.ComponentModel.ISupportInitialize)(this.m_ColumnGrid)).BeginInit();
      this.SuspendLayout();
      //
      // m_ColumnGrid
      //
      this.m_ColumnGrid.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.None;
      resources.ApplyResources(this.m_ColumnGrid, "m_ColumnGrid");
      this.m_ColumnGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_ColumnGrid.ColCount = 2;
      this.m_ColumnGrid.ColWidthEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridColWidth[] {
            new Syncfusion.Windows.Forms.Grid.GridColWidth(0, 150),
            new Syncfusion.Windows.Forms.Grid.GridColWidth(1, 120),
            new Syncfusion.Windows.Forms.Grid.GridColWidth(2, 180)});
      this.m_ColumnGrid.DefaultColWidth = 200;
      this.m_ColumnGrid.Name = "m_ColumnGrid";
      this.m_ColumnGrid.RowCount = 1;
      this.m_ColumnGrid.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeIntoCode;
      this.m_ColumnGrid.SmartSizeBox = false;
      this.m_ColumnGrid.ThemesEnabled = true;
      this.m_ColumnGrid.UseRightToLeftCompatibleTextBox = true;
      this.m_ColumnGrid.SaveCellInfo += new Syncfusion.Windows.Forms.Grid.GridSaveCellInfoEventHandler(this.m_ColumnGrid_SaveCellInfo);
      this.m_ColumnGrid.QueryCellInfo += new Syncfusion.Windows.Forms.Grid.GridQueryCellInfoEventHandler(this.m_ColumnGrid_QueryCellInfo);
      //
      // m_ColumnView
      //
      this.m_ColumnView.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
      resources.ApplyResources(this.m_ColumnView, "m_ColumnView");
      this.m_ColumnView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnProperty});
      this.m_ColumnView.GridLines = true;
      this.m_ColumnView.Name = "m_ColumnView";
      this.m_ColumnView.UseCompatibleStateImageBehavior = false;
      this.m_ColumnView.View = System.Windows.Forms.View.Details;
      this.m_ColumnView.SelectedIndexChanged += new System.EventHandler(this.PropertyView_SelectedIndexChanged);
      //
      // columnProperty
      //
      resources.ApplyResources(this.columnProperty, "columnProperty");
      //
      // ColumnPage
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_ColumnView);
      this.Controls.Add(this.m_ColumnGrid);
      this.Name = "ColumnPage";
      ((System.ComponentModel.ISupportInitialize)(this.m_ColumnGrid)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
