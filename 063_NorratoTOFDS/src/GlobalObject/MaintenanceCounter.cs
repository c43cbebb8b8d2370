/*
 * Holds maintenance state: the date of the last maintenance and a desorption warning schedule made
 * of an interval, a next threshold and a dismissed flag. Reading the next threshold never gives
 * less than the interval, so a stored value below the interval is lifted to it.
 */
using System;

namespace Norrato.TOFDS.GlobalObject
{
    public class MaintenanceCounter
    {
        private DateTime m_MaintenanceDate;

        private int m_DesorptionWarningInterval;
        private int m_DesorptionWarningNext;
        private bool m_DesorptionWarningDismissed;

        public DateTime MaintenanceDate
        {
            get
            {
                return this.m_MaintenanceDate;
            }
            set
            {
                this.m_MaintenanceDate = value;
            }
        }

        public int DesorptionWarningInterval
        {
            get
            {
                return this.m_DesorptionWarningInterval;
            }
            set
            {
                this.m_DesorptionWarningInterval = value;
            }
        }

        public int DesorptionWarningNext
        {
            get
            {
                // Returns the larger of the stored next value and the interval; next 2500 with
                // interval 1000 stays 2500.
                return (this.m_DesorptionWarningNext >= this.m_DesorptionWarningInterval ? this.m_DesorptionWarningNext : this.m_DesorptionWarningInterval);
            }
            set
            {
                this.m_DesorptionWarningNext = value;
            }
        }

        public bool DesorptionWarningDismissed
        {
            get
            {
                return this.m_DesorptionWarningDismissed;
            }
            set
            {
                this.m_DesorptionWarningDismissed = value;
            }
        }
        public MaintenanceCounter()
        {
            // DateTime.MinValue is the starting date until a value is assigned.
            this.m_MaintenanceDate = System.DateTime.MinValue;
            this.m_DesorptionWarningDismissed = false;
            this.m_DesorptionWarningInterval = 1000;
            // The stored 1 is below the default interval of 1000, so DesorptionWarningNext first
            // reads 1000.
            this.m_DesorptionWarningNext = 1;
        }
    }
}
