/*
 * Selects which part of the copied cells is pasted, with all of it at zero.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D33-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1PasteWhatConstants
    {
        F1PasteAll = 0,
        F1PasteFormulas = 1,
        F1PasteValues = 2,
        F1PasteFormats = 3
    }
}
