/*
 * Holds a single sentinel, -1, which requests automatic row height instead of a fixed height.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D0E-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1RowHeightConstants
    {
        F1RowHeightAuto = -1
    }
}
