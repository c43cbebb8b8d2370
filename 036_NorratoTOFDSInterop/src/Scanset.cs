/*
 * Holds one scanset: per-sample arrays of sample values and intensities, per-profile time and
 * intensity arrays, optional ion-filter arrays and peak identities, all in MiArray buffers that
 * Dispose releases once. The numSamples and numProfiles setters grow these buffers, and the
 * numSamples setter also drops the cached intensity ranks in massOrdinal, which Ordinal rebuilds
 * on its next call. MassToIonParameters turns an ion filter string into (low, high) ranges, and
 * IonIntensity sums intensities inside those ranges by binary search over the ascending
 * sampleValue array. Static helpers find the scanset nearest a time in a list sorted by timeStamp.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Threading;
using Norrato.TOFDS.TracerUtils;


namespace Norrato.TOFDS.Interop
{
	public partial class Scanset : IDisposable
	{
        #region Static Mutable Data
        /// <summary>
        /// Parallel to ssStateCode by index, ten entries each; the {0:X3} placeholder formats its
        /// argument as hexadecimal padded to three digits.
        /// </summary>
        private static string[] ssStateDesc = new string[]
        {
            "OK",
            "Scanset timing violation",
            "Input overflow [0x{0:X3}]",
            "Summation overflow [0x{0:X3}]",
            "Parameter changed [0x{0:X3}]",
            "Data invalid [0x{0:X3}]",
            "Data compressed [0x{0:X3}]",
            "Preparing [0x{0:X3}]",
            "Sample overflow [0x{0:X3}]",
            "Test data [0x{0:X3}]"
        };

        /// <summary>
        /// Bit values matching ssStateDesc entry for entry; index 0 is the all-clear value 0x000.
        /// </summary>
        private static uint[] ssStateCode = new uint[]
        {
            0x000,
            0x001,
            0x002,
            0x004,
            0x008,
            0x010,
            0x020,
            0x40,
            0x80,
            0x200u
        };

        public static int ActiveObjects = 0;
        public static Dictionary<Guid, string> g_allScansets = new Dictionary<Guid, string>();
        /// <summary>
        /// Created with initiallyOwned false, so no thread holds it until one waits on it.
        /// </summary>
        public static Mutex g_lockCounter = new Mutex(false);
        #endregion

        /// <summary>
        /// Cached 1-based intensity rank per sample index, built lazily by Ordinal and disposed and
        /// nulled by the numSamples setter whenever the sample count changes; rewriting intensity
        /// values without changing numSamples leaves the old ranks in place.
        /// </summary>
        private MiArray<uint> massOrdinal;
        /// <summary>
        /// Set by ReleaseArrays after the buffers are released, so a second Dispose releases
        /// nothing.
        /// </summary>
        public bool disposed;

        public void IncActiveObjects()
        {
        }
        public static void PrintDiagnostics(string sFile)
        {
        }
        public void DecActiveObjects()
        {
        }
        /// <summary>
        /// Not assigned by any constructor shown here, and the copy constructor leaves it at
        /// Guid.Empty.
        /// </summary>
        public Guid guidKey;
        public int m_numSamples, m_numProfiles;
        public int lPos, lLen;                     // data set position and length within MZD segment, for load management
        public double timeStamp;                 // starting time stamp of scanset in DateTime.Tick format
        /// <summary>
        /// Warning tests bit 0x20000000 and Error tests bit 0x10000000 of this value.
        /// </summary>
        public int state;                     // state of the scanset, bitmask values
        public double intensityTIC;				// total intensity over all of the intensity values
        public MiArray<double> sampleValue;                 // sample values, regardless of intensity ordering; often called "mass"
        public MiArray<double> intensity;                    // the corresponding intensity values
        public MiArray<bool> bUncertainty;                  // true if intensity value Is uncertain
        public MiArray<double> profileTimeStamp;       // profile time points, includes all profiles regardless of scale changes
        public MiArray<double> profileIntensity;          // the associated total ion current
        public MiArray<double> ionStart;                  // starting bin for an ion filter
        public MiArray<double> ionEnd;                    // ending bin for an ion filter
        public MiArray<double> ionPeak;                   // peak mass
        public MiArray<double> ionPeakIntensity;          // peak intensity
        public PeakIdentity[] peakIdentity;               // library match etc been done and consolidated 
        public string mass;                   // ion filter that made this scanset
        public bool profileScaled;           // true for profile intensity values are at actual TIC levels
        public DetectionType peakDetector;  // peak detector used for PlotProfile
        public Guid peakRegion;               // second detector applied to make a numeric selection where the primary detector filters the initial list of samples
        /// <summary>
        /// Fills 0..m_numSamples-1 and sorts those indices by descending intensity, so element 0 is
        /// the index of the largest intensity; Array.Sort is not stable, so equal intensities come
        /// out in no fixed order.
        /// </summary>
        private uint[] GetIntensitySortOrder() { int i, numSamples = m_numSamples; var iSortedIntensityIndex = new uint[numSamples]; for (i = 0; i < m_numSamples; ++i) iSortedIntensityIndex[i] = (uint)i; Array.Sort(iSortedIntensityIndex, CompareIntensityDesc); return iSortedIntensityIndex; }
        /// <summary>
        /// Comparison for descending order: a larger intensity sorts first, and equal values
        /// compare as 0.
        /// </summary>
        private int CompareIntensityDesc(uint a, uint b) { if (intensity[(int)a] > intensity[(int)b]) return -1; if (intensity[(int)a] < intensity[(int)b]) return 1; return 0; }
		public string Warning
		{
			get
			{
				// Returns an empty string, never null, when the bit is clear.
				var s = state;
				string r = "";
				if ((s & 0x20000000) != 0)
				{
					r = "Possible detector overload";
				}
				return r;
			}
		}
		public string Error
		{
			get
			{
				// Same pattern as Warning, testing a different bit; an empty string means no error
				// bit is set.
				var s = state;
				string r = "";
				if ((s & 0x10000000) != 0)
				{
					r = "Detector overload";
				}
				return r;
			}
		}

        /// <summary>
        /// Parses an ion filter string into (low, high) ranges. Null, empty, "0" or "placeholder"
        /// (any case) give an empty list with both flags false. Text from the first '(' onward is
        /// split on commas, and each item must split into two or three space-separated words: "(100
        /// ±0.5" gives (99.5, 100.5), "200 to 210)" gives (200, 210), and "(100 -0.5 +1)" gives
        /// (99.5, 101). Items that fail to parse are skipped without error.
        /// </summary>
        public static List<KeyValuePair<double, double>> MassToIonParameters(string sMass, ref bool bSum, ref bool bExc)
        {
            string[] splitResult;
            double a, b;
            int i;
            bSum = false;
            bExc = false;
            List<KeyValuePair<double, double>> vMass = new List<KeyValuePair<double,double>>();
            if (!string.IsNullOrEmpty(sMass) && string.Compare(sMass, "0") != 0 && string.Compare(sMass, "placeholder", true) != 0)
            {
                // bSum is decided from the prefix only; "Sum Exclude " sets both bSum and bExc.
                bSum = sMass.StartsWith("Sum ");
                bExc = (sMass.StartsWith("Sum Exclude ") || sMass.StartsWith("Exclude "));
                // Without a '(' no ranges are produced, even when the Sum or Exclude flags were
                // set.
                if (sMass.Contains("("))
                {
                    // Dropping the prefix leaves the leading '(' on the first item, which the
                    // Replace("(", "") below strips before parsing.
                    sMass = sMass.Substring(sMass.IndexOf('('));
                    string[] sMasses = sMass.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (i = 0; i < sMasses.Length; ++i)
                    {
                        splitResult = sMasses[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        int s = splitResult.Length;
                        if (s == 2 || s == 3)
                        {
                            // The centre or start value is always the first word; an item whose
                            // first word fails to parse adds nothing.
                            if (double.TryParse(splitResult[0].Replace("(", ""), out a))
                            {
                                // A "±" second word means a symmetric window: the pair is (a - b,
                                // a + b).
                                if (splitResult[1][0] == '±')
                                {
                                    if (double.TryParse(splitResult[1].Replace("±", "").Replace(")", "").Replace(",", ""), out b))
                                    {
                                        KeyValuePair<double, double> pair = new KeyValuePair<double, double>(a - b, b + a);
                                        vMass.Add(pair);
                                    }
                                }
                                else if (splitResult[1] == "to")
                                {
                                    // The "to" form takes the third word as the upper bound as
                                    // written, with no offset from a.
                                    if (double.TryParse(splitResult[2].Replace("±", "").Replace(")", "").Replace(",", ""), out b))
                                    {
                                        KeyValuePair<double, double> pair = new KeyValuePair<double, double>(a, b);
                                        vMass.Add(pair);
                                    }
                                }
                                else if (s == 3)
                                {
                                    if (double.TryParse(splitResult[1].Replace("±", "").Replace(")", "").Replace(",", ""), out b))
                                    {
                                        double c;
                                        if (double.TryParse(splitResult[2].Replace("±", "").Replace(")", "").Replace(",", ""), out c))
                                        {
                                            KeyValuePair<double, double> pair = new KeyValuePair<double, double>(b + a, c + a);
                                            vMass.Add(pair);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return vMass;
        }

        /// <summary>
        /// Binary search that resolves a miss to a neighbouring index: with bHi false a miss
        /// returns the first element above dCompare, with bHi true the last element below it, and
        /// an exact hit returns its own index. Example on [10, 20, 30] with 25: insertion point 2,
        /// so 2 for low and 1 for high.
        /// </summary>
        public int SearchBin(MiArray<double> pdArray, double dCompare, bool bHi)
        {
            int iIndex = pdArray.BinarySearch(dCompare);
            if (iIndex < 0)
            {
                iIndex = ~iIndex;
                if (bHi) iIndex = iIndex - 1;
            }
            return iIndex;
        }
        /// <summary>
        /// Sums intensity over the ranges from MassToIonParameters; an empty list returns
        /// intensityTIC unchanged. Ranges are located by binary search, so sampleValue must be
        /// ascending. Example: sampleValue [10, 20, 30, 40] and range (15, 35) give iStart 1 and
        /// iEnd 2, so samples 1 and 2 are summed. With bExclude the sum is subtracted from
        /// intensityTIC instead of returned.
        /// </summary>
        public double IonIntensity(List<KeyValuePair<double, double>> lstIons, bool bSum, bool bExclude)
        {
            int iStart, iEnd, sampleIndex;
            double dTotalIntensity;
            int i, iFirst;
            double intensityReturn = intensityTIC;

            if (lstIons.Count > 0)
            {
                dTotalIntensity = 0;
                if (bSum)
                {
                    // Marks samples already counted so overlapping ranges add each sample once to
                    // the summed total.
                    var iSamplePlotted = new bool[m_numSamples];
                    for (i = 0; i < lstIons.Count; ++i)
                    {
                        double dStart = lstIons[i].Key;
                        iStart = sampleValue.BinarySearch(dStart);
                        if (iStart < 0)
                        {
                            // A miss on the low bound becomes the insertion point, the first
                            // sample above dStart.
                            iStart = ~iStart;
                        }
                        double dEnd = lstIons[i].Value;
                        iEnd = sampleValue.BinarySearch(dEnd);
                        if (iEnd < 0)
                        {
                            iEnd = ~iEnd;
                            // A miss on the high bound steps back to the last sample below dEnd; a
                            // range lying between two samples gives iEnd < iStart and the loop
                            // adds nothing.
                            iEnd = iEnd - 1;
                        }
                        iFirst = iStart;
                        // A start past the last sample means the range lies above all data and
                        // contributes nothing.
                        if (iStart < m_numSamples)
                        {
                            for (sampleIndex = iFirst; sampleIndex <= iEnd; )
                            {
                                if (iSamplePlotted[sampleIndex] == false)
                                {
                                    iSamplePlotted[sampleIndex] = true;
                                    dTotalIntensity = intensity[sampleIndex] + dTotalIntensity;
                                }
                                sampleIndex = sampleIndex + 1;
                                // Stops at the end of the data even when an exact hit on dEnd
                                // gives an iEnd at the last index.
                                if (sampleIndex >= m_numSamples) break;
                            }
                        }
                    }
                }
                else
                {
                    // Without Sum only the first range in the list is used; any further ranges are
                    // ignored.
                    double dStart = lstIons[0].Key;
                    iStart = sampleValue.BinarySearch(dStart);
                    if (iStart < 0)
                    {
                        iStart = ~iStart;
                    }
                    double dEnd = lstIons[0].Value;
                    iEnd = sampleValue.BinarySearch(dEnd);
                    if (iEnd < 0)
                    {
                        iEnd = ~iEnd;
                        iEnd = iEnd - 1;
                    }
                    iFirst = iStart;
                    if (iStart < m_numSamples)
                    {
                        for (sampleIndex = iFirst; sampleIndex <= iEnd; )
                        {
                            dTotalIntensity = intensity[sampleIndex] + dTotalIntensity;
                            sampleIndex = sampleIndex + 1;
                            if (sampleIndex >= m_numSamples) break;
                        }
                    }
                }
                // Exclude returns the total minus what fell inside the range, as read from the
                // stored intensityTIC rather than from a fresh CalcTIC.
                if (bExclude) intensityReturn = intensityTIC - dTotalIntensity;
                else intensityReturn = dTotalIntensity;
            }
            return intensityReturn;
        }

        #region Properties

        /// <summary>
        /// controls m_numSamples and memory allocation, will reallocate vectors if smaller. Also clears massOrdinal
        /// </summary>
        public int numSamples
        {
            get { return m_numSamples; }
            set
            {
                // A negative stored count, as left by Scanset(bool), is treated as zero old
                // samples so the zero-fill loops below start at index 0.
                var iOldSize = m_numSamples < 0 ? 0 : m_numSamples;
                // The raw value is stored even when negative; only the local copy is clamped for
                // allocation.
                m_numSamples = value;

                value = value <= 0 ? 0 : value; // ensure positive
                
                // Shrinking keeps the larger buffers, so MiArray lengths can exceed m_numSamples;
                // Compare and CalcTIC work from the array side rather than the count.
                if (value > iOldSize) // if bigger, need to resize, otherwise allow old size to remain with over-allocation
                {
                    if (sampleValue == null)
                    {
                        sampleValue = new MiArray<double>(value);
                        // Only new slots from the old count upward are zeroed; existing samples
                        // keep their values across growth.
                        for (int sampleIndex = iOldSize; sampleIndex < m_numSamples; ++sampleIndex) sampleValue[sampleIndex] = 0;
                    }
                    else
                    {
                        sampleValue.Resize(value);
                        for (int sampleIndex = iOldSize; sampleIndex < m_numSamples; ++sampleIndex) sampleValue[sampleIndex] = 0;
                    }
                    if (intensity == null)
                    {
                        intensity = new MiArray<double>(value);
                        for (int sampleIndex = 0; sampleIndex < m_numSamples; ++sampleIndex) intensity[sampleIndex] = 0;
                    }
                    else
                    {
                        intensity.Resize(value);
                        for (int sampleIndex = iOldSize; sampleIndex < m_numSamples; ++sampleIndex) intensity[sampleIndex] = 0;
                    }
                    // Uncertainty flags are resized but not cleared here.
                    if (bUncertainty == null) bUncertainty = new MiArray<bool>(value);
                    else bUncertainty.Resize(value);
                    // The optional ion arrays are resized only when they already exist; a null one
                    // stays null.
                    if (ionStart != null)
                    {
                        ionStart.Resize(value);
                        for (int sampleIndex = iOldSize; sampleIndex < m_numSamples; ++sampleIndex) ionStart[sampleIndex] = 0;
                    }
                    if (ionEnd != null)
                    {
                        ionEnd.Resize(value);
                        for (int sampleIndex = iOldSize; sampleIndex < m_numSamples; ++sampleIndex) ionEnd[sampleIndex] = 0;
                    }
                    if (ionPeak != null)
                    {
                        ionPeak.Resize(value);
                        for (int sampleIndex = iOldSize; sampleIndex < m_numSamples; ++sampleIndex) ionPeak[sampleIndex] = 0;
                    }
                    if (ionPeakIntensity != null)
                    {
                        ionPeakIntensity.Resize(value);
                        for (int sampleIndex = iOldSize; sampleIndex < m_numSamples; ++sampleIndex) ionPeakIntensity[sampleIndex] = 0;
                    }
                }
                // Any change of count, up or down, invalidates the rank cache, since massOrdinal
                // is indexed by sample position.
                if (iOldSize != m_numSamples)
                {
                    if (massOrdinal != null) // make sure this is not invalidated
                    {
                        massOrdinal.Dispose();
                        massOrdinal = null;
                    }
                }
            }
        }
        /// <summary>
        /// Grows the profile arrays the same way numSamples grows the sample arrays, but new
        /// profile slots are not zeroed and there is no cache to clear.
        /// </summary>
        public int numProfiles
        {
            get { return m_numProfiles; }
            set
            {
                int oldSize = m_numProfiles;
                m_numProfiles = value;
                value = ((value <= 0) ? 0 : value); // ensure positive
                if (value > oldSize) // if bigger, need to resize, otherwise allow old size to remain with over-allocation
                {
                    if (profileTimeStamp == null) profileTimeStamp = new MiArray<double>(value);
                    else profileTimeStamp.Resize(value);
                    if (profileIntensity == null) profileIntensity = new MiArray<double>(value);
                    else profileIntensity.Resize(value);
                }
            }
        }
        #endregion

        #region functions
        /// <summary>
        /// Sums every double between the intensity array's begin and end pointers and returns it
        /// without storing it in intensityTIC.
        /// </summary>
        public unsafe double CalcTIC()
        {
            double iTotalIntensity = 0;
            double* pData = (double*)intensity.PtrEnd.ToPointer(), pScan = (double*)intensity.PtrBegin.ToPointer();
            while (pScan < pData)
            {
                iTotalIntensity = *pScan + iTotalIntensity;
                ++pScan;
            }
            return iTotalIntensity;
        }

        /// <summary>
        /// Scans intensity for its largest value and writes the sampleValue at that same index into
        /// dMass. Only values above zero count, so an empty array or one with no positive value
        /// returns 0 with dMass 0; among equal maxima the first index wins because the test is
        /// strictly greater.
        /// </summary>
        public unsafe double BasePeak(ref double dMass)
        {
            double dScan, iBasePeak = 0;
            dMass = 0;

            double* pData = (double*)intensity.PtrEnd.ToPointer(), pMass = (double*)sampleValue.PtrBegin.ToPointer(), pScan = (double*)intensity.PtrBegin.ToPointer();

            int iMassOffset = (int)(pMass - pScan);

            while (pScan < pData)
            {
                dScan = *pScan;
                if (dScan > iBasePeak)
                {
                    iBasePeak = dScan;
                    dMass = *(iMassOffset + pScan);
                }
                ++pScan;
            }
            return iBasePeak;
        }
        /// <summary>
        /// Convenience form for callers that need only the peak height, discarding the mass.
        /// </summary>
        public double BasePeak()
        {
            double dMass = 0;
            return BasePeak(ref dMass);
        }

        #endregion
        /// <summary>
        /// Called from Dispose(true) so that an exception from ReleaseArrays never leaves Dispose.
        /// </summary>
        private void ReleaseArraysSafely()
        {
            try {
                ReleaseArrays();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Releases each non-null buffer once and then sets disposed; massOrdinal is disposed here
        /// but the field is not nulled. Any exception from a Dispose call skips the remaining
        /// releases and leaves disposed false.
        /// </summary>
        private void ReleaseArrays()
        {
            try {
                if (this.disposed == false) {
                    if (this.sampleValue != null) {
                        this.sampleValue.Dispose();
                    }
                    if (this.intensity != null) {
                        this.intensity.Dispose();
                    }
                    if (this.bUncertainty != null) {
                        this.bUncertainty.Dispose();
                    }
                    if (this.profileTimeStamp != null) {
                        this.profileTimeStamp.Dispose();
                    }
                    if (this.profileIntensity != null) {
                        this.profileIntensity.Dispose();
                    }
                    if (this.ionStart != null) {
                        this.ionStart.Dispose();
                    }
                    if (this.ionEnd != null) {
                        this.ionEnd.Dispose();
                    }
                    if (this.ionPeak != null) {
                        this.ionPeak.Dispose();
                    }
                    if (this.ionPeakIntensity != null) {
                        this.ionPeakIntensity.Dispose();
                    }
                    if (this.massOrdinal != null) {
                        this.massOrdinal.Dispose();
                    }
                    this.disposed = true;
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Deep copy: each buffer gets its own MiArray, and ion arrays exist in the copy only where
        /// they exist in the source. guidKey and disposed are not copied, and massOrdinal starts
        /// null so ranks are rebuilt on demand.
        /// </summary>
        public Scanset(Scanset copyfrom)
        {
            this.sampleValue = new MiArray<double>();
            this.intensity = new MiArray<double>();
            this.bUncertainty = new MiArray<bool>();
            this.profileTimeStamp = new MiArray<double>();
            this.profileIntensity = new MiArray<double>();
            if ((copyfrom.ionStart != null)) {
                this.ionStart = new MiArray<double>();
            }
            if ((copyfrom.ionEnd != null)) {
                this.ionEnd = new MiArray<double>();
            }
            if ((copyfrom.ionPeak != null)) {
                this.ionPeak = new MiArray<double>();
            }
            if ((copyfrom.ionPeakIntensity != null)) {
                this.ionPeakIntensity = new MiArray<double>();
            }
            
            this.massOrdinal = null;
            this.lPos = copyfrom.lPos;
            this.lLen = copyfrom.lLen;
            this.timeStamp = copyfrom.timeStamp;
            this.state = copyfrom.state;
            this.intensityTIC = copyfrom.intensityTIC;
            // Setting the counts through the properties sizes the fresh arrays before the CopyFrom
            // calls fill them.
            this.numSamples = copyfrom.m_numSamples;
            this.numProfiles = copyfrom.m_numProfiles;
            this.sampleValue.CopyFrom(copyfrom.sampleValue);
            this.intensity.CopyFrom(copyfrom.intensity);
            this.bUncertainty.CopyFrom(copyfrom.bUncertainty);
            this.profileTimeStamp.CopyFrom(copyfrom.profileTimeStamp);
            this.profileIntensity.CopyFrom(copyfrom.profileIntensity);
            if ((copyfrom.ionStart != null)) {
                this.ionStart.CopyFrom(copyfrom.ionStart);
            }
            if ((copyfrom.ionEnd != null)) {
                this.ionEnd.CopyFrom(copyfrom.ionEnd);
            }
            if ((copyfrom.ionPeak != null)) {
                this.ionPeak.CopyFrom(copyfrom.ionPeak);
            }
            if ((copyfrom.ionPeakIntensity != null)) {
                this.ionPeakIntensity.CopyFrom(copyfrom.ionPeakIntensity);
            }
            if ((copyfrom.peakIdentity != null)) {
                this.peakIdentity = new Norrato.TOFDS.Interop.PeakIdentity[copyfrom.peakIdentity.Length];
                for (int identity = 0; (identity < copyfrom.peakIdentity.Length); identity = (identity + 1)) {
                    // Each identity is copied through the PeakIdentity copy constructor, so the
                    // two scansets do not share entries.
                    this.peakIdentity[identity] = new Norrato.TOFDS.Interop.PeakIdentity(copyfrom.peakIdentity[identity]);
                }
            }
            this.mass = copyfrom.mass;
            this.profileScaled = copyfrom.profileScaled;
            this.peakDetector = copyfrom.peakDetector;
            this.peakRegion = copyfrom.peakRegion;
        }

        /// <summary>
        /// The bNull argument is not read; the counts start at -1, which the numSamples setter
        /// treats as zero old samples.
        /// </summary>
        public Scanset(bool bNull)
        {
            this.sampleValue = new MiArray<double>();
            this.intensity = new MiArray<double>();
            this.bUncertainty = new MiArray<bool>();
            this.profileTimeStamp = new MiArray<double>();
            this.profileIntensity = new MiArray<double>();
            this.ionStart = null;
            this.ionEnd = null;
            this.ionPeak = null;
            this.ionPeakIntensity = null;
            this.peakIdentity = null;
            this.massOrdinal = null;
            this.m_numSamples = -1;
            this.m_numProfiles = -1;
            this.mass = "0";
            this.peakDetector = new Norrato.TOFDS.Interop.DetectionType(string.Empty, null, double.MinValue, new Norrato.TOFDS.Interop.Tolerance(0.5, 0.5), new Norrato.TOFDS.Interop.DetectorBounds(0.0, 0.0));
            this.peakRegion = System.Guid.Empty;
        }

        /// <summary>
        /// Preallocates buffers of the given sizes without zeroing them here; optional ion arrays
        /// stay null until assigned.
        /// </summary>
        public Scanset(int iInitialSamples, int iInitialProfiles)
        {
            this.lPos = 0;
            this.lLen = 0;
            this.timeStamp = 0;
            this.state = 0;
            this.intensityTIC = 0;
            this.m_numSamples = iInitialSamples;
            this.m_numProfiles = iInitialProfiles;
            this.sampleValue = new MiArray<double>(iInitialSamples);
            this.intensity = new MiArray<double>(iInitialSamples);
            this.bUncertainty = new MiArray<bool>(iInitialSamples);
            this.profileTimeStamp = new MiArray<double>(iInitialProfiles);
            this.profileIntensity = new MiArray<double>(iInitialProfiles);
            this.ionStart = null;
            this.ionEnd = null;
            this.ionPeak = null;
            this.ionPeakIntensity = null;
            this.peakIdentity = null;
            this.massOrdinal = null;
            this.mass = "0";
            this.profileScaled = false;
            this.peakDetector = new Norrato.TOFDS.Interop.DetectionType(string.Empty, null, double.MinValue, new Norrato.TOFDS.Interop.Tolerance(0.5, 0.5), new Norrato.TOFDS.Interop.DetectorBounds(0.0, 0.0));
            this.peakRegion = System.Guid.Empty;
        }

        /// <summary>
        /// Empty scanset with zero counts and zero-length buffers; FindNearest and FindNearestIndex
        /// use it as a search key carrying only timeStamp.
        /// </summary>
        public Scanset()
        {
            this.lPos = 0;
            this.lLen = 0;
            this.timeStamp = 0;
            this.state = 0;
            this.intensityTIC = 0;
            this.m_numSamples = 0;
            this.m_numProfiles = 0;
            this.sampleValue = new MiArray<double>();
            this.intensity = new MiArray<double>();
            this.bUncertainty = new MiArray<bool>();
            this.profileTimeStamp = new MiArray<double>();
            this.profileIntensity = new MiArray<double>();
            this.ionStart = null;
            this.ionEnd = null;
            this.ionPeak = null;
            this.ionPeakIntensity = null;
            this.peakIdentity = null;
            this.massOrdinal = null;
            this.mass = "0";
            this.profileScaled = false;
            this.peakDetector = new Norrato.TOFDS.Interop.DetectionType(string.Empty, null, double.MinValue, new Norrato.TOFDS.Interop.Tolerance(0.5, 0.5), new Norrato.TOFDS.Interop.DetectorBounds(0.0, 0.0));
            this.peakRegion = System.Guid.Empty;
        }

        /// <summary>
        /// Widening conversion; every uint fits in a double exactly.
        /// </summary>
        public double ConvertIntToDouble(uint _in)
        {
            return _in;
        }

        #region INFO

        /// <summary>
        /// Predict scanset size in memory, used to determine whether to flush to disk or not, this is not the support size on disk
        /// </summary>
        public int Size
        {
            get
            {
                // Null detector params and an empty or null mass or PDA string each count as
                // length 0.
                int peakDetectorParamsLength = ((this.peakDetector.Params != null) ? this.peakDetector.Params.Length : 0);
                int massLength = ((!string.IsNullOrEmpty(this.mass)) ? this.mass.Length : 0);
                int pdaLength = ((!string.IsNullOrEmpty(this.peakDetector.PDA)) ? this.peakDetector.PDA.Length : 0);
                // Sum of the mass text length, eight bytes per profile value (two per profile) and
                // per detector parameter, the PDA text length, 49 per sample and a fixed 106.
                // Example: mass "0", 10 profiles, 100 samples, no params and empty PDA give 1 +
                // 160 + 4900 + 106 = 5167.
                int returnSize = (massLength + ((((((this.m_numProfiles * 2) + peakDetectorParamsLength) * sizeof(double)) + pdaLength) + (this.m_numSamples * 49)) + 106));

                if (this.peakIdentity != null)
                {
                    // Each peak identity adds its own Size estimate to the total.
                    for (int piIndex = 0; (piIndex < this.peakIdentity.Length); piIndex = (piIndex + 1))
                    {
                        returnSize = (this.peakIdentity[piIndex].Size + returnSize);
                    }
                }
                return returnSize;
            }
        }

        #endregion

        #region comparison

        /// <summary>
        /// Value equality over counts, position, timestamp, state, peak identities, mass text,
        /// buffer contents, detector and peakRegion. The runtime type must match exactly, so a
        /// subclass instance compares unequal. Arrays are compared over their full MiArray lengths,
        /// including any over-allocation; intensityTIC, guidKey and the ion arrays are not
        /// compared.
        /// </summary>
        public bool Compare(object obj)
        {
            Scanset compareTo = new Scanset();
            if ((obj.GetType() != compareTo.GetType())) return false;

            compareTo = ((Scanset)(obj));
            int sampleIndex;
            if ((this.m_numSamples != compareTo.m_numSamples)) return false;
            if ((this.m_numProfiles != compareTo.m_numProfiles)) return false;
            if ((this.lPos != compareTo.lPos)) return false;
            if ((this.lLen != compareTo.lLen)) return false;
            if ((this.timeStamp != compareTo.timeStamp)) return false;
            if ((this.state != compareTo.state)) return false;
            // Exactly one side having identities means unequal; both null counts as equal.
            if ((((this.peakIdentity == null)
                        && (compareTo.peakIdentity != null))
                        || ((this.peakIdentity != null)
                        && (compareTo.peakIdentity == null))))
            {
                return false;
            }

            if ((this.peakIdentity != null))
            {
                if ((this.peakIdentity.Length != compareTo.peakIdentity.Length)) return false;
                for (int identityIndex = 0; (identityIndex < this.peakIdentity.Length); identityIndex = (identityIndex + 1))
                {
                    // Identities must match element by element in the same order.
                    if ((this.peakIdentity[identityIndex].Compare(compareTo.peakIdentity[identityIndex]) == false)) return false;
                }
            }
            if ((string.Compare(this.mass, compareTo.mass) != 0)) return false;
            if ((this.profileScaled != compareTo.profileScaled)) return false;
            if ((this.sampleValue.Length != compareTo.sampleValue.Length)) return false;
            for (sampleIndex = 0; (sampleIndex < this.sampleValue.Length); sampleIndex = (sampleIndex + 1))
            {
                if ((this.sampleValue[sampleIndex] != compareTo.sampleValue[sampleIndex])) return false;
            }
            if ((this.intensity.Length != compareTo.intensity.Length)) return false;
            for (sampleIndex = 0; (sampleIndex < this.intensity.Length); sampleIndex = (sampleIndex + 1))
            {
                if ((this.intensity[sampleIndex] != compareTo.intensity[sampleIndex])) return false;
            }
            if ((this.bUncertainty.Length != compareTo.bUncertainty.Length)) return false;
            for (sampleIndex = 0; (sampleIndex < this.bUncertainty.Length); sampleIndex = (sampleIndex + 1))
            {
                if ((this.bUncertainty[sampleIndex] != compareTo.bUncertainty[sampleIndex])) return false;
            }
            if ((this.profileTimeStamp.Length != compareTo.profileTimeStamp.Length)) return false;
            for (sampleIndex = 0; (sampleIndex < this.profileTimeStamp.Length); sampleIndex = (sampleIndex + 1))
            {
                if ((this.profileTimeStamp[sampleIndex] != compareTo.profileTimeStamp[sampleIndex])) return false;
            }
            if ((this.profileIntensity.Length != compareTo.profileIntensity.Length)) return false;
            for (sampleIndex = 0; (sampleIndex < this.profileIntensity.Length); sampleIndex = (sampleIndex + 1))
            {
                if ((this.profileIntensity[sampleIndex] != compareTo.profileIntensity[sampleIndex])) return false;
            }
            // DetectionType.Compare returns 0 for equal detectors; any other value makes the
            // scansets unequal.
            if ((DetectionType.Compare(this.peakDetector, compareTo.peakDetector) != 0)) return false;
            return (this.peakRegion == compareTo.peakRegion);
        }

        /// <summary>
        /// finds ordinal position of a given mass within this Scanset closest to iMassInd (provide -1 for iMassInd if unknown), will return MaxValue if nothing found
        /// </summary>
        public int Ordinal(double mass, int iMassInd, double dLowTol, double dHighTol)
        {
            int ordinal, i;
            uint[] iSortedIntensityIndex;
            uint[] massProcessed;
            int iSampleProcessed;
            int returnOrdinal = int.MaxValue;

            if (iMassInd < 0)
            {
                iMassInd = sampleValue.BinarySearch(mass);
                if (iMassInd < 0)
                {
                    iMassInd = ~iMassInd;
                    // A miss past the end is clamped to the last sample, which is then compared
                    // with its left neighbour.
                    if (iMassInd == this.m_numSamples) iMassInd = iMassInd - 1;
                    if (iMassInd > 0)
                    {
                        // Picks the nearer of the two neighbours; on an equal distance the higher
                        // index is kept.
                        if (Math.Abs(sampleValue[iMassInd] - mass) > Math.Abs(sampleValue[iMassInd - 1] - mass))
                        {
                            iMassInd = iMassInd - 1;
                        }
                    }
                }
            }
            // A caller-supplied iMassInd is used as given, without a nearest-sample search, but
            // must still fall inside the tolerance window.
            if ((iMassInd >= 0) && (iMassInd < this.m_numSamples) && ((sampleValue[iMassInd] >= (mass - dLowTol)) && (sampleValue[iMassInd] <= (mass + dHighTol))))
            {
                try
                {
                    if (massOrdinal == null)
                    {
                        iSortedIntensityIndex = GetIntensitySortOrder();
                        var numSamples = this.m_numSamples;
                        massProcessed = new uint[numSamples];
                        massOrdinal = new MiArray<uint>(numSamples);
                        // The most intense sample has rank 1; each later position keeps the
                        // previous rank while intensities are equal.
                        massProcessed[0] = 1;
                        iSampleProcessed = 1;
                        ordinal = 1;
                        while (ordinal < this.m_numSamples)
                        {
                            // A strictly smaller intensity starts a new rank equal to its 1-based
                            // sorted position, giving 1, 1, 3 for two tied leaders followed by a
                            // lower value.
                            if ((intensity[(int)iSortedIntensityIndex[(ordinal)]] < intensity[(int)iSortedIntensityIndex[(ordinal - 1)]]))
                            {
                                iSampleProcessed = (ordinal + 1);
                            }
                            massProcessed[ordinal] = ((uint)(iSampleProcessed));
                            ++ordinal;
                        }
                        for (i = 0; i < this.m_numSamples; ++i)
                        {
                            // Maps ranks from sorted order back to sample index, so massOrdinal[i]
                            // is the rank of sample i.
                            massOrdinal[(int)iSortedIntensityIndex[i]] = massProcessed[i];
                        }
                    }
                    returnOrdinal = ((int)(massOrdinal[iMassInd]));
                }
                catch (Exception e)
                {
                    Tracer.Exception(e);
                }
            }
            return returnOrdinal;
        }
        /// <summary>
        /// Inverse of Ordinal: returns the sampleValue at a 1-based position in descending
        /// intensity order. It re-sorts on each call instead of using massOrdinal, so tied
        /// intensities can resolve to either sample. Out-of-range positions or an exception return
        /// 0.
        /// </summary>
        public double FindMass(int _sortedMassPosition)
        {
            double maxMass = 0;
            int idx = _sortedMassPosition - 1; // passed from plot window as 1-indexed, we work in 0-indexed in this class
            if (idx >= 0 && idx < this.m_numSamples)
            {
                try {
                    if (sampleValue != null) {
                        var iSortedIntensityIndex = GetIntensitySortOrder();
                        maxMass = sampleValue[(int)iSortedIntensityIndex[idx]];
                    }
                    
                } catch (Exception e) {
                    Tracer.Exception(e);
                }
            }
            return maxMass;
        }
        /// <summary>
        /// find nearest scanset, the one closest in time to the (retention) time requested
        /// </summary>
        public static Scanset FindNearest(List<Scanset> list, double dTime)
        {
            // The list must be ascending by timeStamp for the binary search; an empty list gives
            // idx -1 after the adjustment and returns null.
            var temp = new Scanset();
            temp.timeStamp = dTime;
            int idx = list.BinarySearch(temp, new ScansetTimeComparer());
            if (idx < 0)
            {
                idx = ~idx;
                // Past the end resolves to the last scanset; before the start resolves to index 0.
                if (idx == list.Count) idx = idx - 1;
                else if (idx > 0)
                {
                    var nextIdx = idx - 1;
                    // Strict less-than means an equal distance keeps the later scanset. Example:
                    // times [1, 2, 4] with dTime 3 give index 2; dTime 2.4 gives index 1.
                    if (Math.Abs(list[nextIdx].timeStamp - dTime) < (Math.Abs(list[idx].timeStamp - dTime)))
                    {
                        idx = nextIdx;
                    }
                }
                if (idx < 0) return null;
            }
            // Returns a deep copy with its own buffers, so the caller owns it and must dispose it
            // separately from the list entry.
            return new Scanset(list[idx]);
        }

        /// <summary>
        /// find index of nearest scanset, the one closest in time to the (retention) time requested
        /// </summary>
        public static int FindNearestIndex(List<Scanset> list, double dTime)
        {
            var temp = new Scanset();
            temp.timeStamp = dTime;
            int idx = list.BinarySearch(temp, new ScansetTimeComparer());
            if (idx < 0)
            {
                idx = ~idx;
                if (idx == list.Count) idx = idx - 1;
                else if (idx > 0)
                {
                    var nextIdx = idx - 1;
                    if (Math.Abs(list[nextIdx].timeStamp - dTime) < (Math.Abs(list[idx].timeStamp - dTime)))
                    {
                        idx = nextIdx;
                    }
                }
                if (idx < 0) return -1;
            }
            return idx;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// On .NET Framework this attribute lets the catch blocks in ReleaseArrays receive
        /// corrupted-state exceptions instead of the process ending.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing) {
                // Both branches release the arrays; the explicit-dispose path also wraps the call
                // in an outer catch.
                this.ReleaseArraysSafely();
            } else {
                this.ReleaseArrays();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Called after the release so the finalizer does not run it a second time.
            System.GC.SuppressFinalize(this);
        }

        #endregion
        /// <summary>
        /// Orders scansets by timeStamp only; NaN compares equal to every value, so a NaN timestamp
        /// can misplace a binary search.
        /// </summary>
        private class ScansetTimeComparer : IComparer<Scanset>
        {
            public virtual int Compare(Scanset s1, Scanset s2)
            {
                double a = s1.timeStamp, b = s2.timeStamp;
                if ((a < b))
                {
                    return -1;
                } else
                {
                    if ((a > b))
                    {
                        return 1;
                    }
                }
                return 0;
            }
        }
    }
}
