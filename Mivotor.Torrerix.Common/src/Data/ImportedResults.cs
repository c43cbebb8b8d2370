using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Mivotor.Torrerix.Evaluation.Chromatogram;
using Mivotor.Torrerix.RawData;

// A signal made below an injection stored in a data vault is stored there too, with its chromatogram (at once, or
// with the injection when that is stored): the signal keeps its metadata and points, the chromatogram its peaks,
// the importer whose results it shows and its results model, so a later session reads them back.
namespace Mivotor.Torrerix.Data
{
    public abstract partial class VaultItem
    {
        /// <summary>Stores raw data made below <paramref name="parent"/> in its vault now when the parent is stored there.</summary>
        internal void StoreAttached(IParentItem parent)
        {
            if (parent.DataSource != null)
            {
                StoreBelow((IVaultContainer)parent);
            }
        }
    }

    public partial class Signal
    {
        private Version m_CreationVersion;

        /// <summary>A signal read from its vault, with its chromatogram (read with it).</summary>
        internal Signal(IVaultContainer parent, DataItemRecord record)
            : base(parent, record)
        {
            Content.EnsureLoaded();
        }

        internal void Holds(Chromatogram chromatogram)
        {
            Chromatogram = chromatogram;
        }

        /// <summary>Keeps the metadata (channel, detector, axes) and the points with the version that recorded them.</summary>
        internal override void KeepValues(ItemValues values)
        {
            values.Keep("Metadata", () => Metadata == null ? null : MetadataText(Metadata), text => Metadata = ReadMetadata(text));
            values.Keep("CreationVersion", () => SignalReader == null || SignalReader.CreationVersion == null ? null : SignalReader.CreationVersion.ToString(),
                version => m_CreationVersion = new Version(version));
            values.Keep("Points", () => SignalReader == null ? null : string.Join(";", SignalReader.Select(point => Number(point.X) + " " + Number(point.Y))),
                text => SignalReader = new SignalPoints(ReadPoints(text), m_CreationVersion));
        }

        private static string MetadataText(ISignalMetadata metadata)
        {
            return new XElement("Metadata", new XAttribute("ChannelName", metadata.ChannelName ?? string.Empty),
                new XAttribute("Label", metadata.Label ?? string.Empty), new XAttribute("DetectorDevice", metadata.DetectorDevice ?? string.Empty),
                new XAttribute("DriverId", metadata.DriverId ?? string.Empty), new XAttribute("User", metadata.User ?? string.Empty),
                new XAttribute("DataPointCount", metadata.DataPointCount), new XAttribute("StepMin", metadata.StepMin), new XAttribute("StepMax", metadata.StepMax),
                AxisElement("TimeAxis", metadata.TimeAxis), AxisElement("SignalAxis", metadata.SignalAxis)).ToString(SaveOptions.DisableFormatting);
        }

        private static XElement AxisElement(string name, IAxis axis)
        {
            return axis == null ? null : new XElement(name, new XAttribute("Quantity", axis.Quantity ?? string.Empty),
                new XAttribute("Unit", axis.Unit ?? string.Empty), new XAttribute("Min", axis.Min), new XAttribute("Max", axis.Max));
        }

        private static ISignalMetadata ReadMetadata(string text)
        {
            XElement metadata = XElement.Parse(text);
            return new SignalInfo((string)metadata.Attribute("ChannelName"), ReadAxis(metadata.Element("TimeAxis")), ReadAxis(metadata.Element("SignalAxis")))
            {
                Label = (string)metadata.Attribute("Label"),
                DetectorDevice = (string)metadata.Attribute("DetectorDevice"),
                DriverId = (string)metadata.Attribute("DriverId"),
                User = (string)metadata.Attribute("User"),
                DataPointCount = (int)metadata.Attribute("DataPointCount"),
                StepMin = (double)metadata.Attribute("StepMin"),
                StepMax = (double)metadata.Attribute("StepMax"),
            };
        }

