/*
 * Lists the kinds of sheet objects. Each value matches the mode code of the same shape.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D1B-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1ObjTypeConstants
    {
        F1ObjLine = 1,
        F1ObjRectangle = 2,
        F1ObjOval = 3,
        F1ObjArc = 4,
        F1ObjChart = 5,
        /// <summary>
        /// Value 6 is skipped here, and Picture at 11 has no matching mode.
        /// </summary>
        F1ObjButton = 7,
        F1ObjPolygon = 8,
        F1ObjCheckBox = 9,
        F1ObjDropDown = 10,
        F1ObjPicture = 11
    }
}
