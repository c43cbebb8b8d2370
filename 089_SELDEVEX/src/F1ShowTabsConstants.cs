/*
 * Says where sheet tabs appear: zero hides them, bottom is 1 and top is 2.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D0F-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1ShowTabsConstants
    {
        F1TabsOff = 0,
        F1TabsBottom = 1,
        F1TabsTop = 2
    }
}
