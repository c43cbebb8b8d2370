/*
 * Records one grid cell by its row and column index together with a SelectionSides value; all
 * three can be changed after construction through the properties.
 */
using Norrato.TOFDS.GlobalObject;

namespace Norrato.TOFDS
{
    public class CutCell
    {
        private int m_RowIndex;
        public int RowIndex
        {
            get { return m_RowIndex; }
            set { m_RowIndex = value; }
        }

        private int m_ColumnIndex;
        public int ColumnIndex
        {
            get { return m_ColumnIndex; }
            set { m_ColumnIndex = value; }
        }

        private SelectionSides m_Sides;
        public SelectionSides Sides
        {
            get { return m_Sides; }
            set { m_Sides = value; }
        }

        /// <summary>
        /// Values are stored as given, with no range check on either index.
        /// </summary>
        public CutCell(int _rowIndex, int _columIndex, SelectionSides _sides)
        {
            this.m_RowIndex = _rowIndex;
            this.m_ColumnIndex = _columIndex;
            this.m_Sides = _sides;
        }
    }
}
