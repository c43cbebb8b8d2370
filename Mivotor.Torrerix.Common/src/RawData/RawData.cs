using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Common.Symbols.Interfaces;
using Wintellect.PowerCollections;

namespace Mivotor.Torrerix.RawData
{
    /// <summary>
    /// An axis of raw data: the quantity it shows, its unit and its range.
    /// </summary>
    public interface IAxis
    {
        double Max { get; }
        double Min { get; }
        string Quantity { get; }
        string Unit { get; }
    }

    public class DataAxis : IAxis
    {
        public DataAxis(string quantity, string unit, double min, double max)
        {
            Quantity = quantity;
            Unit = unit;
            Min = min;
            Max = max;
        }

        public double Max { get; private set; }
        public double Min { get; private set; }
        public string Quantity { get; private set; }
        public string Unit { get; private set; }
    }

    /// <summary>
    /// One point of raw data (time or wavelength, signal).
    /// </summary>
    public struct DataPoint
    {
        private readonly double m_X;
        private readonly double m_Y;

        public DataPoint(double x, double y)
        {
            m_X = x;
            m_Y = y;
        }

        public double X
        {
            get { return m_X; }
        }

        public double Y
        {
            get { return m_Y; }
        }
    }

    /// <summary>
    /// Data points in ascending order of X.
    /// </summary>
    public interface IDataPointList : IEnumerable<DataPoint>
    {
        int Count { get; }
        DataPoint this[int index] { get; }

        /// <summary>The index of the first point whose X is at or after <paramref name="x"/>; -1 when there is none.</summary>
        int IndexAtOrAfter(double x);

        /// <summary>The index of the last point whose X is at or before <paramref name="x"/>; -1 when there is none.</summary>
        int IndexAtOrBefore(double x);
    }

    /// <summary>
    /// Data points held in memory, sorted by X.
    /// </summary>
    public class SortedDataPointList : IDataPointList
    {
        private readonly List<DataPoint> m_Points;

        public SortedDataPointList(IEnumerable<DataPoint> points)
        {
            m_Points = points.OrderBy(point => point.X).ToList();
        }

        public int Count
        {
            get { return m_Points.Count; }
        }

        public DataPoint this[int index]
        {
            get { return m_Points[index]; }
        }

        public int IndexAtOrAfter(double x)
        {
            int index = FirstIndexNotBelow(x);
            return index < m_Points.Count ? index : -1;
        }

        public int IndexAtOrBefore(double x)
        {
            int index = FirstIndexNotBelow(x);
            if (index < m_Points.Count && m_Points[index].X == x)
            {
                // The last of several points at x.
                while (index + 1 < m_Points.Count && m_Points[index + 1].X == x)
                {
                    index++;
                }
                return index;
            }
            return index - 1;
        }

        public IEnumerator<DataPoint> GetEnumerator()
        {
            return m_Points.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private int FirstIndexNotBelow(double x)
        {
            int low = 0;
            int high = m_Points.Count;
            while (low < high)
            {
                int middle = (low + high) / 2;
                if (m_Points[middle].X < x)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle;
                }
            }
            return low;
        }
    }

    /// <summary>
    /// A named value recorded with raw data (a detector setting, for instance).
    /// </summary>
    public interface IMetadataItem
    {
        string ShortName { get; }
        string Name { get; }
        string StringValue { get; }
        double? NumericValue { get; }
        int Digits { get; }
        string Unit { get; }
    }

    public class MetadataEntry : IMetadataItem
    {
        public MetadataEntry(string shortName, string name, string stringValue, double? numericValue, int digits, string unit)
        {
            ShortName = shortName;
            Name = name;
            StringValue = stringValue;
            NumericValue = numericValue;
            Digits = digits;
            Unit = unit;
        }

        public string ShortName { get; private set; }
        public string Name { get; private set; }
        public string StringValue { get; private set; }
        public double? NumericValue { get; private set; }
        public int Digits { get; private set; }
        public string Unit { get; private set; }
    }

    /// <summary>
    /// Metadata items by short name.
    /// </summary>
    public class MetadataDictionary : ReadOnlyDictionaryBase<string, IMetadataItem>
    {
        private readonly Dictionary<string, IMetadataItem> m_Items;

        public MetadataDictionary(IEnumerable<IMetadataItem> items)
        {
            m_Items = items.ToDictionary(item => item.ShortName);
        }

        public override int Count
        {
            get { return m_Items.Count; }
        }

        public override bool TryGetValue(string key, out IMetadataItem value)
        {
            return m_Items.TryGetValue(key, out value);
        }

        public override IEnumerator<KeyValuePair<string, IMetadataItem>> GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }

