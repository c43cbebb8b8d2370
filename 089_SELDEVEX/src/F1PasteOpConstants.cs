/*
 * Lists the paste operation codes; only zero, meaning no operation, is named.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D34-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1PasteOpConstants
    {
        F1PasteOpNone = 0
    }
}
