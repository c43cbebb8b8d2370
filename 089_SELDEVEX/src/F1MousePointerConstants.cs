/*
 * Lists the mouse cursor codes. Zero selects the default cursor, and 1 through 16 name fixed
 * cursor shapes.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D45-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1MousePointerConstants
    {
        F1Default = 0,
        F1Arrow = 1,
        F1Cross = 2,
        F1IBeam = 3,
        F1Icon = 4,
        F1Size = 5,
        F1SizeNESW = 6,
        F1SizeNS = 7,
        F1SizeNWSE = 8,
        F1SizeWE = 9,
        F1UpArrow = 10,
        F1Hourglass = 11,
        F1NoDrop = 12,
        F1ArrowAndHourglass = 13,
        F1ArrowAndQuestion = 14,
        F1SizeAll = 15,
        F1FormatPainter = 16,
        /// <summary>
        /// Custom stands apart at 99, which leaves 17 through 98 without a name.
        /// </summary>
        F1Custom = 99
    }
}
