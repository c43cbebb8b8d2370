using System;
using System.Diagnostics;
using System.Text;
using Mivotor.Torrerix.DDK.IC.Common.Properties;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    /// <summary>
    /// Class to manage firmware errors, it uses partly the CommunicationHelper class from
    /// IC_CommonV2
    /// </summary>
    public class FirmwareErrorEx
    {
        #region SeverityLevel enum

        /// <summary>
        /// The values rise with severity from Info = 0. Severity names taken from a response are
        /// matched to these names without regard to case, so renaming a member changes which
        /// responses parse.
        /// </summary>
        public enum SeverityLevel
        {
            Info = 0,
            Warning,
            Error,
            Serious,
            Critical,
        }

        #endregion

        #region Constants

        public static readonly int Code_NoError = 0;

        #endregion

        #region Properties

        /// <summary>
        /// The error code contained in the response
        /// </summary>
        public int Code { get; private set; }

        /// <summary>
        /// The severity encoded in the response
        /// </summary>
        public SeverityLevel Severity { get; private set; }

        /// <summary>
        /// The error text contained in the response
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Error information as one single string line
        /// </summary>
        public string InfoText => Severity + " " + Code + " \"" + Text + "\"";

        #endregion

        #region Construction

        /// <summary>
        /// Creates a firmware error instance, extracts the necessary information from the response
        /// bytes received from the instrument.
        /// This call will never fail, it is enough to only check the getter IsError.
        /// </summary>
        /// <param name="responseBytes"></param>
        public FirmwareErrorEx(byte[] responseBytes)
        {
            // Get the code
            Code = CommunicationHelper.GetCommandId(responseBytes);
            // An error code of 0 means no error. The severity is then Info and the text empty, and
            // the name and data fields are not read at all.
            if (Code == Code_NoError)
            {
                Severity = SeverityLevel.Info;
                Text = string.Empty;
            }
            else
            {
                // Get the name and mapping severity
                var severityName = CommunicationHelper.GetCommandName(responseBytes);
                // An unknown or missing severity name becomes Warning, so the report still shows
                // in the UI.
                if (!Enum.TryParse(severityName, true, out SeverityLevel severity))
                {
                    // Give a hint to Chromeleon if no known severity
                    // this will show up in the UI                
                    Severity = SeverityLevel.Warning;
                }
                else
                {
                    Severity = severity;
                }

                // Get the data
                string text = null;
                // If the data field cannot be read, the failure is only traced. The text stays
                // null and is handled like empty data below.
                try
                {
                    var data = CommunicationHelper.GetCommandData(responseBytes);
                    text = data == null ? string.Empty : Encoding.ASCII.GetString(data).Trim();
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.GetType() + " " + e.Message);
                }

                Text = string.Empty;
                if (text?.Length > 0)
                {
                    Text = text;
                }

                // Empty or blank data still leaves a readable text. Text is empty here, so a
                // Warning gives "Warning: ".
                if (string.IsNullOrEmpty(Text))
                {
                    if (Severity == SeverityLevel.Critical)
                    {
                        Text = Error.FirmwareReportedCriticalError + ": " + Text;
                    }
                    else
                    {
                        Text = Severity + ": " + Text;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Function to check whether the input argument firmwareError indicated an error situation
        /// This is preferred over directly accessing the getter Code and Severity
        /// </summary>
        /// <param name="firmwareError"></param>
        /// <returns></returns>
        public static bool IsError(FirmwareErrorEx firmwareError)
        {
            // A null instance counts as no error. Only a nonzero code is an error, whatever the
            // severity.
            return (firmwareError != null && firmwareError.Code != Code_NoError);
        }
    }
}
