/*
 * Holds a method's timed events and the default states of its external and valve oven outputs.
 * Every type is marked Serializable so that all of it travels inside the binary blob that
 * HermesMethod writes. Events is one list of the abstract Event type. Each subclass names its
 * output by an Index or a location and carries the value to apply, while the base supplies the run
 * time and the prep-run flag. Which fields matter follows from the constructor that was used,
 * because each constructor fills only the fields of its variant.
 */
using System;
using System.Collections.Generic;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>The run-time events of a method and the initial states of the external and valve outputs.</summary>
    [Serializable]
    public class EventsMethod
    {
        public const int NumExternalEvents = 8;
        public const int NumValveOvenEvents = 8;

        /// <summary>
        /// Creates both default arrays at their fixed lengths with every output off, and an empty
        /// event list, so a new method never holds null collections.
        /// </summary>
        public EventsMethod()
        {
            ExternalEventDefaults = new bool[NumExternalEvents];
            ValveOvenEventDefaults = new bool[NumValveOvenEvents];
            Events = new List<Event>();
        }

        public bool[] ExternalEventDefaults { get; set; }
        public bool[] ValveOvenEventDefaults { get; set; }
        /// <summary>
        /// Entries stay in the order they were added; nothing in this class sorts them by RunTime.
        /// </summary>
        public List<Event> Events { get; set; }

        /// <summary>An event at a time of the run (or of the prep run).</summary>
        [Serializable]
        public abstract class Event
        {
            protected Event(TimeSpan runTime)
            {
                RunTime = runTime;
            }

            public TimeSpan RunTime { get; set; }

            /// <summary>True for an event of the prep run, before the run starts.</summary>
            public bool IsPrepRun { get; set; }

            /// <summary>The time as printed: "Prep run" or minutes.</summary>
            public string RunTimeString
            {
                // Prep-run events print as text whatever their RunTime holds. Others print minutes
                // with two decimals in the current culture, e.g. 90 seconds gives 1.50.
                get { return IsPrepRun ? "Prep run" : RunTime.TotalMinutes.ToString("F2"); }
            }
        }

        [Serializable]
        public class DetectorEvent : Event
        {
            /// <summary>
            /// Several names share one number, so FID and FlameOnOff, or NPD and SourceCurrent, are
            /// the same value and compare equal; converting such a value back to text may yield any
            /// of its names.
            /// </summary>
            public enum ActionType
            {
                Autozero = 0,
                FlameOnOff = 1, FID = 1, Flame = 1,
                NegativePolarity = 2, NPDPolarity = 2, TCD = 2,
                SourceCurrent = 3, NPDSource = 3, NPD = 3
            }

            /// <summary>
            /// Action keeps its zero value, Autozero, and On stays false until the caller sets
            /// them.
            /// </summary>
            public DetectorEvent(TimeSpan runTime, Location location, DetectorType detector) : base(runTime)
            {
                Location = location;
                Detector = detector;
            }

            public Location Location { get; set; }
            public DetectorType Detector { get; set; }
            public ActionType Action { get; set; }
            public bool On { get; set; }
            public Current NPDSourceCurrent { get; set; }
        }

        /// <summary>A valve of the valve oven: a switching valve turns on or off, a sampling valve switches for a duration.</summary>
        [Serializable]
        public class ValveOvenEvent : Event
        {
            public ValveOvenEvent(TimeSpan runTime, int index, bool on) : base(runTime)
            {
                Index = index;
                On = on;
                // The switching form uses On and leaves Duration at zero; the sampling form below
                // uses Duration and leaves On false.
                ValveType = ValveType.Switching;
            }

            public ValveOvenEvent(TimeSpan runTime, int index, TimeSpan duration) : base(runTime)
            {
                Index = index;
                Duration = duration;
                ValveType = ValveType.AirActuatedSampleValve;
            }

            public int Index { get; set; }
            public ValveType ValveType { get; set; }
            public bool On { get; set; }
            public TimeSpan Duration { get; set; }
        }

        [Serializable]
        public class ExternalEvent : Event
        {
            public ExternalEvent(TimeSpan runTime, int index, bool on) : base(runTime)
            {
                Index = index;
                On = on;
            }

            public int Index { get; set; }
            public bool On { get; set; }
        }

        [Serializable]
        public class AuxCarrierEvent : Event
        {
            /// <summary>
            /// OnOff and Onoff are one value, so either spelling parses to the same action.
            /// </summary>
            public enum ActionType { OnOff = 0, Onoff = 0, Pressure = 1, Flow = 2 }

            public AuxCarrierEvent(TimeSpan runTime, int index, bool on) : base(runTime)
            {
                Index = index;
                On = on;
                // Each constructor sets Action to match the one quantity it fills; the other
                // quantities keep their default values.
                Action = ActionType.OnOff;
            }

            public AuxCarrierEvent(TimeSpan runTime, int index, Pressure pressure) : base(runTime)
            {
                Index = index;
                Pressure = pressure;
                Action = ActionType.Pressure;
            }

            public AuxCarrierEvent(TimeSpan runTime, int index, VolumeFlow flow) : base(runTime)
            {
                Index = index;
                Flow = flow;
                Action = ActionType.Flow;
            }

            public int Index { get; set; }
            public ActionType Action { get; set; }
            public bool On { get; set; }
            public Pressure Pressure { get; set; }
            public VolumeFlow Flow { get; set; }
        }
    }
}
