/*
 * Exposes an MS file header from the underlying data layer through the SDK's IMsFileHeader
 * interface. Scalar properties read through to the wrapped header on every access, so they always
 * show its current values. The three list properties wrap the underlying collections in
 * ReadOnlyList adapters. Each adapter is built on first access and then cached for the life of
 * this object, so repeated reads return the same instance. The tolerance unit is converted to the
 * SDK enumeration by GetSdkWrapper instead of exposing the data-layer type.
 */
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Common.Collections;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal class MsFileHeader : AdapterItem<Mivotor.Torrerix.Data.Interfaces.IMSFileHeader>, IMsFileHeader
    {
        /// <summary>
        /// Cached list adapters. Each stays null until its property is first read, and this class
        /// never rebuilds it afterwards, even if the wrapped header later returns a different
        /// collection.
        /// </summary>
        private ReadOnlyList<string> m_AutoFiltersAdapter;
        private ReadOnlyList<double> m_RetentionTimesAdapter;
        private ReadOnlyList<string> m_ChannelLabelsAdapter;

        public MsFileHeader(Mivotor.Torrerix.Data.Interfaces.IMSFileHeader fileHeader) : base(fileHeader)
        {
        }

        public bool HasMsDetector
        {
            get { return Adaptee.HasMSDetector; }
        }

        public IReadOnlyList<string> AutoFilters
        {
            get
            {
                // On the first read this wraps Adaptee.AutoFilters. Later reads reuse that adapter
                // instead of allocating a new one. RetentionTimes and ChannelLabels follow the
                // same pattern.
                if (m_AutoFiltersAdapter == null)
                {
                    m_AutoFiltersAdapter = new ReadOnlyList<string>(Adaptee.AutoFilters);
                }

                return m_AutoFiltersAdapter;
            }
        }

        public IReadOnlyList<double> RetentionTimes
        {
            get
            {
                if (m_RetentionTimesAdapter == null)
                {
                    m_RetentionTimesAdapter = new ReadOnlyList<double>(Adaptee.RetentionTimes);
                }

                return m_RetentionTimesAdapter;
            }
        }

        public int FirstSpectrum
        {
            get { return Adaptee.FirstSpectrum; }
        }

        public int LastSpectrum
        {
            get { return Adaptee.LastSpectrum; }
        }

        public double StartTime
        {
            get { return Adaptee.StartTime; }
        }

        public double EndTime
        {
            get { return Adaptee.EndTime; }
        }

        public double LowMass
        {
            get { return Adaptee.LowMass; }
        }

        public double HighMass
        {
            get { return Adaptee.HighMass; }
        }

        public double MassResolution
        {
            get { return Adaptee.MassResolution; }
        }

        public double ExpectedRuntime
        {
            get { return Adaptee.ExpectedRuntime; }
        }

        public double MaxIntegratedIntensity
        {
            get { return Adaptee.MaxIntegratedIntensity; }
        }

        public int MaxIntensity
        {
            get { return Adaptee.MaxIntensity; }
        }

        /// <summary>
        /// Maps the underlying tolerance unit value to the SDK's own MsToleranceUnits type, so
        /// callers never see the data-layer enumeration.
        /// </summary>
        public MsToleranceUnits ToleranceUnit
        {
            get { return Adaptee.ToleranceUnit.GetSdkWrapper(); }
        }

        public string Name
        {
            get { return Adaptee.Name; }
        }

        public string Model
        {
            get { return Adaptee.Model; }
        }

        public string SerialNumber
        {
            get { return Adaptee.SerialNumber; }
        }

        public string SoftwareVersion
        {
            get { return Adaptee.SoftwareVersion; }
        }

        public string HardwareVersion
        {
            get { return Adaptee.HardwareVersion; }
        }

        public IReadOnlyList<string> ChannelLabels
        {
            get
            {
                if (m_ChannelLabelsAdapter == null)
                {
                    m_ChannelLabelsAdapter = new ReadOnlyList<string>(Adaptee.ChannelLabels);
                }

                return m_ChannelLabelsAdapter;
            }
        }
    }
}
