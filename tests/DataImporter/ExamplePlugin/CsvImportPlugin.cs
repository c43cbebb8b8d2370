/*
 * Reads a two-column comma file into chart points. It then builds a sequence holding one injection
 * named after the file, with one signal whose axes span the points' ranges, and records the
 * highest point as a single imported peak across the whole trace. Progress is raised to 50 after
 * parsing and to 100 at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Brimerel.DataImport.Utilities;
using Brimerel.DataImporter;
using Brimerel.ImportFramework.BaseImportFramework.Interfaces;
using Brimerel.ImportFramework.ImportedResultsFramework;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.RawData;

namespace Example.CsvImport
{
    /// <summary>
    /// Imports a text file of "time,signal" lines (minutes, mAU) as a sequence with one injection whose signal
    /// holds the points, and writes the highest point as an imported peak (imported-results framework).
    /// </summary>
    public class CsvImportPlugin : ImportPluginBase
    {
        protected override IDataItem Import(IEnumerable<string> sources, IParentItem parent, out bool requiresLock)
        {
            string file = sources.Single();
            // Blank lines are skipped. A cell that is not an invariant-culture number throws
            // FormatException, and an empty file makes the Min calls below throw.
            List<DataPoint> points = File.ReadAllLines(file).Where(line => line.Trim().Length > 0)
                .Select(line => line.Split(','))
                .Select(cells => new DataPoint(double.Parse(cells[0], CultureInfo.InvariantCulture), double.Parse(cells[1], CultureInfo.InvariantCulture)))
                .ToList();
            ImportHelper.RaiseProgressEvent(this, 50);

            var sequence = new Sequence();
            var injection = new Injection(Path.GetFileNameWithoutExtension(file), sequence);
            sequence.Injections.Add(injection);
            var signal = new Signal(injection, "UV_VIS_1", new SignalInfo("UV_VIS_1",
                    new DataAxis("Time", "min", points.Min(p => p.X), points.Max(p => p.X)),
                    new DataAxis("Absorbance", "mAU", points.Min(p => p.Y), points.Max(p => p.Y))),
                new SignalPoints(points, new Version(1, 0)));

            // The descending sort is stable, so the earliest of equally high points becomes the
            // apex; for the test's five points it is (1, 40).
            DataPoint apex = points.OrderByDescending(p => p.Y).First();
            IChromatogramImport results = signal.Chromatogram.CreateImportInterface("CSV example 1.0");
            // The peak runs from the first to the last point as read, so it covers the whole file.
            IImportedPeakDescription peak = results.CreatePeakDescription(points.First(), points.Last());
            peak.Name = "Peak 1";
            peak.RetentionTime = apex.X;
            peak.Height = apex.Y;
            results.AddPeak(peak);
            results.Commit();

            ImportHelper.RaiseImportEvent(this, ImportEventArgs.GeneralInfo(points.Count + " points read from " + Path.GetFileName(file)));
            ImportHelper.RaiseProgressEvent(this, 100);
            requiresLock = false;
            return sequence;
        }
    }
}
