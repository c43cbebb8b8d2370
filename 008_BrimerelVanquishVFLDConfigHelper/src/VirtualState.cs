namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  /// <summary>
  /// Defines the states of the virtual mode.
  /// </summary>
  public enum VirtualState
  {
    /// <summary>
    /// Virtual mode is switched off.
    /// </summary>
    OFF = 0,

    /// <summary>
    /// Data is read from the virtual mode file.
    /// </summary>
    READ = 1,

    /// <summary>
    /// Data is written to the virtual mode file.
    /// </summary>
    WRITE = 2
  }
}
