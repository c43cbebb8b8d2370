using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;

namespace Brimerel.Torrerix.Sdk.Data.Collections
{
    /// <summary>
    /// Collection of the cells of a sheet.
    /// </summary>
    internal class CellCollection : ICellCollection
    {
        private Sheet m_Sheet;

        /// <summary>
        /// Cell collection with indexer access.
        /// </summary>
        /// <param name="sheet">Underlying table.</param>
        public CellCollection(Sheet sheet)
        {
            m_Sheet = sheet;
        }

        /// <summary>
        /// Gets a cell at a given one-based row and column index.
        /// </summary>
        /// <param name="rowIndex">One-bases row index.</param>
        /// <param name="columnIndex">One-bases column index.</param>
        /// <returns>The cell for the given indexes.</returns>
        public ICell this[int rowIndex, int columnIndex]
        {
            // Each access creates a new Cell for the given one-based indexes, so two reads of the
            // same position give distinct instances. The indexes are not checked here.
            get { return new Cell(rowIndex, columnIndex, m_Sheet); }
        }
    }
}
