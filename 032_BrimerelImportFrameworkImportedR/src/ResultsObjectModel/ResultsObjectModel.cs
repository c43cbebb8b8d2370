/*
 * Holds the object model for imported chromatogram results: plain data classes for rider
 * baselines, peak descriptions, calibration results and additional-value metadata, a results
 * container, and ChromatogramImportData, which ties them to one chromatogram.
 * ChromatogramImportData loads any results already stored on the chromatogram as XML when it is
 * built. The importer then adds and removes items in memory, and Commit serializes everything back
 * to the same XML form, replaces the chromatogram's peaks and commits it. InjectionImportData
 * groups several such result sets and commits each in turn. Read and Write must change together,
 * since each handles exactly the elements and attributes the other produces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Brimerel.ImportFramework.BaseImportFramework.Interfaces;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.RawData;

namespace Brimerel.ImportFramework.ResultsObjectModel
{
    /// <summary>
    /// A rider baseline is given by its type, two end points and the slope at each end.
    /// </summary>
    public class RiderBaseline : IRiderBaseline
    {
        /// <summary>
        /// Leaves every property at its default, for the caller to set.
        /// </summary>
        public RiderBaseline()
        {
        }

        /// <summary>A straight rider baseline from <paramref name="start"/> to <paramref name="end"/>.</summary>
        public RiderBaseline(DataPoint start, DataPoint end)
            : this(RiderBaselineType.Linear, start, Slope(start, end), end, Slope(start, end))
        {
        }

        public RiderBaseline(RiderBaselineType type, DataPoint start, double startSlope, DataPoint end, double endSlope)
        {
            Type = type;
            Start = start;
            StartSlope = startSlope;
            End = end;
            EndSlope = endSlope;
        }

        public RiderBaselineType Type { get; set; }
        public DataPoint Start { get; set; }
        public double StartSlope { get; set; }
        public DataPoint End { get; set; }
        public double EndSlope { get; set; }

        /// <summary>
        /// Gives the slope of the line through the two points, for example (1, 2) to (3, 8) gives
        /// (8 - 2) / (3 - 1) = 3. Two points with equal X give 0 instead of a division by zero.
        /// </summary>
        private static double Slope(DataPoint start, DataPoint end)
        {
            return end.X == start.X ? 0 : (end.Y - start.Y) / (end.X - start.X);
        }
    }

    public class ImportedPeakDescription : IImportedPeakDescription
    {
        /// <summary>
        /// Start and End are fixed here, and every other value is set later by the importer or by
        /// Read. AdditionalValues starts empty and maps a value name to its text.
        /// </summary>
        public ImportedPeakDescription(DataPoint start, DataPoint end)
        {
            Start = start;
            End = end;
            AdditionalValues = new Dictionary<string, string>();
        }

        public DataPoint Start { get; private set; }
        public DataPoint End { get; private set; }
        public string Name { get; set; }
        public double RetentionTime { get; set; }
        public double Area { get; set; }
        public double Height { get; set; }
        /// <summary>
        /// A null Amount means none, and Write then leaves the attribute out.
        /// </summary>
        public double? Amount { get; set; }
        public string CalibrationReference { get; set; }
        public IRiderBaseline RiderBaseline { get; set; }
        public IDictionary<string, string> AdditionalValues { get; private set; }
    }

    public class ImportedCalibrationResult : IImportedCalibrationResult
    {
        public ImportedCalibrationResult()
        {
            // Coefficients starts empty and is filled in place, since the property has no public
            // setter.
            Coefficients = new List<double>();
        }

        public string Name { get; set; }
        public string CalibrationType { get; set; }
        public IList<double> Coefficients { get; private set; }
        public double CoefficientOfDetermination { get; set; }
    }

    public class AdditionalValueMetaData : IAdditionalValueMetaData
    {
        public AdditionalValueMetaData(string name, string unit, string format)
        {
            Name = name;
            Unit = unit;
            Format = format;
        }

        public string Name { get; private set; }
        public string Unit { get; private set; }
        public string Format { get; private set; }
    }

    public class AdditionalValueMetaDataCollection : IAdditionalValueMetaDataCollection
    {
        /// <summary>
        /// Insertion order is kept, and it is the order Write emits.
        /// </summary>
        private readonly List<IAdditionalValueMetaData> m_Values = new List<IAdditionalValueMetaData>();

        public int Count
        {
            get { return m_Values.Count; }
        }

        /// <summary>Defines an additional value; one of the same name is replaced.</summary>
        public void Add(string name, string unit, string format)
        {
            // Removing by name first keeps names unique, so a replaced definition moves to the end
            // of the list. The name comparison is ordinal and case-sensitive.
            m_Values.RemoveAll(value => value.Name == name);
            m_Values.Add(new AdditionalValueMetaData(name, unit, format));
        }

        public IEnumerator<IAdditionalValueMetaData> GetEnumerator()
        {
            return m_Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ImportedChromResults : IImportedChromResults
    {
        /// <summary>
        /// The lists and maps are internal so that ChromatogramImportData can change them, while
        /// callers see only the read-only properties below.
        /// </summary>
        internal readonly List<IList<DataPoint>> BaselineList = new List<IList<DataPoint>>();
        internal readonly List<IImportedPeakDescription> PeakList = new List<IImportedPeakDescription>();
        internal readonly Dictionary<string, string> GroupMap = new Dictionary<string, string>();
        internal readonly Dictionary<string, IImportedCalibrationResult> CalibrationMap = new Dictionary<string, IImportedCalibrationResult>();

        public IReadOnlyList<IList<DataPoint>> Baselines
        {
            // AsReadOnly wraps the live list, so the view shows changes made later.
            get { return BaselineList.AsReadOnly(); }
        }

        public IReadOnlyList<IImportedPeakDescription> Peaks
        {
            get { return PeakList.AsReadOnly(); }
        }

        public IReadOnlyDictionary<string, string> Groups
        {
            // Returns the live dictionary typed as read-only, so later additions show through it.
            get { return GroupMap; }
        }

        public IReadOnlyDictionary<string, IImportedCalibrationResult> CalibrationResults
        {
            get { return CalibrationMap; }
        }
    }

    /// <summary>
    /// The results imported for a chromatogram: read from what the chromatogram holds, changed by the importer, and
    /// written into the chromatogram by <see cref="Commit"/> (kept with it in its data vault).
    /// </summary>
    public class ChromatogramImportData : IChromatogramImportData
    {
        /// <summary>
        /// Kept as the interface; Commit casts it to Chromatogram.
        /// </summary>
        private readonly IChromatogram m_Chromatogram;
        private readonly ImportedChromResults m_Results = new ImportedChromResults();
        private readonly AdditionalValueMetaDataCollection m_AdditionalValues = new AdditionalValueMetaDataCollection();

        /// <summary>
        /// Results are read only from a Chromatogram whose Model holds stored results, and any
        /// other IChromatogram starts empty. ChromUri is taken from the chromatogram's Url.
        /// </summary>
        public ChromatogramImportData(IChromatogram chromatogram)
        {
            m_Chromatogram = chromatogram;
            ChromUri = chromatogram.Url;
            var stored = chromatogram as Chromatogram;
            if (stored != null && stored.Model.ImportedResults != null)
            {
                // Construction fails when the stored text is not well-formed XML or lacks an
                // attribute that Read requires.
                Read(XElement.Parse(stored.Model.ImportedResults));
            }
        }

        /// <summary>The injection whose import this result set belongs to; null for a chromatogram imported alone.</summary>
        public InjectionImportData ParentInjection { get; set; }

        public Uri ChromUri { get; set; }
        public string ImporterVersion { get; set; }
        public string FrameworkVersion { get; set; }

        public IAdditionalValueMetaDataCollection AdditionalValueMetaData
        {
            get { return m_AdditionalValues; }
        }

        public IImportedChromResults ChromResults
        {
            get { return m_Results; }
        }

        public void AddBaseline(IEnumerable<DataPoint> points)
        {
            // ToList copies the points, so later changes to the caller's sequence don't alter the
            // stored baseline.
            m_Results.BaselineList.Add(points.ToList());
        }

        public void AddBaseline(DataPoint startTime, DataPoint endTime)
        {
            // Stores a two-point baseline from startTime to endTime.
            AddBaseline(new[] { startTime, endTime });
        }

        /// <summary>Removes the baselines that overlap the first to the last of <paramref name="points"/>.</summary>
        public void RemoveBaseline(IEnumerable<DataPoint> points)
        {
            // Only the first and last points bound the range, and an empty sequence makes First
            // throw.
            List<DataPoint> list = points.ToList();
            RemoveBaseline(list.First(), list.Last());
        }

        /// <summary>Removes the baselines whose time range overlaps <paramref name="startTime"/> to <paramref name="endTime"/>.</summary>
        public void RemoveBaseline(DataPoint startTime, DataPoint endTime)
        {
            // A baseline is removed when its X range touches the given range, ends included. For
            // example, a baseline spanning X 2 to 5 is removed for 5 to 9 but kept for 5.1 to 9.
            // An empty baseline is never removed here.
            m_Results.BaselineList.RemoveAll(baseline => baseline.Count > 0 && baseline.Min(point => point.X) <= endTime.X && baseline.Max(point => point.X) >= startTime.X);
        }

        public void AddPeak(IImportedPeakDescription description)
        {
            m_Results.PeakList.Add(description);
        }

        /// <summary>Removes the peaks that start and end where <paramref name="description"/> does.</summary>
        public void RemovePeak(IImportedPeakDescription description)
        {
            // Matches only on the exact X of both ends, ignoring Y, name and values, and removes
            // every peak with those ends.
            m_Results.PeakList.RemoveAll(peak => peak.Start.X == description.Start.X && peak.End.X == description.End.X);
        }

        public void AddGroup(string name, string calibrationReference)
        {
            // A name that is already present has its reference replaced.
            m_Results.GroupMap[name] = calibrationReference;
        }

        /// <summary>Keeps <paramref name="result"/>; returns the reference that groups and peaks name it by.</summary>
        public string AddCalibrationResult(IImportedCalibrationResult result)
        {
            // Each call makes a new GUID string, so the same result added twice is stored under
            // two references.
            string reference = Guid.NewGuid().ToString();
            m_Results.CalibrationMap[reference] = result;
            return reference;
        }

        /// <summary>
        /// Writes the results into the chromatogram (its peaks become the imported ones) and stores it.
        /// </summary>
        public void Commit()
        {
            // The cast throws InvalidCastException for an IChromatogram that is not a
            // Chromatogram.
            var chromatogram = (Chromatogram)m_Chromatogram;
            // The full imported XML is stored first and so keeps everything, although only name,
            // retention time, area and height reach the Peak objects below.
            chromatogram.Model.ImportedResults = Write().ToString(SaveOptions.DisableFormatting);
            // Clearing first leaves the chromatogram with exactly the imported peaks, in list
            // order.
            chromatogram.Peaks.Clear();
            foreach (IImportedPeakDescription peak in m_Results.PeakList)
            {
                chromatogram.Peaks.Add(new Peak(peak.Name, peak.RetentionTime, peak.Area, peak.Height));
            }
            // Nothing is persisted until the chromatogram's own Commit.
            chromatogram.Commit();
        }

        private XElement Write()
        {
            // XElement skips null content, which is how the optional attributes are left out: the
            // versions, peak name, amount, calibration reference and rider baseline. Read turns a
            // missing one of these back into null. Unit, format, group reference and calibration
            // name and type are written as empty strings instead, so they come back empty, not
            // null. Doubles are formatted by LINQ to XML in invariant culture.
            return new XElement("ImportedResults",
                ImporterVersion == null ? null : new XAttribute("ImporterVersion", ImporterVersion),
                FrameworkVersion == null ? null : new XAttribute("FrameworkVersion", FrameworkVersion),
                m_AdditionalValues.Select(value => new XElement("AdditionalValue", new XAttribute("Name", value.Name),
                    new XAttribute("Unit", value.Unit ?? string.Empty), new XAttribute("Format", value.Format ?? string.Empty))),
                m_Results.BaselineList.Select(baseline => new XElement("Baseline", baseline.Select(point => Point("Point", point)))),
                m_Results.PeakList.Select(peak => new XElement("Peak",
                    peak.Name == null ? null : new XAttribute("Name", peak.Name), new XAttribute("RetentionTime", peak.RetentionTime),
                    new XAttribute("Area", peak.Area), new XAttribute("Height", peak.Height),
                    peak.Amount == null ? null : new XAttribute("Amount", peak.Amount.Value),
                    peak.CalibrationReference == null ? null : new XAttribute("CalibrationReference", peak.CalibrationReference),
                    Point("Start", peak.Start), Point("End", peak.End),
                    peak.RiderBaseline == null ? null : new XElement("RiderBaseline", new XAttribute("Type", peak.RiderBaseline.Type),
                        new XAttribute("StartSlope", peak.RiderBaseline.StartSlope), new XAttribute("EndSlope", peak.RiderBaseline.EndSlope),
                        Point("Start", peak.RiderBaseline.Start), Point("End", peak.RiderBaseline.End)),
                    peak.AdditionalValues.Select(value => new XElement("Value", new XAttribute("Name", value.Key), value.Value)))),
                m_Results.GroupMap.Select(group => new XElement("Group", new XAttribute("Name", group.Key), new XAttribute("CalibrationReference", group.Value ?? string.Empty))),
                m_Results.CalibrationMap.Select(calibration => new XElement("CalibrationResult", new XAttribute("Reference", calibration.Key),
                    new XAttribute("Name", calibration.Value.Name ?? string.Empty), new XAttribute("CalibrationType", calibration.Value.CalibrationType ?? string.Empty),
                    new XAttribute("CoefficientOfDetermination", calibration.Value.CoefficientOfDetermination),
                    calibration.Value.Coefficients.Select(coefficient => new XElement("Coefficient", coefficient)))));
        }

        private void Read(XElement results)
        {
            // Casting a missing attribute to string gives null, so absent versions stay null.
            ImporterVersion = (string)results.Attribute("ImporterVersion");
            FrameworkVersion = (string)results.Attribute("FrameworkVersion");
            foreach (XElement value in results.Elements("AdditionalValue"))
            {
                // Goes through Add, so with a duplicate name only the last definition is kept.
                m_AdditionalValues.Add((string)value.Attribute("Name"), (string)value.Attribute("Unit"), (string)value.Attribute("Format"));
            }
            foreach (XElement baseline in results.Elements("Baseline"))
            {
                m_Results.BaselineList.Add(baseline.Elements("Point").Select(ReadPoint).ToList());
            }
            foreach (XElement element in results.Elements("Peak"))
            {
                // The Start and End elements are required, since ReadPoint of a missing element
                // throws.
                var peak = new ImportedPeakDescription(ReadPoint(element.Element("Start")), ReadPoint(element.Element("End")))
                {
                    Name = (string)element.Attribute("Name"),
                    RetentionTime = (double)element.Attribute("RetentionTime"),
                    Area = (double)element.Attribute("Area"),
                    Height = (double)element.Attribute("Height"),
                    Amount = (double?)element.Attribute("Amount"),
                    CalibrationReference = (string)element.Attribute("CalibrationReference"),
                };
                XElement rider = element.Element("RiderBaseline");
                if (rider != null)
                {
                    // Type holds the enum name that Write produced with the value's ToString, and
                    // Enum.Parse reads it back.
                    peak.RiderBaseline = new RiderBaseline((RiderBaselineType)Enum.Parse(typeof(RiderBaselineType), (string)rider.Attribute("Type")),
                        ReadPoint(rider.Element("Start")), (double)rider.Attribute("StartSlope"), ReadPoint(rider.Element("End")), (double)rider.Attribute("EndSlope"));
                }
                foreach (XElement value in element.Elements("Value"))
                {
                    // A later Value with the same name overwrites an earlier one.
                    peak.AdditionalValues[(string)value.Attribute("Name")] = value.Value;
                }
                m_Results.PeakList.Add(peak);
            }
            foreach (XElement group in results.Elements("Group"))
            {
                // An empty CalibrationReference written for a null one comes back as an empty
                // string.
                m_Results.GroupMap[(string)group.Attribute("Name")] = (string)group.Attribute("CalibrationReference");
            }
            foreach (XElement element in results.Elements("CalibrationResult"))
            {
                var calibration = new ImportedCalibrationResult
                {
                    Name = (string)element.Attribute("Name"),
                    CalibrationType = (string)element.Attribute("CalibrationType"),
                    CoefficientOfDetermination = (double)element.Attribute("CoefficientOfDetermination"),
                };
                foreach (XElement coefficient in element.Elements("Coefficient"))
                {
                    calibration.Coefficients.Add((double)coefficient);
                }
                // Stored under the saved reference, so groups and peaks that name it still match
                // after reloading.
                m_Results.CalibrationMap[(string)element.Attribute("Reference")] = calibration;
            }
        }

        private static XElement Point(string name, DataPoint point)
        {
            return new XElement(name, new XAttribute("X", point.X), new XAttribute("Y", point.Y));
        }

        /// <summary>
        /// Both X and Y must be present, since casting a missing attribute to double throws.
        /// </summary>
        private static DataPoint ReadPoint(XElement point)
        {
            return new DataPoint((double)point.Attribute("X"), (double)point.Attribute("Y"));
        }
    }

    /// <summary>
    /// The result sets imported for the chromatograms of an injection; <see cref="Commit"/> writes each into its
    /// chromatogram.
    /// </summary>
    public class InjectionImportData
    {
        private readonly List<IChromatogramImportData> m_Chromatograms = new List<IChromatogramImportData>();

        public InjectionImportData(IInjection injection)
        {
            Injection = injection;
        }

        public IInjection Injection { get; private set; }

        public IEnumerable<IChromatogramImportData> Chromatograms
        {
            get { return m_Chromatograms.AsReadOnly(); }
        }

        public void AddChromatogramData(IChromatogramImportData chromatogram)
        {
            m_Chromatograms.Add(chromatogram);
        }

        public void RemoveChromatogramData(IChromatogramImportData chromatogram)
        {
            // Removes only the first occurrence, found by the instance's Equals.
            m_Chromatograms.Remove(chromatogram);
        }

        public void Commit()
        {
            // Only ChromatogramImportData entries are committed, and other implementations are
            // skipped. An exception stops the loop, with the earlier chromatograms already
            // committed.
            foreach (ChromatogramImportData chromatogram in m_Chromatograms.OfType<ChromatogramImportData>())
            {
                chromatogram.Commit();
            }
        }
    }
}
