/*
 * Lists two polygon editing states: zero for normal editing and one for editing points.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D13-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1PolyEditModeConstants
    {
        F1PolyEditModeNormal = 0,
        F1PolyEditModePoints = 1
    }
}
