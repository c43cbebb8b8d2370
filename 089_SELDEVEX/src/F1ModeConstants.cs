/*
 * Lists the interaction mode codes. Zero is normal use, and 1 through 10 each select an object
 * shape.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D10-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1ModeConstants
    {
        F1ModeNormal = 0,
        F1ModeLine = 1,
        F1ModeRectangle = 2,
        F1ModeOval = 3,
        F1ModeArc = 4,
        F1ModeChart = 5,
        /// <summary>
        /// Field is 6 here, but F1ObjTypeConstants has no 6, so mode values and object type values
        /// match only in part.
        /// </summary>
        F1ModeField = 6,
        F1ModeButton = 7,
        F1ModePolygon = 8,
        F1ModeCheckBox = 9,
        F1ModeDropDown = 10
    }
}
