/*
 * Lists the horizontal alignment codes, numbered 1 to 7. Zero is not a member, so the enum's
 * default value has no name.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D17-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1HAlignConstants
    {
        F1HAlignGeneral = 1,
        F1HAlignLeft = 2,
        F1HAlignCenter = 3,
        F1HAlignRight = 4,
        F1HAlignFill = 5,
        F1HAlignJustify = 6,
        F1HAlignCenterAcrossCells = 7
    }
}
