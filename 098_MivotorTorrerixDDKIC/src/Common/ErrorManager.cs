using System;
using System.Collections.Generic;
using System.Globalization;
using Mivotor.Torrerix.DDK.IC.Common.Communication;
using Mivotor.Torrerix.DDK.IC.Common.Properties;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.Common
{
  /// <summary>
  /// Error manager handling firmware errors and mapping it to host driver errors.
  /// </summary>
  public class ErrorManager
  {
    /// <summary>
    /// Number of cycles without repetition before an error is cleared
    /// </summary>
    protected static readonly uint m_MinErrorClearCount = 6;
    /// <summary>
    /// Maximum times a error gets displayed until it is suppressed
    /// </summary>
    protected static readonly uint m_MaxErrorDisplay = 1;
    /// <summary>
    /// Active errors
    /// </summary>
    protected Dictionary<ushort, DriverError> m_ActiveErrors = new Dictionary<ushort, DriverError>();
    /// <summary>
    /// Inactive errors
    /// </summary>
    protected Dictionary<ushort, DriverError> m_InactiveErrors = new Dictionary<ushort, DriverError>();
    /// <summary>
    /// Dictionary holding translation from error code to error text
    /// </summary>
    protected Dictionary<ushort, DriverError> m_ErrorTable;
    /// <summary>
    /// Context to report and respond back to
    /// </summary>
    protected IErrorContext m_Context;

    /// <summary>
    /// Gets the dictionary with error code - translated error message mapping.
    /// 
    /// <since>Chromeleon 6.8</since>
    /// </summary>
    public Dictionary<ushort, DriverError> ErrorTable
    {
      get
      {
        return this.m_ErrorTable;
      }
    }

    /// <summary>
    /// Initializes the fault handling with a given error file
    /// </summary>
    /// <param name="context">the error context</param>
    /// <param name="errorTable">a table of firmware error codes, severity (1 ... info, 2 ... warning, 3 ... noncritical, 4 ... abort), and description tupels</param>
    public ErrorManager(IErrorContext context, Dictionary<ushort, DriverError> errorTable)
    {
      if (context == null)
        throw new ArgumentNullException("context");
      if (errorTable == null)
        throw new ArgumentNullException("errorTable");
      this.m_Context = context;
      this.m_ErrorTable = errorTable;
    }

    /// <summary>
    /// Clear the manager
    /// </summary>
    public void Clear()
    {
      this.m_ActiveErrors.Clear();
      this.m_InactiveErrors.Clear();
    }

    /// <summary>
    /// Decode the firmware error buffer
    /// </summary>
    /// <param name="errorBuffer">the firmware error buffer</param>
    public virtual void ProcessErrorBuffer(byte[] errorBuffer)
    {
      if (errorBuffer == null)
        throw new ArgumentNullException("errorBuffer");
      // The snapshot must come first: it moves every error from the last cycle to the inactive
      // set, so each code reported now can be found and moved back.
      this.TakeSnapshot();
      foreach (FirmwareError error in FirmwareErrorResponse.FromBytes(errorBuffer).Errors)
        this.ProcessError(error);
      // Handling runs once after the whole buffer is read, so errors still inactive then are
      // exactly those the firmware stopped reporting.
      this.HandleError();
    }

    /// <summary>
    /// Takes a snapshot of currently present (denoted as inactive thus far) and yet unknown (denoted as active) errors
    /// </summary>
    protected void TakeSnapshot()
    {
      // Inactive errors not yet reported as cleared stay, so their clear count can reach the limit.
      foreach (ushort code in new List<ushort>(this.m_InactiveErrors.Keys))
      {
        if (this.m_InactiveErrors[code].RepeatCount == 0U)
          this.m_InactiveErrors.Remove(code);
      }
      foreach (KeyValuePair<ushort, DriverError> error in this.m_ActiveErrors)
        this.m_InactiveErrors.Add(error.Key, error.Value);
      this.m_ActiveErrors.Clear();
    }

    /// <summary>
    /// Processes a single firmware error
    /// </summary>
    /// <param name="firmwareError">a firmware error</param>
    protected void ProcessError(FirmwareError firmwareError)
    {
      // A code seen in the previous cycle keeps its object, so its repeat count grows and its
      // clear countdown starts over.
      if (this.m_InactiveErrors.ContainsKey(firmwareError.Code))
      {
        DriverError driverError = this.m_InactiveErrors[firmwareError.Code];
        ++driverError.RepeatCount;
        driverError.ClearCount = 0U;
        // Add throws if the buffer lists the same code twice within one cycle.
        this.m_ActiveErrors.Add(firmwareError.Code, driverError);
        this.m_InactiveErrors.Remove(firmwareError.Code);
      }
      else
      {
        if (this.ErrorTable.ContainsKey(firmwareError.Code))
        {
          // Known codes get a code prefix plus the table message and take the table's level,
          // ignoring the severity the firmware sent.
          this.m_ActiveErrors.Add(firmwareError.Code, new DriverError(string.Format((IFormatProvider) CultureInfo.CurrentCulture, Error.Code, new object[1]
          {
            (object) firmwareError.Code
          }) + this.ErrorTable[firmwareError.Code].Message, this.ErrorTable[firmwareError.Code].Level));
        }
        else
        {
          string message = string.Format((IFormatProvider) CultureInfo.CurrentCulture, Error.UnknownError, new object[1]
          {
            (object) firmwareError.Code
          });
          // Unknown codes take their level from the firmware severity field instead.
          this.m_ActiveErrors.Add(firmwareError.Code, new DriverError(message, ErrorManager.ConvertToDriverErrorLevel((FirmwareErrorLevel) firmwareError.Severity)));
        }
      }
    }

    /// <summary>
    /// Handle the error and generate the wanted output and audit trail messages
    /// </summary>
    protected virtual void HandleError()
    {
      foreach (KeyValuePair<ushort, DriverError> activeError in this.m_ActiveErrors)
      {
        // With a limit of one, an error is sent only on its first cycle and stays quiet for as
        // long as it keeps repeating.
        if ((long) activeError.Value.RepeatCount <= (long) ErrorManager.m_MaxErrorDisplay)
          this.m_Context.Respond(activeError.Key, activeError.Value);
      }
      foreach (DriverError driverError in this.m_InactiveErrors.Values)
      {
        // A repeat count of zero marks an error that was already reported as cleared, so the
        // clearing audit is written only once.
        if ((long) driverError.RepeatCount > 0L)
        {
          ++driverError.ClearCount;
          // Six cycles in a row without a report are needed, e.g. cycles two to seven after the
          // last report.
          if ((long) driverError.ClearCount >= (long) ErrorManager.m_MinErrorClearCount)
          {
            // The error is kept after it clears, but only for one more cycle: the next snapshot
            // drops it unless it is reported again.
            driverError.RepeatCount = 0U;
            string message = string.Format((IFormatProvider) CultureInfo.CurrentCulture, Error.ErrorCleared, new object[1]
            {
              (object) driverError.Message
            });
            this.m_Context.Audit(AuditLevel.Normal, message);
          }
        }
      }
    }

    /// <summary>
    /// Convert firmware error level to driver error level
    /// </summary>
    /// <param name="firmwareErrorLevel">the firmware error level</param>
    /// <returns>the driver error level</returns>
    private static DriverErrorLevel ConvertToDriverErrorLevel(FirmwareErrorLevel firmwareErrorLevel)
    {
      switch (firmwareErrorLevel)
      {
        case FirmwareErrorLevel.Information:
          return DriverErrorLevel.Message;
        case FirmwareErrorLevel.Warning:
          return DriverErrorLevel.Warning;
        case FirmwareErrorLevel.Noncritical:
          return DriverErrorLevel.AbortInjection;
        // Severity 4 and any value outside 1 to 3 all map to aborting the batch.
        default:
          return DriverErrorLevel.AbortBatch;
      }
    }
  }
}