    /// <summary>
    /// A spectrum: its points over the scan axis, taken at a retention time.
    /// </summary>
    public interface ISpectrum : IDataPointList
    {
        ReadOnlyDictionaryBase<string, IMetadataItem> AdditionalMetadata { get; }
        double RetentionTime { get; }
        IAxis ScanAxis { get; }
        IAxis SignalAxis { get; }
        double? IntegrationTime { get; }
        double? ReferenceScanAxisValue { get; }
        double? ReferenceBandwidth { get; }
        string Comment { get; }
    }

    public class StoredSpectrum : SortedDataPointList, ISpectrum
    {
        public StoredSpectrum(double retentionTime, IAxis scanAxis, IAxis signalAxis, IEnumerable<DataPoint> points)
            : base(points)
        {
            RetentionTime = retentionTime;
            ScanAxis = scanAxis;
            SignalAxis = signalAxis;
            AdditionalMetadata = new MetadataDictionary(Enumerable.Empty<IMetadataItem>());
        }

        public ReadOnlyDictionaryBase<string, IMetadataItem> AdditionalMetadata { get; set; }
        public double RetentionTime { get; private set; }
        public IAxis ScanAxis { get; private set; }
        public IAxis SignalAxis { get; private set; }
        public double? IntegrationTime { get; set; }
        public double? ReferenceScanAxisValue { get; set; }
        public double? ReferenceBandwidth { get; set; }
        public string Comment { get; set; }
    }

    /// <summary>
    /// A mass spectrum of an MS scan.
    /// </summary>
    public interface IMassSpectrum : IDataPointList
    {
        double BasePeakIntensity { get; }
        double BasePeakMass { get; }
        double RetentionTime { get; }
        string Filter { get; }
        bool IsCentroid { get; }
        int ScanNumber { get; }
    }

    public enum DetectorType
    {
        None,
        Universal,
        SinglWavelength,
        MultiWavelength,
        Fluorescence,
        PulsedElectro,
    }

    public enum ExposureType
    {
        Detection,
        Excitation,
        Emission,
    }

    /// <summary>
    /// What a 3D (spectral) field was recorded with.
    /// </summary>
    public interface ISpectralFieldMetadata
    {
        bool IsTimeContinuous { get; }
        IAxis TimeAxis { get; }
        double StepMin { get; }
        double StepMax { get; }
        IAxis ScanAxis { get; }
        IAxis SignalAxis { get; }
        string Name { get; }
        bool IsFinished { get; }
        DetectorType DetectorType { get; }
        string DetectorDevice { get; }
        string DetectorSerialNumber { get; }
        string DriverId { get; }
        IEnumerable<IMetadataItem> StructuredSpectrumMetadata { get; }
    }

    /// <summary>
    /// What the raw data of an MS detector was recorded with.
    /// </summary>
    public interface IMSRawMetadata : ISpectralFieldMetadata
    {
    }

    /// <summary>
    /// What a 2D signal (channel) was recorded with.
    /// </summary>
    public partial interface ISignalMetadata
    {
        string ChannelName { get; }
        int DataPointCount { get; }
        string DetectorDevice { get; }
        string DriverId { get; }
        bool IsContinuous { get; }
        bool IsEvaluated { get; }
        bool IsFinished { get; }
        bool IsVirtualChannel { get; }
        string Label { get; }
        IAxis SignalAxis { get; }
        double StepMax { get; }
        double StepMin { get; }
        IAxis TimeAxis { get; }
        string User { get; }
        bool IsExposure { get; }
        string ExposureTime { get; }
        ExposureType ExposureType { get; }
        AuditLevel Level { get; }
    }

    /// <summary>
    /// Reads the points of a signal.
    /// </summary>
    public interface ISignalReader : IDataPointList
    {
        /// <summary>The version of the program that recorded the signal.</summary>
        Version CreationVersion { get; }
    }

    /// <summary>
    /// Reads the spectra of a spectral field, in order of retention time.
    /// </summary>
    public interface ISpectralFieldReader : IEnumerable<ISpectrum>
    {
        int Count { get; }
        ISpectrum this[int index] { get; }
        int IndexAtOrBefore(double time);
        int IndexAtOrAfter(double time);

        /// <summary>The spectrum at <paramref name="time"/>, interpolated between the spectra around it.</summary>
        ISpectrum InterpolateSpectrum(double time);
    }

    /// <summary>
    /// What a signal was recorded with, as the acquisition wrote it.
    /// </summary>
    public class SignalInfo : ISignalMetadata
    {
        public SignalInfo(string channelName, IAxis timeAxis, IAxis signalAxis)
        {
            ChannelName = channelName;
            Label = channelName;
            TimeAxis = timeAxis;
            SignalAxis = signalAxis;
            IsContinuous = true;
            IsFinished = true;
            ExposureTime = string.Empty;
            Level = AuditLevel.Info;
        }

