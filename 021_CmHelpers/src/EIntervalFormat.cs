namespace CmHelpers {
    /// <summary>
    /// describes how time intervals are represented
    /// </summary>
    public enum EIntervalFormat {
        /// <summary>
        /// is the time interval in its historical format as double days
        /// </summary>
        if_inDays,
        /// <summary>
        /// the time interval is converted to double weeks
        /// </summary>
        if_inWeeks,
        /// <summary>
        /// the time interval is converted to double months
        /// </summary>
        if_inMonths,
        /// <summary>
        /// the time interval is converted to double hours (full)
        /// </summary>
        if_inFullHours,
        /// <summary>
        /// the time interval is converted to double hours (with quarter precision)
        /// </summary>
        if_inQuarterHours,
        /// <summary>
        /// the time interval is converted to double hours (with decimal precision)
        /// </summary>
        if_inDecimalHours,

        // names the library of the Vanquish driver family (042) uses
        DddColonHhColonMiColonSeManySeconds = if_inDays,
        TotalHoursMiSe = if_inDecimalHours,

    }

}
