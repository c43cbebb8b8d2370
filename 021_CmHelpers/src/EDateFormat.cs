using System;

namespace CmHelpers {
    /// <summary>
    /// describes how dates are represented
    /// </summary>
    public enum EDateFormat {
        /// <summary>
        /// is the date in its historical format as ISO date/time, as double days since 12/30/1899 00:00)
        /// </summary>
        df_asISO,

        /// <summary>
        /// for displaying or taking as input, the date is converted to local time as DateTime
        /// </summary>
        df_asDate,

        // names the library of the Vanquish driver family (042) uses
        StandardDateFormat = df_asISO,
        Date = df_asDate,
        NoTime = df_asDate,

    }

}
