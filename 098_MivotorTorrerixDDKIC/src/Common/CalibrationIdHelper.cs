namespace Mivotor.Torrerix.DDK.IC.Common
{
  /// <summary>
  /// Helper methods to get history ids and the command id of any main calibration id
  /// </summary>
  public static class CalibrationIdHelper
  {
    /// <summary>
    /// The number before the first history
    /// </summary>
    private static readonly int s_HistoryBase = 10000;
    /// <summary>
    /// The gap between the history ids
    /// </summary>
    private static readonly int s_HistoryGap = 10;
    /// <summary>
    /// The gap between the offset and slope ids
    /// </summary>
    private static readonly int s_SlopeStartId = 4;
    /// <summary>
    /// The offset within the main id, in which the calibration results are stored
    /// </summary>
    private static readonly int s_ResultId = 7;

    /// <summary>
    /// Gets the command id for a given main id
    /// </summary>
    /// <param name="mainId">the main id</param>
    /// <returns>the command id</returns>
    public static CalibrationId GetCommandId(CalibrationId mainId)
    {
      // Each main id owns a block of ten ids above the base, e.g. main id 3 gives command id
      // 10030.
      return (CalibrationId) ((long) CalibrationIdHelper.s_HistoryBase + (long) mainId * (long) CalibrationIdHelper.s_HistoryGap);
    }

    /// <summary>
    /// Gets the history id for a given main id and a history index
    /// </summary>
    /// <param name="mainId">the main id</param>
    /// <param name="history">the history</param>
    /// <returns>the history id</returns>
    public static CalibrationId GetHistoryId(
      CalibrationId mainId,
      CalibrationHistory history)
    {
      // History ids start one above the command id, e.g. main id 3 with history 0 gives 10031.
      return (CalibrationId) ((long) CalibrationIdHelper.s_HistoryBase + (long) mainId * (long) CalibrationIdHelper.s_HistoryGap + (long) history + 1L);
    }

    /// <summary>
    /// Gets the command id for a given main offset id
    /// </summary>
    /// <param name="mainId">the main id</param>
    /// <returns>the command id</returns>
    public static CalibrationId GetOffsetCommandId(
      CalibrationId mainId)
    {
      // Offset ids share the start of the block with the plain command and history ids.
      return CalibrationIdHelper.GetCommandId(mainId);
    }

    /// <summary>
    /// Gets the history id for a given main id and a history index
    /// </summary>
    /// <param name="mainId">the main id</param>
    /// <param name="history">the history</param>
    /// <returns>the history id</returns>
    public static CalibrationId GetOffsetHistoryId(
      CalibrationId mainId,
      CalibrationHistory history)
    {
      return CalibrationIdHelper.GetHistoryId(mainId, history);
    }

    /// <summary>
    /// Gets the command id for a given main slope id
    /// </summary>
    /// <param name="mainId">the main id</param>
    /// <returns>the command id</returns>
    public static CalibrationId GetSlopeCommandId(
      CalibrationId mainId)
    {
      // Slope ids are the offset ids moved up by four, e.g. main id 3 gives slope command id
      // 10034.
      return (CalibrationId) ((long) CalibrationIdHelper.GetCommandId(mainId) + (long) CalibrationIdHelper.s_SlopeStartId);
    }

    /// <summary>
    /// Gets the history id for a given main id and a slope history index
    /// </summary>
    /// <param name="mainId">the main id</param>
    /// <param name="history">the history</param>
    /// <returns>the history id</returns>
    public static CalibrationId GetSlopeHistoryId(
      CalibrationId mainId,
      CalibrationHistory history)
    {
      // For main id 3 with history 0 this gives 10035; histories that reach past the block end
      // overlap the next main id.
      return (CalibrationId) ((long) CalibrationIdHelper.GetHistoryId(mainId, history) + (long) CalibrationIdHelper.s_SlopeStartId);
    }

    /// <summary>
    /// Gets the result id for a given main id
    /// </summary>
    /// <param name="mainId">the main id</param>
    /// <returns>the result id</returns>
    public static CalibrationId GetResultId(CalibrationId mainId)
    {
      // The result sits at offset seven inside the block, e.g. main id 3 gives 10037.
      return (CalibrationId) ((long) CalibrationIdHelper.GetCommandId(mainId) + (long) CalibrationIdHelper.s_ResultId);
    }
  }
}
