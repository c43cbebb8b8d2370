/*
 * Lists the find and replace option bits, which are combined with bitwise OR.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D1C-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1FindReplaceConstants
    {
        F1FindMatchCase = 0x0001,
        F1FindEntireCells = 0x0002,
        F1FindMatchBytes = 0x0004,
        /// <summary>
        /// Rows and formulas have the value zero, so they apply whenever bit 0x0008 or bit 0x0010
        /// is clear.
        /// </summary>
        F1FindByRows = 0x0000,
        F1FindByColumns = 0x0008,
        F1FindInFormulas = 0x0000,
        F1FindInValues = 0x0010,
        F1FindReplaceAll = 0x0020
    }
}
