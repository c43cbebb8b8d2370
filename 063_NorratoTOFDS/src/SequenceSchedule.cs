/*
 * Describes when a sequence starts: Once at Initial, Daily from a PeriodStart time, or None. The
 * constructor that is called chooses the period.
 */
using System;

namespace Norrato.TOFDS
{
    [Serializable()]
    public class SequenceSchedule
    {
        
        public DateTime Initial;
        public GlobalObject.SequenceScheduleType Period;
        public DateTime PeriodStart;

        public SequenceSchedule(DateTime _initial, DateTime _start)
        {
            Initial = _initial;
            PeriodStart = _start;
            Period = GlobalObject.SequenceScheduleType.Daily;
        }

        public SequenceSchedule(DateTime _initial, int _minute)
        {
            Initial = _initial;
            // Only the minute is used, on 1 January of year 1; a _minute of 30 gives 00:30, and a
            // value outside 0 to 59 throws ArgumentOutOfRangeException.
            DateTime start = new DateTime(1, 1, 1, 0, _minute, 0);

            PeriodStart = start;
            Period = GlobalObject.SequenceScheduleType.Daily;
        }

        public SequenceSchedule(DateTime _initial)
        {
            // PeriodStart keeps its default value here.
            Initial = _initial;
            Period = GlobalObject.SequenceScheduleType.Once;
        }

        public SequenceSchedule()
        {
            Period = GlobalObject.SequenceScheduleType.None;
        }
    }
}
