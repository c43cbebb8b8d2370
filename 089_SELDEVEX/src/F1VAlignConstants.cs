/*
 * Lists the vertical alignment codes from 1 to 3; zero names no member.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D18-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1VAlignConstants
    {
        F1VAlignTop = 1,
        F1VAlignCenter = 2,
        F1VAlignBottom = 3
    }
}