        private static IAxis ReadAxis(XElement axis)
        {
            return axis == null ? null : new DataAxis((string)axis.Attribute("Quantity"), (string)axis.Attribute("Unit"), (double)axis.Attribute("Min"), (double)axis.Attribute("Max"));
        }

        private static IEnumerable<DataPoint> ReadPoints(string text)
        {
            return text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(point => point.Split(' '))
                .Select(xy => new DataPoint(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture))).ToList();
        }

        internal static string Number(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }
    }

    public partial class Chromatogram
    {
        private readonly ChromatogramModel m_Model = new ChromatogramModel();

        /// <summary>A chromatogram read from its vault (or stored there as a copy): its signal's chromatogram.</summary>
        internal Chromatogram(IVaultContainer parent, DataItemRecord record)
            : base(parent, record)
        {
            Peaks = new List<IPeak>();
            var signal = parent as Signal;
            if (signal != null)
            {
                signal.Holds(this);
            }
        }

        /// <summary>The results of the chromatogram: those imported from another data system and whether its primary results are valid.</summary>
        public ChromatogramModel Model
        {
            get { return m_Model; }
        }

        /// <summary>The importer (unique name and version) whose results the chromatogram holds; null when it holds none.</summary>
        public string ImportSourceType { get; private set; }

        public bool IsImported
        {
            get { return ImportSourceType != null; }
        }

        /// <summary>Marks the chromatogram as holding the results <paramref name="importSourceType"/> imports.</summary>
        public void SetImported(string importSourceType)
        {
            ImportSourceType = importSourceType;
        }

        /// <summary>Keeps the importer, the results model and the peaks (name, retention time, area, height).</summary>
        internal override void KeepValues(ItemValues values)
        {
            values.Keep("ImportSourceType", () => ImportSourceType, value => ImportSourceType = value);
            values.Keep("PrimaryResultsAreValid", () => m_Model.PrimaryResultsAreValid, value => m_Model.PrimaryResultsAreValid = value);
            values.Keep("ImportedResults", () => m_Model.ImportedResults, value => m_Model.ImportedResults = value);
            values.Keep("Peaks", () => !Peaks.OfType<Peak>().Any() ? null : string.Join("\n", Peaks.OfType<Peak>().Select(PeakText)), text =>
            {
                Peaks.Clear();
                foreach (string[] peak in text.Split('\n').Select(line => line.Split('\t')))
                {
                    Peaks.Add(new Peak(peak[0], double.Parse(peak[1], CultureInfo.InvariantCulture), double.Parse(peak[2], CultureInfo.InvariantCulture),
                        double.Parse(peak[3], CultureInfo.InvariantCulture)));
                }
            });
        }

        private static string PeakText(Peak peak)
        {
            return string.Join("\t", peak.Name, Data.Signal.Number(peak.RetentionTime), Data.Signal.Number(peak.Area), Data.Signal.Number(peak.Height));
        }
    }
}

namespace Mivotor.Torrerix.Evaluation.Chromatogram
{
    /// <summary>
    /// The results of a chromatogram: those an importer wrote (in the import framework's own form) and whether
    /// the primary results are valid (an import that failed marks them invalid).
    /// </summary>
    public class ChromatogramModel
    {
        public ChromatogramModel()
        {
            PrimaryResultsAreValid = true;
        }

        public bool PrimaryResultsAreValid { get; set; }

        /// <summary>The imported results as the import framework wrote them; null when none were imported.</summary>
        public string ImportedResults { get; set; }
    }
}

namespace Mivotor.Torrerix.Evaluation.ReportCategories.Utilities
{
    /// <summary>
    /// The formats in which report data elements are written: dates and times round-trip, other values in their
    /// general form.
    /// </summary>
    public static class Constants
    {
        public const string DateTimeFormat = "o";

        public const string GeneralFormat = "G";
    }
}
