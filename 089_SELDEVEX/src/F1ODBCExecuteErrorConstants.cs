/*
 * Lists the choices after a failed ODBC execute: abort at 0, skip the row, or try again.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D15-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1ODBCExecuteErrorConstants
    {
        F1ODBCErrorAbort = 0,
        F1ODBCErrorSkipRow = 1,
        F1ODBCErrorTryAgain = 2
    }
}
