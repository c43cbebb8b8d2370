/*
 * Gives each file format an integer code, starting at 1.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D1A-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1FileTypeConstants
    {
        F1FileFormulaOne = 1,
        F1FileExcel4 = 2,
        F1FileTabbedText = 3,
        F1FileExcel5 = 4,
        F1FileFormulaOne3 = 5,
        F1FileTabbedTextValuesOnly = 6,
        /// <summary>
        /// Values 7 and 8 are unused; the HTML formats resume at 9.
        /// </summary>
        F1FileHTML = 9,
        F1FileHTMLDataOnly = 10
    }
}
