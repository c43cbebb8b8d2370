/*
 * Holds a time table of entries, each a retention time, a property and a value, and answers
 * queries on it. It reports which properties it has, their first and last times, neighbouring
 * times, interpolated values and ramp steps. Entries come either from a packed byte buffer
 * resolved against a device's properties, or from a ready array. The helpers First, Last,
 * NextIndex and PreviousIndex walk the array by position, stopping at the first larger or smaller
 * time, so they rely on entries being ordered by time. Interpolate and NextTime build on these
 * helpers, and GetRamps builds on both. An out-of-range index is tolerated only by Time, which
 * returns an invalid retention time that several scans use as their end marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.PhysicalUnits;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// Start and end hold the invalid retention time until a constructor sets them.
    /// </summary>
    public class TimeTable : ITimeTable
    {
        private RetentionTime m_startTime = new RetentionTime(RetentionTime.InvalidValue);
        private RetentionTime m_endTime = new RetentionTime(RetentionTime.InvalidValue);
        private ITimeTableEntry[] m_data;

        /// <summary>
        /// Reads 16-byte records, each a 4-byte int time, a 4-byte int property offset resolved
        /// through device.FindProperty, and an 8-byte double value. BitConverter reads them in the
        /// machine's byte order. A 48-byte buffer gives 3 entries.
        /// </summary>
        internal TimeTable(Device device, FifoElement fifoElement, byte[] data)
        {
            int nDataCount = data.GetLength(0) / 16;
            m_data = new TimeTableEntry[nDataCount];

            // convert array to time table entries
            int pos = 0;
            int i = 0;
            // Start and end are the minimum and maximum of all record times, not the first and
            // last records. An empty buffer leaves both at the invalid value.
            int? calculatedStart = null;
            int? calculatedEnd = null;
            while (pos < data.GetLength(0))
            {
                int time = BitConverter.ToInt32(data, pos);
                pos += 4;
                if (calculatedStart.HasValue)
                    calculatedStart = Math.Min(calculatedStart.Value, time);
                else
                    calculatedStart = time;
                if (calculatedEnd.HasValue)
                    calculatedEnd = Math.Max(calculatedEnd.Value, time);
                else
                    calculatedEnd = time;
                int offset = BitConverter.ToInt32(data, pos);
                pos += 4;
                IProperty prop = device.FindProperty(offset);
                double value = BitConverter.ToDouble(data, pos);
                pos += 8;
                m_data[i++] = new TimeTableEntry(new RetentionTime(time), prop, value);
            }

            if (calculatedStart.HasValue)
                m_startTime = new RetentionTime(calculatedStart.Value);
            if (calculatedEnd.HasValue)
                m_endTime = new RetentionTime(calculatedEnd.Value);
        }

        /// <summary>
        /// The array is kept as given, and start and end are taken as passed rather than derived
        /// from the entries.
        /// </summary>
        public TimeTable(ITimeTableEntry[] entries, RetentionTime start, RetentionTime end)
        {
            m_startTime = start;
            m_endTime = end;
            m_data = entries;
        }

        // properties of interface ITimetable
        public RetentionTime StartTime
        {
            get { return m_startTime; }
        }

        public RetentionTime EndTime
        {
            get { return m_endTime; }
        }

        // methods of interface ITimetable
        public bool Contains(IProperty property)
        {
            // Does a linear scan that stops at the first match. Properties are matched by Offset
            // alone, not by object identity.
            int offset = property.Offset;
            bool contains = false;
            for (int i = 0; i < Size && !contains; i++)
            {
                contains = Offset(i) == offset;
            }
            return contains;
        }

        /// <summary>
        /// Returns the time of the property's first entry in array order. If none exists, index
        /// stays -1 and Time(-1) returns the invalid retention time.
        /// </summary>
        public RetentionTime GetStartTime(IProperty property)
        {
            int index = -1;
            for (int i = 0; i < Size && index == -1; i++)
            {
                if (Offset(i) == property.Offset)
                {
                    index = i;
                }
            }
            return Time(index);
        }

        /// <summary>
        /// Scans from the end, so this finds the property's last entry; a missing property again
        /// yields the invalid time.
        /// </summary>
        public RetentionTime GetEndTime(IProperty property)
        {
            int index = -1;
            for (int i = Size - 1; i >= 0 && index == -1; i--)
            {
                if (Offset(i) == property.Offset)
                {
                    index = i;
                }
            }
            return Time(index);
        }

        /// <summary>
        /// Wraps the single property in one-element lists. defaultValue is used only when the table
        /// lacks the property, and a null default then fails the cast in GetRamps.
        /// </summary>
        public IRampStep GetRamp(RetentionTime time, IProperty property, double? defaultValue)
        {
            List<IProperty> props = new List<IProperty>(); 
            props.Add(property);
            List<double?> values = new List<double?>();
            values.Add(defaultValue);
            return GetRamps(time, props, values)[0];
        }

        /// <summary>
        /// A property missing from the table ramps from 0.0 to 0.0.
        /// </summary>
        public IRampStep GetRamp(RetentionTime time, IProperty property)
        {
            List<IProperty> props = new List<IProperty>();
            props.Add(property);
            List<double?> values = new List<double?>();
            values.Add(0.0);
            return GetRamps(time, props, values)[0];
        }

        /// <summary>
        /// All returned steps share one start and one duration, ending at the earliest next entry
        /// time of any listed property, capped at EndTime. Example: P has 10 at time 100 and 30 at
        /// time 300, and time is 200. NextTime gives 300, the start value interpolates to 20 and
        /// the end value is 30. The result is one step from 20 to 30 over 100 hundredths.
        /// </summary>
        public IList<IRampStep> GetRamps(RetentionTime time, IList<IProperty> properties, IList<double?> defaultValues)
        {
            double[] actual_values  = new double[properties.Count];
            double[] future_values  = new double[properties.Count];
            
            // determine last moment of range
            RetentionTime future_time = this.EndTime;
            for(int i=0; i<properties.Count; ++i)
            {
                if (Contains(properties[i]))
                {
                    future_time = new RetentionTime( Math.Min( future_time.HundredthSeconds, this.NextTime(time, properties[i]).HundredthSeconds ) );
                }
            }
            
            for(int i=0; i<properties.Count; ++i)
            {
                if(Contains(properties[i]))
                {
                     // Where several entries share a time, UseCurrent at the start takes the
                     // latest one and UsePrevious at the end takes the earliest, so a change at
                     // future_time belongs to the next step.
                     actual_values[i] = this.Interpolate( time, properties[i], TimeTableSingularityTreatment.UseCurrent); 
                     future_values[i] = this.Interpolate( future_time, properties[i], TimeTableSingularityTreatment.UsePrevious);
                } else
                {
                    // Casting a null double? throws InvalidOperationException, so absent
                    // properties need a non-null default.
                    actual_values[i] = (double)(defaultValues[i]); 
                    future_values[i] = (double)(defaultValues[i]);
                }
            }
            
            // The duration is in hundredths of a second: a start of 200 and an end of 300 give
            // 100.
            RetentionTime timerange     = new RetentionTime( future_time.HundredthSeconds - time.HundredthSeconds );
            List<IRampStep> result      = new List<IRampStep>();
           
            for(int i=0; i<properties.Count; ++i)
            {
                // Only double and int properties produce a step; any other property is skipped, so
                // the list can be shorter than properties.
                if (properties[i] is IDoubleProperty)
                {
                    IRampStep r = new RampStep( time, timerange,  new DoublePropertyValue(  properties[i] as IDoubleProperty, actual_values[i] ),
                                                                  new DoublePropertyValue(  properties[i] as IDoubleProperty, future_values[i] ));

                    result.Add( r );
                }
                if (properties[i] is IIntProperty)
                {       
                    // The int cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
                    IRampStep r = new RampStep(  time, timerange,  new IntPropertyValue( properties[i] as IIntProperty, (int) (actual_values[i]) ),
                                                                   new IntPropertyValue( properties[i] as IIntProperty, (int) (future_values[i]) ));

                    result.Add( r );
                }
            }
          
            return result;
        }

        /// <summary>
        /// Returns defaultValue at once when the property has no entries, without searching for
        /// neighbours.
        /// </summary>
        public double Interpolate(RetentionTime time, IProperty property, TimeTableSingularityTreatment st, double defaultValue)
        {
            double result = defaultValue;

            if (Contains(property))
            {
                result = Interpolate(time, property, st);
            }
            return result;
        }

        /// <summary>
        /// i1 is the property's last entry before time, or its first entry at time; i2 is its first
        /// entry after time, or its last entry at time. Before the first entry or after the last,
        /// the nearest value is held constant.
        /// </summary>
        public double Interpolate(RetentionTime time, IProperty property, Mivotor.Torrerix.Symbols.TimeTableSingularityTreatment st)
        {
            int i1 = First(time, property);
            int i2 = Last(time, property);
            // No entry at or after time exists, so the value of the last earlier entry is held.
            if (i2 == -1)
            {
                return Value(i1);
            }
            if (i1 == -1)
            {
                return Value(i2);
            }
            RetentionTime t1 = Time(i1);
            RetentionTime t2 = Time(i2);
            // Linear case: with 10 at time 100, 30 at time 300 and a query at 200, the result is
            // 10 + 20 × 100 / 200 = 20.
            if (t1 < t2)
            {
                // the most usual case: two different points in time, interpolate linear
                return CalcValueByCurve(time, i1, i2, new IProperty[] { property });
            }
            else
            {
                // time falls exactly on a singularity in the time table, two things could have happened
                if (i1 == i2)
                {
                    // there is only a single data point, returning it's value
                    return this.Value(i1);
                }
                else
                {
                    // i1 and i2 differ, there is a singularity. i1 is index of the most left entry in this time,
                    // i2 is the index of the most right entry in time
                    switch (st)
                    {
                        // Example: P has 4 and then 8 at time 300, in array order. UsePrevious
                        // gives 4, UseCurrent 8, UseMin 4, UseMax 8, UseMiddle 6 and UseAverage 6.
                        // With 4, 5 and 9, UseMiddle gives 6.5 and UseAverage 6.
                        case TimeTableSingularityTreatment.UsePrevious:
                            return Value(i1);
                            
                        case TimeTableSingularityTreatment.UseCurrent:
                            return Value(i2);
                            
                        case TimeTableSingularityTreatment.UseMin:
                            double result1 = Value(i1);
                            // Entries of other properties can lie between i1 and i2, so each index
                            // is checked for a matching offset before it is counted.
                            for (int i = i1 + 1; i <= i2; i++)
                            {
                                if ( Offset(i) == property.Offset )
                                { 
                                    result1 = Math.Min(result1, Value(i));
                                }
                            }
                            return result1;
                            
                        case TimeTableSingularityTreatment.UseMax:
                            double result2 = Value(i1);
                            for (int i = i1 + 1; i <= i2; i++)
                            {
                                if ( Offset(i) == property.Offset )
                                {
                                    result2 = Math.Max(result2, Value(i));
                                }
                            }
                            return result2;
                            
                        case TimeTableSingularityTreatment.UseMiddle:
                            double result3 = Value(i1);
                            double result4 = result3;
                            for (int i = i1 + 1; i <= i2; i++)
                            {
                                if ( Offset(i) == property.Offset )
                                {
                                    result3 = Math.Min(result3, Value(i));
                                    result4 = Math.Max(result4, Value(i));
                                }
                            }
                            return ( result4 + result3 ) / 2;
                            
                        case TimeTableSingularityTreatment.UseAverage:
                            int ntimes = 1;
                            double result = Value(i1);
                            for (int i = i1 + 1; i <= i2; i++)
                            {
                                if ( Offset(i) == property.Offset )
                                {
                                    ntimes++;
                                    result += Value( i );
                                }
                            }
                            return result / ntimes;
                        // An unrecognised treatment yields 0.0.
                        default:
                            return 0.0;
                    }
                }
            }
        }

        /// <summary>
        /// Last gives the last entry at time, or the first one after it. If that entry lies at
        /// time, NextIndex skips all entries at that time. With times 100, 200, 200, 300 and a
        /// query at 200, index 2 moves to 3, which gives 300. When no later time exists, the index
        /// reaches Size and Time returns the invalid value.
        /// </summary>
        public RetentionTime NextTime(RetentionTime time)
        {
            int index = Last(time);
            RetentionTime t = Time(index);
            if (t.HundredthSeconds == time.HundredthSeconds)
            {
                index = NextIndex(index);
                t = Time(index);
            }
            return t;
        }

        /// <summary>
        /// Works like NextTime(time), but only entries of this property count. NextIndex stops at
        /// Size, so a missing later entry yields the invalid time.
        /// </summary>
        public RetentionTime NextTime(RetentionTime time, IProperty property)
        {
            int index = Last(time, property);
            RetentionTime t = Time(index);
            if (t.HundredthSeconds == time.HundredthSeconds)
            {
                index = NextIndex(index, property);
                t = Time(index);
            }
            return t;
        }

        /// <summary>
        /// Mirrors NextTime: First gives the first entry at time, or the last one before it. When
        /// that entry lies exactly at time, the method steps back to an earlier time.
        /// </summary>
        public RetentionTime PreviousTime(RetentionTime time)
        {
            int index = First(time);
            RetentionTime t = Time(index);
            if (t.HundredthSeconds == time.HundredthSeconds)
            {
                index = PreviousIndex(index);
                t = Time(index);
            }
            return t;
        }

        public RetentionTime PreviousTime(RetentionTime time, IProperty property)
        {
            int index = First(time, property);
            RetentionTime t = Time(index);
            if (t.HundredthSeconds == time.HundredthSeconds)
            {
                index = PreviousIndex(index, property);
                t = Time(index);
            }
            return t;
        }

        public int Size
        {
            get { return m_data.GetLength(0); }
        }

        /// <summary>
        /// Turns any out-of-range index into the invalid retention time, which the scans rely on as
        /// an end marker. Property, Value, Offset and Entry have no such guard and throw on a bad
        /// index.
        /// </summary>
        public RetentionTime Time(int index)
        {
            try
            {
                return Entry(index).Time;
            }
            catch (Exception)
            {
                return new RetentionTime(RetentionTime.InvalidValue);
            }
        }

        public IProperty Property(int index)
        {
            return Entry(index).Property;
        }

        public double Value(int index)
        {
            return Entry(index).Value;
        }

        public ITimeTableEntry Entry(int index)
        {
            return m_data[index];
        }

        public int Offset(int index)
        {
            return Entry(index).Property.Offset;
        }

        // helper methods
        private void GetCurve(RetentionTime time, out GradientCurveEN curve, IProperty[] properties)
        {
            curve = GradientCurveEN.Linear;
        }

        private bool ValidTime(RetentionTime time)
        {
            return this.StartTime.HundredthSeconds <= time.HundredthSeconds && time.HundredthSeconds <= this.EndTime.HundredthSeconds;
        }

        private bool ValidProperty(IProperty property)
        {
            return this.Contains(property);
        }

        private bool ValidIndex(int index)
        {
            return (0 <= index) && (index < this.Size);
        }

        private bool ValidParameters(RetentionTime time, IProperty property)
        {
            return this.ValidTime(time) && this.ValidProperty(property);
        }

        /// <summary>
        /// Steps back past entries at the same time and past entries of other properties, stopping
        /// on the first earlier entry of this property.
        /// </summary>
        private int PreviousIndex(int index, IProperty property)
        {
            RetentionTime t = Time(index);
            do
            {
                index--;
            }
            while (t == Time(index) || property.Offset != Offset(index));
            return index;
        }

        private int PreviousIndex(int index)
        {
            RetentionTime t = Time(index);
            do
            {
                index--;
            }
            while (t == Time(index));
            return index;
        }

        /// <summary>
        /// Steps forward past entries at the same time and of other properties. The index &lt; Size
        /// test stops it at Size, which Time maps to the invalid value.
        /// </summary>
        private int NextIndex(int index, IProperty property)
        {
            RetentionTime t = Time(index);
            do
            {
                index++;
            }
            while (index < Size && (t == Time(index) || property.Offset != Offset(index)));
            return index;
        }

        /// <summary>
        /// Ends at the first index whose time differs, including the invalid time just past the
        /// array.
        /// </summary>
        private int NextIndex(int index)
        {
            RetentionTime t = Time(index);
            do
            {
                index++;
            }
            while (t == Time(index));
            return index;
        }

        /// <summary>
        /// With times 100, 200, 200, 300: a query at 200 gives 1, and a query at 250 stops at 3 and
        /// steps back to 2. A query at 50 stays at 0 because of the index &gt; 0 test.
        /// </summary>
        internal int First(RetentionTime time)
        {
            int index = 0;
            while (Time(index).HundredthSeconds < time.HundredthSeconds)
            {
                index++;
            }
            if (index > 0 && Time(index).HundredthSeconds > time.HundredthSeconds)
            {
                index--;
            }
            return index;
        }

        /// <summary>
        /// With times 100, 200, 200, 300: a query at 200 gives 2. A query at 250 falls to 2 and
        /// moves up to 3. A query at 50 falls to -1 and moves up to 0.
        /// </summary>
        internal int Last(RetentionTime time)
        {
            int index = Size - 1;
            while (index >= 0 && Time(index).HundredthSeconds > time.HundredthSeconds)
            {
                index--;
            }
            if (index < Size - 1 && (index < 0 || Time(index).HundredthSeconds < time.HundredthSeconds))
            {
                index++;
            }
            return index;
        }
        /// <summary>
        /// The first loop remembers this property's last entry before time. The second scans the
        /// entries exactly at time and, if one matches, takes the first of them instead.
        /// </summary>
        internal int First(RetentionTime time, IProperty property)
        {
            int result = -1;
            int i = 0;
            while (Time(i) < time)
            {
                if (Offset(i) == property.Offset)
                {
                    result = i;
                }
                i++;
            }
            if (Time(i) == time)
            {
                while (Time(i) == time && Offset(i) != property.Offset)
                {
                    i++;
                }
                if (Time(i) == time)
                {
                    result = i;
                }
            }
            return result;
        }

        /// <summary>
        /// Mirrors First(time, property): it remembers the earliest later entry of this property,
        /// then prefers the last matching entry exactly at time.
        /// </summary>
        internal int Last(RetentionTime time, IProperty property)
        {
            int result = -1;
            int i = Size - 1;
            while (i >= 0 && Time(i).HundredthSeconds > time.HundredthSeconds)
            {
                if (Offset(i) == property.Offset)
                {
                    result = i;
                }
                i--;
            }
            if (Time(i).HundredthSeconds == time.HundredthSeconds)
            {
                while (Time(i).HundredthSeconds == time.HundredthSeconds && Offset(i) != property.Offset)
                {
                    i--;
                }
                if (Time(i).HundredthSeconds == time.HundredthSeconds)
                {
                    result = i;
                }
            }
            return result;
        }

        /// <summary>
        /// Callers reach this only when t1 &lt; t2, so the divisor is positive. The double product
        /// keeps fractions: 10 and 30 at times 100 and 300 give 20 at 200.
        /// </summary>
        private double CalcValueByCurve(RetentionTime time, int i1, int i2, IProperty[] properties)
        {
            RetentionTime t1 = Time(i1);
            RetentionTime t2 = Time(i2);
            double value1 = Value(i1);
            double value2 = Value(i2);
            return value1 + (((value2 - value1) * (time.HundredthSeconds - t1.HundredthSeconds)) / (t2.HundredthSeconds - t1.HundredthSeconds));
        }
    }

    /// <summary>
    /// Holds one time, property and value, all fixed at construction. The members are explicit
    /// interface implementations, so they are reachable only through an ITimeTableEntry reference,
    /// as in Entry(index).Time.
    /// </summary>
    public class TimeTableEntry : ITimeTableEntry
    {
        private RetentionTime m_time;
        private IProperty m_property;
        private double m_value;

        public TimeTableEntry(RetentionTime time, IProperty property, double value)
        {
            m_time = time;
            m_property = property;
            m_value = value;
        }

        #region ITimeTableEntry Members

        IProperty ITimeTableEntry.Property
        {
            get { return m_property; }
        }

        RetentionTime ITimeTableEntry.Time
        {
            get { return m_time; }
        }

        double ITimeTableEntry.Value
        {
            get { return m_value; }
        }

        #endregion
    }
}
