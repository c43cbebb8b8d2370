using System;
using System.Collections.Generic;


namespace Mivotor.ChromatogramGenerator
{
    /// <summary>
    /// Class for Chromatogram to demonstrate the chromatogramgenerator..
    /// </summary>
    internal class Chromatogram
    {
        #region member variables

        private DateTime m_StartTime;
        private TimeSpan m_TimeAccumulator = new TimeSpan();
        private int m_index = new int();
        private int m_LoopCount;
        private int m_NumberOfNoWaterDipElements = new int();

        private TimeSpan? m_LastRetentionTime; // Spans null or holds the last one
        #endregion

        /// <summary>
        /// Gets or sets the number of no water dip elements.
        /// </summary>
        /// <value>
        /// The number of no water dip elements.
        /// </value>
        private int NumberOfNoWaterDipElements
        {
            get { return m_NumberOfNoWaterDipElements; }
            set { m_NumberOfNoWaterDipElements = value; }
        }

        #region methods

        public bool IsValid()
        {
            // A chromatogram made only of water dips, or empty, is rejected; the stepping loop
            // skips water dips after the first pass and would never find an element to stop on.
            if (NumberOfNoWaterDipElements == 0)
            {
                // This is not allowed because that chromatogram
                // would be endless from water dip elements
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the noise of the chromatogram.
        /// </summary>
        /// <value>
        /// The noise.
        /// </value>
        internal Noise Noise
        {
            get { return m_Noise; }
            set { m_Noise = value; }
        }

        /// <summary>
        /// Gets or sets the Drift of the chromatogram.
        /// </summary>
        /// <value>
        /// The drift.
        /// </value>
        internal Drift Drift
        {
            get { return m_Drift; }
            set { m_Drift = value; }
        }

        /// <summary>
        /// Gets the number of elements the chromatogram has currently.
        /// </summary>
        /// <value>
        /// The no of elements.
        /// </value>
        internal int NoOfElements => m_List.Count;

        #endregion

        private readonly List<ChromatogramElement> m_List = new List<ChromatogramElement>();
        /// <summary>
        /// Zero amplitude noise and drift keep the default constructor free of added signal.
        /// </summary>
        private Noise m_Noise = new Noise(0); // Turn off would be the important thing
        private Drift m_Drift = new Drift(0, new TimeSpan(0)); // Turn off would be the important thing


        /// <summary>
        /// Initializes a new instance of the <see cref="Chromatogram"/> class.
        /// </summary>
        public Chromatogram()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Chromatogram"/> class.
        /// </summary>
        /// <param name="noise">The noise.</param>
        /// <param name="drift">The drift.</param>
        public Chromatogram(Noise noise, Drift drift) : this()
        {
            this.Noise = noise;
            this.Drift = drift;
        }

        /// <summary>
        /// Adds the specified chromatogram element.
        /// </summary>
        /// <param name="Element">The element.</param>
        public void Add(ChromatogramElement Element)
        {
            m_List.Add(Element);

            // Only non-water-dip elements count, so validity depends on at least one element that
            // survives the skip after the first loop.
            if (!Element.IsWaterDip)
            {
                NumberOfNoWaterDipElements++;
            }
        }

        /// <summary>
        /// Starts the chromatogram by the current system time.
        /// </summary>
        public void Start()
        {
            // An invalid chromatogram keeps its previous start time and position; GetValue then
            // returns zero anyway.
            if (!IsValid())
            {
                // No need to change that status because there is no attempt of operation
                return;
            }

            // Resetting the accumulator, index and loop count restarts stepping from the first
            // element, including any leading water dips.
            m_StartTime = DateTime.Now;
            m_TimeAccumulator = new TimeSpan();
            m_LastRetentionTime = null;
            m_index = 0;
            m_LoopCount = 0;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="RetentionTime">The retention time.</param>
        /// <param name="bValid">if set to <c>true</c> [b valid].</param>
        public double GetValue(out TimeSpan RetentionTime, out bool bValid)
        {
            bValid = false;

            // Safety check: an invalid chromatogram delivers zero
            if (!IsValid())
            {
                RetentionTime = new TimeSpan(0);
                return 0.0d;
            }

            // Retention time is wall-clock time since Start, so values depend on how often
            // GetValue is polled.
            RetentionTime = DateTime.Now - m_StartTime;

            return GetValueToRetentionTime_WhenInitialized(RetentionTime, out bValid);
        }

        /// <summary>
        /// Gets the value to retention time.
        /// </summary>
        /// <param name="RetentionTime">The retention time.</param>
        /// <param name="bValid">if set to <c>true</c> [b valid].</param>
        public double GetValueToRetentionTime(TimeSpan RetentionTime, out bool bValid)
        {
            // Resetting the position lets an arbitrary retention time be evaluated, including one
            // earlier than the last call, since stepping only moves forward.
            m_index = 0;
            m_LoopCount = 0;
            m_TimeAccumulator = new TimeSpan();
            m_LastRetentionTime = null;

            return GetValueToRetentionTime_WhenInitialized(RetentionTime, out bValid);
        }

        /// <summary>
        /// Gets the value to retention time when initialized.
        /// </summary>
        /// <param name="RetentionTime">The retention time.</param>
        /// <param name="bValid">if set to <c>true</c> [b valid].</param>
        private double GetValueToRetentionTime_WhenInitialized(TimeSpan RetentionTime, out bool bValid)
        {
            bValid = false;

            // Step through whole list of element until RetentionTime is bigger
            // than accumulated TimeSpan + next element's duration.
            // (Sort-of calculus this.)
            while (m_TimeAccumulator + m_List[m_index].Duration < RetentionTime)
            {
                m_TimeAccumulator += m_List[m_index].Duration;
                m_index++;
                // Passing the end wraps to the first element and counts a loop, so the
                // chromatogram repeats indefinitely.
                if (m_index == m_List.Count)
                {
                    m_LoopCount++;
                    m_index = 0;
                }

                // Water dips only appear in the first pass; later passes skip them, which is why
                // at least one non-water-dip element is required.
                if (m_LoopCount != 0)
                {
                    // Skip waterdips after 1st loop
                    while (m_List[m_index].IsWaterDip)
                    {
                        m_index++;
                        if (m_index == m_List.Count)
                        {
                            m_LoopCount++;
                            m_index = 0;
                        }
                    }
                }
            }

            // Then call active element at the retention time element           
            TimeSpan ObjectSpecificRetentionTime = RetentionTime - m_TimeAccumulator;
            // The element's time is relative to its own start, e.g. at 12 s with 10 s accumulated
            // the element sees 2 s.
            double dVal = m_List[m_index].GetValue(ObjectSpecificRetentionTime, ref bValid);

            // Asking for the same retention time twice marks the sample as invalid so a repeated
            // reading is not reported as new data.
            bool bObjectFinished = m_LastRetentionTime != null && m_LastRetentionTime.Value == RetentionTime;
            if (bObjectFinished)
            {
                bValid = false;
            }

            m_LastRetentionTime = RetentionTime;
            // Noise and drift are added on top of the element value; drift uses the total
            // retention time, not the element-relative one.
            return dVal + this.Noise.GetNoise() + m_Drift.GetValue(RetentionTime);
        }

        /// <summary>
        /// Creates the demo chromatogram1.
        /// </summary>
        public static Chromatogram CreateDemoChromatogram1()
        {
            // The elements below run back to back: each duration starts where the previous ended,
            // so their order defines the retention times.
            Drift theDrift = new Drift(1, new TimeSpan(0, 1, 0));
            Chromatogram theChromatogram = new Chromatogram(new Noise(0.05), theDrift);

            theChromatogram.Add(new Ramp(new TimeSpan(0, 0, 5), 0, 4));
            theChromatogram.Add(new ConstantValue(new TimeSpan(0, 0, 5), 4));
            theChromatogram.Add(new Peak(new TimeSpan(0, 0, 3), 4, 20, true, true));

            Peak thepeak = new Peak(new TimeSpan(0, 0, 10), 4, 150, false, false);
            // Riders are positioned relative to the peak they are attached to before the peak is
            // added.
            thepeak.CreateRider(new TimeSpan(0, 0, 1), new TimeSpan(0, 0, 2), 75, false);
            thepeak.CreateRider(new TimeSpan(0, 0, 2), new TimeSpan(0, 0, 6), 50, true);
            theChromatogram.Add(thepeak);

            theChromatogram.Add(new Ramp(new TimeSpan(0, 0, 10), 4, 5));
            theChromatogram.Add(new Peak(new TimeSpan(0, 0, 10), 5, 100));
            theChromatogram.Add(new Ramp(new TimeSpan(0, 0, 5), 5, 0));
            theChromatogram.Add(new Peak(new TimeSpan(0, 0, 3), 0, 180));
            theChromatogram.Add(new ConstantValue(new TimeSpan(0, 0, 15), 0));
            theChromatogram.Add(new Peak(new TimeSpan(0, 0, 15), 0, 20));
            theChromatogram.Add(new ConstantValue(new TimeSpan(0, 0, 30), 0));

            return theChromatogram;
        }

        /// <summary>
        /// Creates the demo chromatogram2.
        /// </summary>
        public static Chromatogram CreateDemoChromatogram2()
        {
            Drift theDrift = new Drift(10, new TimeSpan(0, 1, 0));
            Chromatogram theChromatogram = new Chromatogram(new Noise(1), theDrift);

            theChromatogram.Add(new Ramp(new TimeSpan(0, 0, 5), 0, 10));
            theChromatogram.Add(new ConstantValue(new TimeSpan(0, 0, 5), 10));
            theChromatogram.Add(new Peak(new TimeSpan(0, 0, 3), 10, 20, true, true));
            theChromatogram.Add(new Lorentz(new TimeSpan(0, 0, 10), 10, 150, 2000, false, false));

            Lorentz thepeak = new Lorentz(new TimeSpan(0, 0, 10), 10, 150, 2000, false, false);
            thepeak.CreateLorentzRider(new TimeSpan(0, 0, 1), new TimeSpan(0, 0, 2), 75, 200, false);
            thepeak.CreateRider(new TimeSpan(0, 0, 2), new TimeSpan(0, 0, 6), 50, true);
            theChromatogram.Add(thepeak);

            // Ten seconds, given in milliseconds.
            TimeSpan PolyManipDuration = new TimeSpan(0, 0, 0, 0, 10000);
            var Factors = new double[] { 7.5524, -0.0313, 0.00006279, -0.00000001390, 0.000000000001098, -2.564E-17 };
            var thePoly = new Polynomial(PolyManipDuration, Factors);

            theChromatogram.Add(thePoly);

            theChromatogram.Add(new Ramp(new TimeSpan(0, 0, 10), 10, 5));
            theChromatogram.Add(new Peak(new TimeSpan(0, 0, 10), 5, 100));
            theChromatogram.Add(new Ramp(new TimeSpan(0, 0, 15), 5, 0));

            return theChromatogram;
        }
    }
}
