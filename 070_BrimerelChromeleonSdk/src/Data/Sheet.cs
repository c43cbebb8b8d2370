using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition;
using Mivotor.Common.Controls.SpreadsheetControl;

using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Utilities;

using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>Represents a sheet in a Torrerix report template.</summary>
    internal class Sheet : AdapterItem<ISheetDescription>, ISheet
    {
        IReportTemplate m_ReportTemplate;
        ICellCollection m_CellCollection;
        IPageSetup m_PageSetup;

        public Sheet (ISheetDescription adaptee, IReportTemplate reportTemplate) : base (adaptee)
        {
            m_ReportTemplate = reportTemplate;
        }

        internal IReportTemplate ReportTemplate
        {
            get { return m_ReportTemplate; }
        }

        /// <summary>
        /// Values read through the renderer are taken only after this sheet is made its parent's
        /// current sheet. The switch happens only when another sheet is current, and the assignment
        /// runs inside an activation-context scope that is disposed right after it.
        /// </summary>
        void SelectSheet ()
        {
            if (Adaptee != Adaptee.Parent.CurrentSheet)
            {
                using (new FormulaOneSideBySideActivationContextScope())
                    Adaptee.Parent.CurrentSheet = Adaptee;
            }
        }

        /// <summary>Gets whether the sheet has been modified.</summary>
        public bool IsModified
        {
            get { return Adaptee.IsModified; }
        }

        /// <summary>Gets whether the sheet's settings are to be regarded as protected.</summary>
        /// <remarks>
        /// The significance is not defined by the Torrerix SDK.
        /// That is, the Torrerix SDK does not prevent any operations based on the value the property returns.
        /// </remarks>
        public bool IsProtected
        {
            get { return Adaptee.Protected; }
        }

        /// <summary>Gets the name of the sheet.</summary>
        public string Name
        {
            get { return Adaptee.Name; }
        }

        /// <summary>Gets the index of the last row with a value in this sheet.</summary>
        /// <remarks>
        /// The row and column count allows you get all values of a sheet.
        /// Iterating the result of this method is considered to be an expensive operation.
        /// The value should be retrieved once (per property access).Cache the value for further use.
        /// </remarks>
        public int LastRowIndex
        {
            get
            {
                // The sheet is selected on every read, so the value always comes from this sheet
                // even if another sheet was made current in between.
                SelectSheet ();
                return Adaptee.Renderer.LastRow;
            }
        }

        /// <summary>Gets the index of the last column with a value in this sheet.</summary>
        /// <remarks>
        /// The row and column count allows you get all values of a sheet.
        /// Iterating the result of this method is considered to be an expensive operation.
        /// The value should be retrieved once (per property access).Cache the value for further use.
        /// </remarks>
        public int LastColumnIndex
        {
            get
            {
                SelectSheet ();
                return Adaptee.Renderer.LastColumn;
            }
        }

        /// <summary>Gets the collection of cells in this sheet.</summary>
        /// <remarks>You only need this collection if you read or write a lot of cells. It provides more efficient access than retrieving or assigning the value of a cell twice.</remarks>
        public ICellCollection Cells
        {
            get
            {
                SelectSheet ();
                // The sheet is selected even when the collection is already cached. The collection
                // is built once per sheet object and then reused.
                if (m_CellCollection == null)
                    m_CellCollection = new CellCollection (this);

                return m_CellCollection;
            }
        }

        public IPageSetup PageSetup
        {
            get
            {
                SelectSheet ();
                // Built on first access from this sheet's description and kept for the lifetime of
                // this object.
                if (m_PageSetup == null)
                    m_PageSetup = new PageSetup(Adaptee);

                return m_PageSetup;
            }
        }
    }
}
