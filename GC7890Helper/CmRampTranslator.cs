using System;
using System.Collections.Generic;
using System.Globalization;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Extensions;

namespace GC7890Helper
{
    /// <summary>
    /// Translates the timed assignments of one rampable property in a host program (value v1 at t1, v2 at t2, ...,
    /// joined by straight lines) into the GC's ramp model: an initial value held for an initial time, then
    /// segments that each go at a rate to a next value and hold it.
    /// </summary>
    public class CmRampTranslator
    {
        /// <summary>Attribute categories under which the ramp limits are published on the property's owner.</summary>
        public const short RampStepsAttribute = 1100;
        public const short RampRateAttribute = 1101;

        /// <summary>One GC ramp segment: the rate (per minute) to the next value, then the hold time (min).</summary>
        public class RampTarget
        {
            public double Rate;
            public double NextValue;
            public double HoldTime;
        }

        private readonly IDoubleProperty m_Property;
        private readonly int m_ValueDigits;
        private readonly int m_RateDigits;

        public List<RampTarget> m_TargetRampList = new List<RampTarget>();

        public CmRampTranslator(IDoubleProperty property, double maxRate, int maxRampNo, int valueDigits, int rateDigits)
        {
            m_Property = property;
            MaxRate = maxRate;
            MaxRampNo = maxRampNo;
            m_ValueDigits = valueDigits;
            m_RateDigits = rateDigits;
        }

        /// <summary>A translator of the same property with the same limits and no ramp yet.</summary>
        public CmRampTranslator(CmRampTranslator other)
            : this(other.m_Property, other.MaxRate, other.MaxRampNo, other.m_ValueDigits, other.m_RateDigits)
        {
        }

        public double MaxRate { get; private set; }
        public int MaxRampNo { get; private set; }
        public double InitialValue { get; private set; }
        public double InitialHoldTime { get; private set; }
        public double TotalRunTime { get; private set; }

        public int RampCounts
        {
            get { return m_TargetRampList.Count; }
        }

        public void AddRampAttributesTo(IAttributeDefinition definition)
        {
            if (definition == null)
                return;
            definition.AddString(RampStepsAttribute, MaxRampNo.ToString(CultureInfo.InvariantCulture));
            definition.AddString(RampRateAttribute, MaxRate.ToString(CultureInfo.InvariantCulture));
        }

        public void ClearRamp()
        {
            m_TargetRampList.Clear();
            InitialValue = 0.0;
            InitialHoldTime = 0.0;
            TotalRunTime = 0.0;
        }

        /// <summary>Builds the ramp from the program's assignments of the property; true when it has at least one rate segment.</summary>
        public bool SetUpRamp(PreflightEventArgs args)
        {
            ClearRamp();
            List<KeyValuePair<double, double>> points = new List<KeyValuePair<double, double>>();
            foreach (IProgramStep step in args.RunContext.ProgramSteps)
            {
                IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
                if (assignment == null || assignment.Property != m_Property)
                    continue;
                IDoublePropertyValue value = assignment.Value as IDoublePropertyValue;
                if (value == null || !value.Value.HasValue)
                    continue;
                points.Add(new KeyValuePair<double, double>(Math.Max(0.0, assignment.Retention.Minutes), value.Value.Value));
            }
            if (points.Count == 0)
                return false;
            points.Sort((a, b) => a.Key.CompareTo(b.Key));

            InitialValue = Math.Round(points[0].Value, m_ValueDigits);
            InitialHoldTime = points[0].Key;
            for (int i = 1; i < points.Count; i++)
            {
                double duration = points[i].Key - points[i - 1].Key;
                double rise = points[i].Value - points[i - 1].Value;
                if (Math.Abs(rise) < Math.Pow(10, -m_ValueDigits) || duration <= 0.0)
                {
                    // a hold: lengthens the initial hold or the hold of the last segment
                    if (m_TargetRampList.Count == 0)
                        InitialHoldTime += Math.Max(0.0, duration);
                    else
                        m_TargetRampList[m_TargetRampList.Count - 1].HoldTime += Math.Max(0.0, duration);
                    continue;
                }
                m_TargetRampList.Add(new RampTarget
                {
                    Rate = Math.Round(rise / duration, m_RateDigits),
                    NextValue = Math.Round(points[i].Value, m_ValueDigits),
                    HoldTime = 0.0
                });
            }
            TotalRunTime = points[points.Count - 1].Key;
            return m_TargetRampList.Count > 0;
        }

        /// <summary>True when no segment of the program's ramp is faster than the maximum rate.</summary>
        public bool CheckRampRate(PreflightEventArgs args)
        {
            if (m_TargetRampList.Count == 0)
                SetUpRamp(args);
            return m_TargetRampList.TrueForAll(target => Math.Abs(target.Rate) <= MaxRate);
        }
    }
}
