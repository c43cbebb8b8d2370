using System;
using System.Collections.Generic;
using System.Globalization;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.Common.Communication;
using Mivotor.Torrerix.DDK.IC.Common.Properties;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
    /// <summary>
    /// Provides a class that handles asynchronous device errors through reading error messages
    /// from the error byte buffer that contains ASCII values.
    /// </summary>
    public class AsciiErrorManager : ErrorManager
    {
        private IList<ushort> AlwaysLogErrorCodes { get; set; }

        /// <summary>
        /// Initializes a new instance of <see cref="AsciiErrorManager"/> class.
        /// </summary>
        /// <param name="context"> An error context interface.</param>
        /// <param name="errorTable">A dictionary containing error codes mapped to DriverError.</param>
        /// <param name="alwaysLogErrorCodes">A list of error codes for errors that should always be logged and audited.</param>
        public AsciiErrorManager(IErrorContext context, Dictionary<ushort, DriverError> errorTable, IList<ushort> alwaysLogErrorCodes)
            : base(context, errorTable)
        {
            // Null is allowed here; HandleError checks for it before use.
            AlwaysLogErrorCodes = alwaysLogErrorCodes;
        }

        /// <summary>
        /// Processes the error byte buffer and converts it intro a firmware error object.
        /// </summary>
        /// <param name="errorBuffer">A byte buffer.</param>
        public override void ProcessErrorBuffer(byte[] errorBuffer)
        {
            if (errorBuffer == null)
            {
                throw new ArgumentNullException("errorBuffer");
            }

            // The snapshot is taken before the new error is processed, so the error state can be
            // compared before and after this buffer.
            TakeSnapshot();

            // Unlike the Aan implementation,
            // this indexer for Ascii has been written to process asynchronous error messages only.
            FirmwareError firmwareError = CommunicationHelper.FromBytes(errorBuffer);
            ProcessError(firmwareError);

            // HandleError runs after every buffer, so each call is one clear step for inactive
            // errors.
            HandleError();
        }

        /// <summary>
        /// Handles the errors.
        /// </summary>
        /// <remarks>
        /// Added to let errors of AlwaysLogErrorCodes, such as "Leak Detected", to be captured and logged for Flex 3000
        /// </remarks>
        protected override void HandleError()
        {
            // An error is reported while its repeat count is at most m_MaxErrorDisplay, but codes
            // in AlwaysLogErrorCodes are reported on every occurrence.
            foreach (KeyValuePair<ushort /*errorKey*/, DriverError /*error*/> keyvalue in m_ActiveErrors)
            {
                if ((AlwaysLogErrorCodes != null && AlwaysLogErrorCodes.Contains(keyvalue.Key) == true) 
                    || keyvalue.Value.RepeatCount <= m_MaxErrorDisplay)
                {
                    m_Context.Respond(keyvalue.Key, keyvalue.Value);
                }
            }

            foreach (DriverError driverError in m_InactiveErrors.Values)
            {
                // Only errors that were raised before are counted toward clearing; errors never
                // seen are skipped.
                if (driverError.RepeatCount > 0)
                {
                    driverError.ClearCount++;
                    // An error is cleared only after m_MinErrorClearCount buffers in a row without
                    // it, which stops a flickering error from being cleared and raised again.
                    if (driverError.ClearCount >= m_MinErrorClearCount)
                    {
                        // Setting RepeatCount to 0 makes this error count from the start again and
                        // keeps it from being audited as cleared a second time.
                        driverError.RepeatCount = 0;
                        string unresolvedMessage = string.Format(CultureInfo.CurrentCulture, Error.ErrorCleared, driverError.Message);
                        m_Context.Audit(AuditLevel.Normal, unresolvedMessage);
                    }
                }
            }
        }
    }
}
