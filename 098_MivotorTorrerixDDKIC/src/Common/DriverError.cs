using System;
using Mivotor.Torrerix.DDK.IC.Common.Communication;

namespace Mivotor.Torrerix.DDK.IC.Common
{
  /// <summary>
  /// Describes a specific driver error to be reported back.
  /// 
  /// <since>Chromeleon 6.8</since>
  /// </summary>
  public class DriverError
  {
    /// <summary>
    /// The message to be displayed to the user
    /// </summary>
    public string Message { get; set; }

    /// <summary>
    /// The severity level of this error
    /// </summary>
    public DriverErrorLevel Level { get; set; }

    /// <summary>
    /// The number of how many times an error has been repeated
    /// </summary>
    public uint RepeatCount { get; set; }

    /// <summary>
    /// The amount of cycles before the error gets cleared (number of times the error wasn't repeated)
    /// </summary>
    public uint ClearCount { get; set; }

    /// <summary>
    /// Initializes a new instance of the DriverError class.
    /// 
    /// <since>Chromeleon 6.8</since>
    /// </summary>
    /// <param name="message">The message to be displayed to the user</param>
    /// <param name="level">The severity level of this error</param>
    public DriverError(string message, DriverErrorLevel level)
    {
      // A null message is refused because the error manager builds display and audit text from it.
      if (message == null)
        throw new ArgumentNullException("message");
      this.Message = message;
      this.Level = level;
      // A new error counts as seen once, so it gets displayed on the cycle it first appears.
      this.RepeatCount = 1U;
      // The clear count only grows on cycles in which the error is not reported again.
      this.ClearCount = 0U;
    }
  }
}
