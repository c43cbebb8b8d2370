using System;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;

namespace Mivotor.DDK.V2.TCC3x00.EditorPlugIn
{
    /// <summary>
    /// Summary description for ColumnPage.
    /// </summary>
    public class ColumnPage : UserControl, Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IInitPage
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnPage));
            this.m_ColumnGrid = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.m_ColumnPropertyView1 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.ColumnPropertyView();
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
            new Syncfusion.Windows.Forms.Grid.GridColWidth(0, 150),   new Syncfusion.Windows.Forms.Grid.GridColWidth(1, 120),   new Syncfusion.Windows.Forms.Grid.GridColWidth(2, 180)});
            this.m_ColumnGrid.DefaultColWidth = 200;
            this.m_ColumnGrid.Name = "m_ColumnGrid";
            this.m_ColumnGrid.RowCount = 1;
            this.m_ColumnGrid.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.IncludeOnlyPropertiesToBeSerialized;
            this.m_ColumnGrid.SmartSizeBox = false;
            this.m_ColumnGrid.ThemesEnabled = true;
            this.m_ColumnGrid.UseRightToLeftCompatibleTextBox = true;
            this.m_ColumnGrid.SaveCellInfo += new Syncfusion.Windows.Forms.Grid.GridSaveCellInfoEventHandler(this.m_ColumnGrid_SaveCellInfo);
            this.m_ColumnGrid.QueryCellInfo += new Syncfusion.Windows.Forms.Grid.GridQueryCellInfoEventHandler(this.m_ColumnGrid_QueryCellInfo);
            // 
            // m_ColumnPropertyView1
            // 
            resources.ApplyResources(this.m_ColumnPropertyView1, "m_ColumnPropertyView1");
            this.m_ColumnPropertyView1.GridLines = true;
            this.m_ColumnPropertyView1.MinimumPropertyAuditLevel = ((Mivotor.Torrerix.DDK.V2.Symbols.Client.AuditLevel)((((Mivotor.Torrerix.DDK.V2.Symbols.Client.AuditLevel.Standard | Mivotor.Torrerix.DDK.V2.Symbols.Client.AuditLevel.Application)
                        | Mivotor.Torrerix.DDK.V2.Symbols.Client.AuditLevel.System)
                        | Mivotor.Torrerix.DDK.V2.Symbols.Client.AuditLevel.ComSystem)));
            this.m_ColumnPropertyView1.Name = "m_ColumnPropertyView1";
            this.m_ColumnPropertyView1.ShowItemToolTips = true;
            this.m_ColumnPropertyView1.UseCompatibleStateImageBehavior = false;
            this.m_ColumnPropertyView1.View = System.Windows.Forms.View.Details;
            // 
            // ColumnPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_ColumnPropertyView1);
            this.Controls.Add(this.m_ColumnGrid);
            this.Name = "ColumnPage";
            ((System.ComponentModel.ISupportInitialize)(this.m_ColumnGrid)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        private void ColumnGrid_GotFocus(object sender, EventArgs e)
        {
            if (!this.m_ColumnGrid.CurrentCell.HasCurrentCell)
            {
                if (m_Columns.Count > 0)
                {
                    m_ColumnGrid.CurrentCell.MoveTo(1, 1);
                }
                else
                {
                    m_ColumnGrid.CurrentCell.MoveTo(0, 0);
                }
            }
        }
        public void Initialize(Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IPage page, Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IEditMethod editMethod)
        {
            ((Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions.IPageHelpSupport)page).TopicId = Mivotor.Torrerix.Help.HelpTopicIds.TCC.ColumnsPage03705;

            m_Page = page;
            m_Page.Component.PageEnterEvent += Component_PageEnterEvent;
            m_EditMethod = editMethod;

            foreach (Mivotor.Torrerix.DDK.V2.Symbols.Client.ISymbol symbol in page.Component.Symbol.Children.Where(symbol => symbol.IsColumn()))
            {
                Mivotor.Torrerix.DDK.V2.Symbols.Client.ISymbol activeSymbol = symbol.Child("ActiveColumn");
                Mivotor.Torrerix.DDK.V2.Symbols.Client.ISymbol systemPressureSymbol = symbol.Child("SystemPressure");

                // Populate a list with columns for future use
                // Lists are synchronected
                m_Columns.Add(symbol);
                m_ActiveColumnStepLinks.Add(editMethod.CreateStepLink(activeSymbol, page.Component, Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SeparationMethodStage.Component));
                m_SystemPressureStepLinks.Add(editMethod.CreateStepLink(systemPressureSymbol, page.Component, Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SeparationMethodStage.Component));
            }

            // Fill grid
            FillColumnGrid();

            // Prepare list with pumps
            CreateSystemPressureChoiceList();
        }

        private void Component_PageEnterEvent(object sender, Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.PageEnterArgs e)
        {
            if (m_EditMethod.Mode == Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.EditMode.Create && m_FirstVisited)
            {
                // Try to find the first pump and use it
                string defaultSystemPressureDeviceName = null;

                if (m_Page.Component.SystemComponent.PumpSubsystem.Pumps.Count() == 1)
                {
                    defaultSystemPressureDeviceName = m_Page.Component.SystemComponent.PumpSubsystem.Pumps.First().DeviceSymbol.Name;
                }

                foreach (Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IStepLink stepLink in m_SystemPressureStepLinks)
                {
                    stepLink.PropertySymbolValue.AllowNullValue = true;
                    ((Mivotor.Torrerix.DDK.V2.Symbols.IStringSymbolValue)stepLink.PropertySymbolValue).Value = defaultSystemPressureDeviceName;
                }
            }

            m_ColumnGrid.Model.ResetVolatileData();
            m_ColumnGrid.Refresh();

            m_FirstVisited = false;
        }

        private void FillColumnGrid()
        {
            m_ColumnGrid.RowCount = m_Columns.Count;

            m_ColumnGrid[0, ColumnColumn].Text = Mivotor.DDK.V2.TCC3x00.EditorPlugIn.Properties.Resources.Column;
            m_ColumnGrid[0, ColumnColumn].HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
            m_ColumnGrid[0, ActiveColumn].Text = Mivotor.DDK.V2.TCC3x00.EditorPlugIn.Properties.Resources.Active;
            m_ColumnGrid[0, SystemPressureColumn].Text = Mivotor.DDK.V2.TCC3x00.EditorPlugIn.Properties.Resources.UsePressureFrom;

            // Configure checkbox column
            Syncfusion.Windows.Forms.Grid.GridStyleInfo csi = m_ColumnGrid.ColStyles[ActiveColumn];
            csi.CellType = "CheckBox";
            csi.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
            csi.CheckBoxOptions.IndetermValue = "";
            csi.CheckBoxOptions.CheckedValue = "Yes";
            csi.CheckBoxOptions.UncheckedValue = "No";
            csi.TriState = (m_EditMethod.Mode == Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.EditMode.Modify);
            csi.CellValueType = typeof(string);

            // Configure pump combo box column
            Syncfusion.Windows.Forms.Grid.GridStyleInfo psi = m_ColumnGrid.ColStyles[SystemPressureColumn];
            psi.CellType = "ComboBox";
            psi.ShowButtons = Syncfusion.Windows.Forms.Grid.GridShowButtons.ShowOnCellHover;
            psi.DropDownStyle = (m_EditMethod.Mode == Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.EditMode.Create ? Syncfusion.Windows.Forms.Grid.GridDropDownStyle.Editable : Syncfusion.Windows.Forms.Grid.GridDropDownStyle.Exclusive);
            psi.CellValueType = typeof(string);
            psi.ChoiceList = m_SystemPressureChoiceList;

            int rIndex = 0;
            foreach (Mivotor.Torrerix.DDK.V2.Symbols.Client.ISymbol sym in m_Columns)
            {
                rIndex++;

                Syncfusion.Windows.Forms.Grid.GridStyleInfo s = m_ColumnGrid[rIndex, ColumnColumn];
                s.Text = sym.Name;
                s.Font.Bold = false;
            }
        }

        private void CreateSystemPressureChoiceList()
        {
            foreach (Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IPumpDescription pd in m_Page.Component.SystemComponent.PumpSubsystem.Pumps)
            {
                m_SystemPressureChoiceList.Add(pd.DeviceSymbol.Name);
            }

            // allow empty choice
            m_SystemPressureChoiceList.Add(string.Empty);
        }

        private void m_ColumnGrid_QueryCellInfo(object sender, Syncfusion.Windows.Forms.Grid.GridQueryCellInfoEventArgs e)
        {
            int rIndex = e.RowIndex - 1;

            if (e.ColIndex == ActiveColumn && m_ActiveColumnStepLinks != null && rIndex >= 0 && rIndex < m_ActiveColumnStepLinks.Count)
            {
                Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IStepLink step = m_ActiveColumnStepLinks[rIndex];

                if (step != null)
                {
                    e.Style.CellValue = step.PropertySymbolValue.BindingValue;
                    e.Style.CellTipText = step.Symbol.HelpText;
                }
            }

            if (e.ColIndex == SystemPressureColumn && m_SystemPressureStepLinks != null && rIndex >= 0 && rIndex < m_SystemPressureStepLinks.Count)
            {
                Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IStepLink step = m_SystemPressureStepLinks[rIndex];

                if (step != null && step.PropertySymbolValue != null)
                {
                    e.Style.CellValue = step.PropertySymbolValue.BindingValue;
                    e.Style.CellTipText = step.Symbol.HelpText;
                }
            }
        }

        private void m_ColumnGrid_SaveCellInfo(object sender, Syncfusion.Windows.Forms.Grid.GridSaveCellInfoEventArgs e)
        {
            int rIndex = e.RowIndex - 1;

            if (e.ColIndex == ActiveColumn && m_ActiveColumnStepLinks != null && rIndex >= 0 && rIndex < m_ActiveColumnStepLinks.Count)
            {
                Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IStepLink step = m_ActiveColumnStepLinks[rIndex];

                if (step != null && step.PropertySymbolValue != null)
                {
                    step.PropertySymbolValue.BindingValue = e.Style.Text;
                }
            }

            if (e.ColIndex == SystemPressureColumn && m_SystemPressureStepLinks != null && rIndex >= 0 && rIndex < m_SystemPressureStepLinks.Count)
            {
                Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IStepLink step = m_SystemPressureStepLinks[rIndex];

                if (step != null && step.PropertySymbolValue != null)
                {
                    step.PropertySymbolValue.BindingValue = e.Style.Text;
                }
            }
        }

        private static Mivotor.Torrerix.DDK.V2.Symbols.NumericFormatInfo m_NumericPropertyFormatOptions = new Mivotor.Torrerix.DDK.V2.Symbols.NumericFormatInfo();
        private const int ColumnColumn = 0;
        private const int ActiveColumn = 1;
        private const int SystemPressureColumn = 2;

        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IPage m_Page = null;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IEditMethod m_EditMethod = null;

        private System.Collections.Generic.List<Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IStepLink> m_ActiveColumnStepLinks = new System.Collections.Generic.List<Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IStepLink>();
        private System.Collections.Generic.List<Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IStepLink> m_SystemPressureStepLinks = new System.Collections.Generic.List<Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IStepLink>();
        private System.Collections.Generic.List<Mivotor.Torrerix.DDK.V2.Symbols.Client.ISymbol> m_Columns = new System.Collections.Generic.List<Mivotor.Torrerix.DDK.V2.Symbols.Client.ISymbol>();

        private System.Collections.Specialized.StringCollection m_SystemPressureChoiceList = new System.Collections.Specialized.StringCollection();

        private bool m_FirstVisited = true;

        static ColumnPage()
        {
            m_NumericPropertyFormatOptions.UseUnits = true;
        }

        public ColumnPage()
        {
            // This call is required by the Windows Form Designer
            InitializeComponent();

            this.m_ColumnGrid.WantTabKey = false;
            this.m_ColumnGrid.GotFocus += new EventHandler(ColumnGrid_GotFocus);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private Syncfusion.Windows.Forms.Grid.GridControl m_ColumnGrid;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.ColumnPropertyView m_ColumnPropertyView1;
    }

    internal static class ExtensionMethods
    {
        public static bool IsColumn(this Mivotor.Torrerix.DDK.V2.Symbols.Client.ISymbol symbol)
        {
            if (symbol == null)
            {
                throw new ArgumentNullException();
            }

            return symbol is Mivotor.Torrerix.DDK.V2.Symbols.Client.IDevice && symbol.Child("ActiveColumn") != null && symbol.Child("SystemPressure") != null;
        }
    }
}
