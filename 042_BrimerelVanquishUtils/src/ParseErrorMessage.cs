using System;
using System.Globalization;
using System.Resources;
using Mivotor.Torrerix.Symbols;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// Position value of a valve whose position is not known (not yet reported, or switching).
    /// </summary>
    public enum VanquishConstValvePositions
    {
        Unknown = 0xff
    }

    /// <summary>
    /// Audit levels shared by the modules of this library.
    /// </summary>
    internal static class Common
    {
        /// <summary>Editable symbol whose changes are not written to the audit trail.</summary>
        public const AuditLevel ChameleonEditableNonAudited = AuditLevel.None;
    }

    /// <summary>
    /// Turns an error reply of a module into an audit text. An error reply is
    /// "&lt;index&gt;~&lt;name&gt;=!&lt;error number&gt;[,&lt;parameter&gt;...]" (VanquishCommPackage marks it Error by the '!');
    /// the text of an error number is "Firmware_ErrorCode_&lt;number&gt;" in the driver's firmware error list.
    /// </summary>
    public static class ParseErrorMessage
    {
        public static bool ParseMessage(string response, ResourceManager errorList, out string message, out string symbolName, out AuditLevel level)
        {
            message = string.Empty;
            symbolName = string.Empty;
            level = AuditLevel.Error;
            int marker = string.IsNullOrEmpty(response) ? -1 : response.IndexOf("=!", StringComparison.Ordinal);
            if (marker < 0)
                return false;

            int tilde = response.LastIndexOf('~', marker);
            symbolName = response.Substring(tilde + 1, marker - tilde - 1);
            string[] fields = response.Substring(marker + 2).Split(',');
            string parameters = string.Join(" ", fields, 1, fields.Length - 1);
            int errorNumber;
            if (!int.TryParse(fields[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out errorNumber))
            {
                message = string.Format(AuditTrailMessages.Err_unknown_error_format, symbolName, fields[0], parameters);
            }
            else if (errorList == null)
            {
                message = string.Format(AuditTrailMessages.Err_unsolicited_unknown_error_without_list, errorNumber, parameters);
            }
            else
            {
                message = errorList.GetString("Firmware_ErrorCode_" + errorNumber.ToString(CultureInfo.InvariantCulture))
                    ?? string.Format(AuditTrailMessages.Err_unsolicited_unknown_error_with_list, errorNumber, parameters);
            }
            return true;
        }

        /// <summary>
        /// Audits the text of an error reply on the link's main device.
        /// </summary>
        public static void ParseAndWriteMessage(IVanquish_CommunicationLink commLink, string response)
        {
            string message, symbolName;
            AuditLevel level;
            if (ParseMessage(response, commLink.FirmwareErrorList, out message, out symbolName, out level))
            {
                commLink.DDKMainDevice.AuditMessage(level, message);
            }
        }
    }
}
