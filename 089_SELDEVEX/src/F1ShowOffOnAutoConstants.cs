/*
 * Defines a three-way setting: off is 0, on is 1, and 2 is automatic.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D0B-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1ShowOffOnAutoConstants
    {
        F1Off = 0,
        F1On = 1,
        F1Auto = 2
    }
}