        public string ChannelName { get; set; }
        public int DataPointCount { get; set; }
        public string DetectorDevice { get; set; }
        public string DriverId { get; set; }
        public bool IsContinuous { get; set; }
        public bool IsEvaluated { get; set; }
        public bool IsFinished { get; set; }
        public bool IsVirtualChannel { get; set; }
        public string Label { get; set; }
        public IAxis SignalAxis { get; set; }
        public double StepMax { get; set; }
        public double StepMin { get; set; }
        public IAxis TimeAxis { get; set; }
        public string User { get; set; }
        public bool IsExposure { get; set; }
        public string ExposureTime { get; set; }
        public ExposureType ExposureType { get; set; }
        public AuditLevel Level { get; set; }
    }

    /// <summary>
    /// The points of a signal held in memory.
    /// </summary>
    public class SignalPoints : SortedDataPointList, ISignalReader
    {
        public SignalPoints(IEnumerable<DataPoint> points, Version creationVersion)
            : base(points)
        {
            CreationVersion = creationVersion;
        }

        public Version CreationVersion { get; private set; }
    }

    public class SpectralFieldInfo : ISpectralFieldMetadata
    {
        public SpectralFieldInfo(string name, IAxis timeAxis, IAxis scanAxis, IAxis signalAxis)
        {
            Name = name;
            TimeAxis = timeAxis;
            ScanAxis = scanAxis;
            SignalAxis = signalAxis;
            IsFinished = true;
            StructuredSpectrumMetadata = new List<IMetadataItem>();
        }

        public bool IsTimeContinuous { get; set; }
        public IAxis TimeAxis { get; set; }
        public double StepMin { get; set; }
        public double StepMax { get; set; }
        public IAxis ScanAxis { get; set; }
        public IAxis SignalAxis { get; set; }
        public string Name { get; set; }
        public bool IsFinished { get; set; }
        public DetectorType DetectorType { get; set; }
        public string DetectorDevice { get; set; }
        public string DetectorSerialNumber { get; set; }
        public string DriverId { get; set; }
        public IEnumerable<IMetadataItem> StructuredSpectrumMetadata { get; set; }
    }

    /// <summary>
    /// The spectra of a field held in memory, in order of retention time.
    /// </summary>
    public class SpectraReader : ISpectralFieldReader
    {
        private readonly List<ISpectrum> m_Spectra;
        private readonly SortedDataPointList m_Times;

        public SpectraReader(IEnumerable<ISpectrum> spectra)
        {
            m_Spectra = spectra.OrderBy(spectrum => spectrum.RetentionTime).ToList();
            m_Times = new SortedDataPointList(m_Spectra.Select(spectrum => new DataPoint(spectrum.RetentionTime, 0)));
        }

        public int Count
        {
            get { return m_Spectra.Count; }
        }

        public ISpectrum this[int index]
        {
            get { return m_Spectra[index]; }
        }

        public int IndexAtOrBefore(double time)
        {
            return m_Times.IndexAtOrBefore(time);
        }

        public int IndexAtOrAfter(double time)
        {
            return m_Times.IndexAtOrAfter(time);
        }

        /// <summary>
        /// Interpolates each signal value linearly between the spectra before and after <paramref name="time"/>
        /// (point by point; the spectrum at an end when the time lies outside the field).
        /// </summary>
        public ISpectrum InterpolateSpectrum(double time)
        {
            int before = IndexAtOrBefore(time);
            int after = IndexAtOrAfter(time);
            if (before < 0 && after < 0)
            {
                throw new InvalidOperationException("The spectral field holds no spectra.");
            }
            if (before < 0 || after < 0 || before == after)
            {
                return m_Spectra[before < 0 ? after : before];
            }
            ISpectrum first = m_Spectra[before];
            ISpectrum second = m_Spectra[after];
            double weight = (time - first.RetentionTime) / (second.RetentionTime - first.RetentionTime);
            var points = first.Zip(second, (a, b) => new DataPoint(a.X, a.Y + (b.Y - a.Y) * weight));
            return new StoredSpectrum(time, first.ScanAxis, first.SignalAxis, points);
        }

        public IEnumerator<ISpectrum> GetEnumerator()
        {
            return m_Spectra.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A mass spectrum (m/z, intensity) of one scan.
    /// </summary>
    public class MassSpectrum : SortedDataPointList, IMassSpectrum
    {
        public MassSpectrum(int scanNumber, double retentionTime, IEnumerable<DataPoint> points)
            : base(points)
        {
            ScanNumber = scanNumber;
            RetentionTime = retentionTime;
        }

        /// <summary>The intensity of the most abundant mass (0 for an empty spectrum).</summary>
        public double BasePeakIntensity
        {
            get { return Count == 0 ? 0 : this.Max(point => point.Y); }
        }

        /// <summary>The mass of the most abundant intensity (0 for an empty spectrum).</summary>
        public double BasePeakMass
        {
            get { return Count == 0 ? 0 : this.OrderByDescending(point => point.Y).First().X; }
        }

        public double RetentionTime { get; private set; }
        public string Filter { get; set; }
        public bool IsCentroid { get; set; }
        public int ScanNumber { get; private set; }
    }
}
