/*
 * Shift directions use the low values 1 to 4, and fixup options use bits 0x10 and 0x20.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D14-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1ShiftTypeConstants
    {
        F1ShiftHorizontal = 1,
        F1ShiftVertical = 2,
        F1ShiftRows = 3,
        F1ShiftCols = 4,
        F1FixupNormal = 0,
        F1FixupPrepend = 0x10,
        F1FixupAppend = 0x20,
        /// <summary>
        /// The value 0x30 is Prepend and Append set together.
        /// </summary>
        F1FixupAppendAdjustSingleCellRange = 0x30
    }
}
