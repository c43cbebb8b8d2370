/*
 * Holds the run settings of a sequence: repetition count, pause and priority kinds, sample overlap
 * and a delayed start schedule. Each constructor gives DelayStart a new SequenceSchedule of its
 * own.
 */
using System;

namespace Norrato.TOFDS
{
    [Serializable()]
    public class SequenceProperties
    {
        public Int32 Repetitions;
        public Norrato.TOFDS.GlobalObject.SequencePauseType Pause;
        public Norrato.TOFDS.GlobalObject.SequencePriorityType Priority;
        public Boolean SampleOverlap;
        /// <summary>
        /// No constructor sets this field, so it starts at 0.
        /// </summary>
        public int Repetition;
        public SequenceSchedule DelayStart;

        public SequenceProperties(int  iRepetitions, Norrato.TOFDS.GlobalObject.SequencePauseType pause, Norrato.TOFDS.GlobalObject.SequencePriorityType priority, bool sampleOverlap, SequenceSchedule delayStart)
        {
            Repetitions = iRepetitions;
            Pause = pause;
            Priority = priority;
            SampleOverlap = sampleOverlap;
            // Initial, Period and PeriodStart are copied into a new schedule, so later changes to
            // delayStart do not reach this object; a null delayStart throws NullReferenceException
            // here.
            DelayStart = new SequenceSchedule(delayStart.Initial);
            DelayStart.Period = delayStart.Period;
            DelayStart.PeriodStart = delayStart.PeriodStart;
        }

        public SequenceProperties(int iRepetitions, GlobalObject.SequencePauseType pause, GlobalObject.SequencePriorityType priority, Boolean sampleOverlap, DateTime delayStart)
        {
            Repetitions = iRepetitions;
            Pause = pause;
            Priority = priority;
            SampleOverlap = sampleOverlap;
            // The single-DateTime schedule constructor marks the delay as Once.
            DelayStart = new SequenceSchedule(delayStart);
        }

        public SequenceProperties(int iRepetitions, GlobalObject.SequencePauseType pause, GlobalObject.SequencePriorityType priority, Boolean sampleOverlap)
        {
            // The parameterless schedule has Period None and default DateTime values.
            DelayStart = new SequenceSchedule();
            Repetitions = iRepetitions;
            Pause = pause;
            Priority = priority;
            SampleOverlap = sampleOverlap;
        }



    }
}
