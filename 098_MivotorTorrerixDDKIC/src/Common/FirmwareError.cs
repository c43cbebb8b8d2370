namespace Mivotor.Torrerix.DDK.IC.Common
{
  /// <summary>
  /// A single firmware error report entry
  /// </summary>
  public class FirmwareError
  {
    /// <summary>
    /// The error code
    /// </summary>
    public ushort Code { get; private set; }

    /// <summary>
    /// The error severity
    /// </summary>
    public ushort Severity { get; private set; }

    /// <summary>
    /// Initializes a new instance of the FirmwareError class.
    /// 
    /// </summary>
    /// <param name="code">the error code</param>
    /// <param name="severity">the error severity</param>
    public FirmwareError(ushort code, ushort severity)
    {
      this.Code = code;
      // The severity is kept unchecked; ErrorManager maps values outside 1 to 3 to the abort-batch
      // level.
      this.Severity = severity;
    }
  }
}
