/*
 * Turns a numeric device error code into resource text: codes 1 to 8 get their own message wrapped
 * in a format with the code, and any other code gets a generic unknown text with the code
 * appended.
 */
using System;
using GalleVan.LC200Series.TELNELIX.Properties;

namespace GalleVan.LC200Series.TELNELIX
{
    public class TELNELIXErrorMessage
    {
        public static string GetMessage(Int32 errorCode)
        {
            string errorMsg = "";
            switch (errorCode)
            {
                case 1:
                    errorMsg = Resources.MSG_PEDAD_ERROR_CODE_1;
                    break;
                case 2:
                    errorMsg = Resources.MSG_PEDAD_ERROR_CODE_2;
                    break;
                case 3:
                    errorMsg = Resources.MSG_PEDAD_ERROR_CODE_3;
                    break;
                case 4:
                    errorMsg = Resources.MSG_PEDAD_ERROR_CODE_4;
                    break;
                case 5:
                    errorMsg = Resources.MSG_PEDAD_ERROR_CODE_5;
                    break;
                case 6:
                    errorMsg = Resources.MSG_PEDAD_ERROR_CODE_6;
                    break;
                case 7:
                    errorMsg = Resources.MSG_PEDAD_ERROR_CODE_7;
                    break;
                case 8:
                    errorMsg = Resources.MSG_PEDAD_ERROR_CODE_8;
                    break;
                // Covers 0, negatives and codes above 8; code 9 gives the unknown text followed by
                // " 9".
                default:
                    errorMsg = Resources.MSG_PEDAD_ERROR_CODE_UNKNOWN + " " + errorCode.ToString(); ;
                    break;
            }

            // The format receives the code as argument 0 and its text as argument 1; unknown texts
            // already carry the code.
            if (errorCode >= 1 && errorCode <= 8)
            {
                return String.Format(Resources.MSG_PEDAD_DEVICE_ERROR_F, errorCode, errorMsg);
            }
            return errorMsg;
        }
    }

}
