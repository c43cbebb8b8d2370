namespace Norrato.TOFDS.GlobalObject
{
/// <summary>
/// Prep-Run status
/// </summary>
  public enum PrepRunStatus
    {
    /// <summary>
    /// Implicit values 0 to 2; reordering members changes stored meanings.
    /// </summary>
    NotRequired,
    Paused,
    Created,
    }
}
