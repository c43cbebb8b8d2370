/*
 * Builds platform items in memory and tests them through the SDK adapters: injections with a UV
 * signal, report definitions written through the designer, spectral fields and MS raw items. The
 * tests cover export, formula evaluation and raw data access. InjectionWithSignal spaces points
 * half a minute apart, Template puts formulas into column A of the first sheet, and TempFile gives
 * a unique path that each test deletes in a finally block. Tests that need vault items create them
 * on the container behind the session's vault adapter and fetch the SDK view by URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mivotor.Common.Controls;
using Mivotor.Common.Controls.SpreadsheetControl;
using Mivotor.Torrerix.RawData;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.SheetObjects;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.Utilities;
using Xunit;
using CmData = Mivotor.Torrerix.Data;
using SdkData = Brimerel.Torrerix.Sdk.Interfaces.Data;
using SdkEvaluation = Brimerel.Torrerix.Sdk.Interfaces.Evaluation;

namespace Sdk.Tests
{
    // Reports, raw data and formula evaluation through 070's adapters over the platform's data model (items made
    // in memory, as an acquisition or the report designer leaves them).
    [Collection("Sdk")]
    public class ReportsTests
    {
        /// <summary>
        /// Version handed to every SignalPoints the helper creates.
        /// </summary>
        private static readonly Version s_Version = new Version(7, 3);

        /// <summary>
        /// Makes an injection with one "UV_VIS_1" signal whose points fall at index × 0.5 minutes.
        /// Values 3, 5, 8, 4 become points at 0, 0.5, 1.0 and 1.5.
        /// </summary>
        private static CmData.Injection InjectionWithSignal(string name, params double[] values)
        {
            var injection = new CmData.Injection(name);
            var points = values.Select((value, index) => new DataPoint(index * 0.5, value));
            // The new signal is not kept here: its constructor attaches it to the injection, and
            // tests find it later among the injection's Children.
            new CmData.Signal(injection, "UV_VIS_1",
                new SignalInfo("UV_VIS_1", new DataAxis("Time", "min", 0, 10), new DataAxis("Absorbance", "mAU", 0, 100)),
                new SignalPoints(points, s_Version));
            return injection;
        }

        /// <summary>A report template as the designer leaves it: a sheet with the given formulas in its cells A1, A2 ...</summary>
        private static CmData.ReportDefinition Template(params string[] formulas)
        {
            var item = new CmData.ReportDefinition("Summary");
            // Opens the designer's view of the report item over a new workbook, so that sheets and
            // formula objects can be added to it.
            var design = ReportDefinitionFactory.CreateReportDefinition(item, null, null, new Workbook());
            var sheet = design.SheetCollection.First();
            for (int row = 0; row < formulas.Length; row++)
            {
                // CellRange takes the column first and then the row, so row index 0 becomes cell
                // A1 and index 1 becomes A2.
                sheet.SheetObjectCollection.Add(new ReportFormulaObject(new CellRange(1, row + 1), formulas[row]));
            }
            // Writes the design back into the item, so that an SDK ReportTemplate built on the
            // item later finds the formulas.
            design.SaveToCache();
            return item;
        }

        private static string TempFile(string extension)
        {
            // Format "N" writes the GUID as 32 hex digits without dashes, which gives every test
            // its own file name in the temp folder.
            return Path.Combine(Path.GetTempPath(), "Sdk.Tests." + Guid.NewGuid().ToString("N") + extension);
        }

        // A report template exports its sheets rendered for each injection.
        [Fact]
        public void ReportTemplateExportsItsFormulasRenderedForEachInjectionToText()
        {
            using (new SdkSession())
            {
                var template = new Brimerel.Torrerix.Sdk.Data.ReportTemplate(Template("smp.name", "2 * 3"));
                var injections = new SdkData.IInjection[]
                {
                    new Brimerel.Torrerix.Sdk.Data.Injection(new CmData.Injection("Caffeine_01")),
                    new Brimerel.Torrerix.Sdk.Data.Injection(new CmData.Injection("Caffeine_02")),
                };
                string file = TempFile(".txt");
                try
                {
                    // Without a sheet delegate, the text export holds the rendered sheets of both
                    // injections.
                    SdkData.IExportReportResult result = template.ExportToText(injections, "UV_VIS_1", file, null);

                    Assert.True(result.Successful);
                    string text = File.ReadAllText(file);
                    Assert.Contains("Caffeine_01", text);
                    Assert.Contains("Caffeine_02", text);
                    // "6" is the rendered value of the formula "2 * 3".
                    Assert.Contains("6", text);
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        // The sheets the caller's delegate names are the only ones reported, and a cell of a protected sheet
        // can't be changed.
        [Fact]
        public void OnlyTheSheetsTheDelegateNamesAreExportedToPdf()
        {
            using (new SdkSession())
            {
                var template = new Brimerel.Torrerix.Sdk.Data.ReportTemplate(Template("smp.name"));
                var injection = new Brimerel.Torrerix.Sdk.Data.Injection(new CmData.Injection("Blank"));
                string file = TempFile(".pdf");
                try
                {
                    // A delegate that returns no sheet names leaves the injection's name out of
                    // the PDF.
                    SdkData.IExportReportResult none = template.ExportToPdf(new[] { injection }, "UV_VIS_1", file, (t, i) => new string[0]);
                    Assert.DoesNotContain("Blank", File.ReadAllText(file));

                    template.ExportToPdf(new[] { injection }, "UV_VIS_1", file, (t, i) => new[] { "Sheet1" });
                    string pdf = File.ReadAllText(file);
                    Assert.StartsWith("%PDF-", pdf);
                    // "Tj" is the PDF operator that shows a text string, so this checks that the
                    // name was written as page text.
                    Assert.Contains("(Blank) Tj", pdf);
                }
                finally
                {
                    File.Delete(file);
                }
                // An empty channel name makes the export throw ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => template.ExportToPdf(new[] { injection }, "", file, null));
            }
        }

        /// <summary>
        /// Writing a cell through the template marks the template as modified, and writing to a
        /// protected sheet throws.
        /// </summary>
        [Fact]
        public void ACellTakesAValueUnlessItsSheetIsProtected()
        {
            using (new SdkSession())
            {
                var item = new CmData.ReportDefinition("Signed");
                var design = (Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.ReportDefinition)
                    ReportDefinitionFactory.CreateReportDefinition(item, null, null, new Workbook());
                // The second argument protects the new sheet; the write to it below fails for that
                // reason.
                design.AddSheet("Locked", true);
                design.SaveToCache();
                var template = new Brimerel.Torrerix.Sdk.Data.ReportTemplate(item);
                // Cells takes the row first and then the column, so [2, 3] is row 2, column 3,
                // with the address "C2".
                SdkData.ICell cell = template.Sheets["Sheet1"].Cells[2, 3];

                // The template starts unmodified, because nothing has been written through it yet.
                Assert.False(template.IsModified);
                cell.Value = 4.5;

                Assert.Equal("C2", cell.Address);
                Assert.Equal(SdkData.ValueType.Numeric, cell.ValueType);
                Assert.Equal(4.5, cell.Value);
                Assert.True(template.IsModified);
                Assert.Throws<InvalidOperationException>(() => template.Sheets["Locked"].Cells[1, 1].Value = "x");
            }
        }

        // Formulas are evaluated against an injection; a failed formula is an error value whose numeric value
        // raises the SDK's exception.
        [Fact]
        public void AFormulaIsEvaluatedAgainstTheInjectionAndItsErrorsBecomeSdkExceptions()
        {
            using (new SdkSession())
            {
                var injection = new Brimerel.Torrerix.Sdk.Data.Injection(InjectionWithSignal("Caffeine_01", 1, 2));

                SdkEvaluation.IReportValue name = injection.Evaluate("smp.name", SdkEvaluation.ParserLocalization.Invariant);
                // Standard precedence with floating-point division: (1 + 2) × 4 = 12, 10 / 4 =
                // 2.5, and 12 − 2.5 = 9.5.
                SdkEvaluation.IReportValue sum = injection.Evaluate("(1 + 2) * 4 - 10 / 4", SdkEvaluation.ParserLocalization.Invariant);
                SdkEvaluation.IReportValue unknown = injection.Evaluate("smp.no_such_variable", SdkEvaluation.ParserLocalization.Invariant);
                SdkEvaluation.IReportValue divided = injection.Evaluate("1 / 0", SdkEvaluation.ParserLocalization.Invariant);

                Assert.Equal("Caffeine_01", name.StringValue);
                Assert.Equal(9.5, sum.NumericValue);
                Assert.True(unknown.IsError);
                Assert.True(divided.IsError);
                // An error value has no number, and reading NumericValue throws
                // FormulaEvaluationException.
                Assert.Throws<SdkEvaluation.FormulaEvaluationException>(() => unknown.NumericValue);
                // A string result has no number either, so reading NumericValue throws the same
                // exception.
                Assert.Throws<SdkEvaluation.FormulaEvaluationException>(() => name.NumericValue);
            }
        }

        // An evaluation context names the channel and the peak (by index) a formula reads.
        [Fact]
        public void AnEvaluationContextPointsTheFormulaAtAPeakOfAChannel()
        {
            using (new SdkSession())
            {
                CmData.Injection cmInjection = InjectionWithSignal("Caffeine_01", 1, 9, 2);
                // Adds one peak to the signal's chromatogram. Its area of 35.5 is what "peak.area"
                // reads: 35.5 × 2 = 71.
                cmInjection.Children.OfType<CmData.ISignal>().Single().Chromatogram.Peaks.Add(new CmData.Peak("Caffeine", 0.5, 35.5, 8));
                var injection = new Brimerel.Torrerix.Sdk.Data.Injection(cmInjection);
                SdkData.IItemFactory factory = Brimerel.Torrerix.Sdk.CmSdk.GetItemFactory();

                SdkEvaluation.IReportValue area = injection.Evaluate("peak.area * 2", factory.CreateEvaluationContext("UV_VIS_1", 0));
                // Peak index 1 asks for a second peak, which this chromatogram lacks, so the
                // result is an error value.
                SdkEvaluation.IReportValue missing = injection.Evaluate("peak.area", factory.CreateEvaluationContext("UV_VIS_1", 1));

                Assert.Equal(71.0, area.NumericValue);
                Assert.True(missing.IsError);
            }
        }

        /// <summary>
        /// Under the current-thread localization, a German culture reads "1,5" as 1.5. The
        /// invariant localization does not accept that number, so the same formula fails.
        /// </summary>
        [Fact]
        public void TheCurrentThreadLocalizationReadsDecimalCommas()
        {
            using (new SdkSession())
            {
                var injection = new Brimerel.Torrerix.Sdk.Data.Injection(new CmData.Injection("X"));
                var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                try
                {
                    // The German culture uses a comma as its decimal separator.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    Assert.Equal(3.0, injection.Evaluate("1,5 * 2", SdkEvaluation.ParserLocalization.CurrentThread).NumericValue);
                    Assert.True(injection.Evaluate("1,5 * 2", SdkEvaluation.ParserLocalization.Invariant).IsError);
                }
                finally
                {
                    // Puts the thread's culture back, so that later tests on the same thread parse
                    // as before.
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }

        // A signal's points, its chromatogram's injection and its export.
        [Fact]
        public void ASignalFindsItsPointsByTimeAndExportsThem()
        {
            using (new SdkSession())
            {
                CmData.Injection injection = InjectionWithSignal("Caffeine_01", 3, 5, 8, 4);
                var signal = new Brimerel.Torrerix.Sdk.Data.Signal(injection.Children.OfType<CmData.ISignal>().Single());
                string file = TempFile(".txt");
                try
                {
                    signal.ExportRawData(file);

                    string[] lines = File.ReadAllLines(file);
                    // Exported lines are time, a tab, then value: the second point sits at 0.5
                    // minutes with value 5.
                    Assert.Contains("0.5\t5", lines);
                    Assert.Contains("1.5\t4", lines);
                }
                finally
                {
                    File.Delete(file);
                }
                Assert.Equal("UV_VIS_1", signal.Metadata.ChannelName);
                // For 0.7 minutes, IndexAtOrAfter gives the point at 1.0 (index 2) and
                // IndexAtOrBefore gives the point at 0.5 (index 1).
                Assert.Equal(2, signal.DataPoints.IndexAtOrAfter(0.7));
                Assert.Equal(1, signal.DataPoints.IndexAtOrBefore(0.7));
                // A time before the first point has no point at or before it, and the method gives
                // −1. The same holds after the last point, at 1.5, for IndexAtOrAfter(2).
                Assert.Equal(-1, signal.DataPoints.IndexAtOrBefore(-1));
                Assert.Equal(-1, signal.DataPoints.IndexAtOrAfter(2));
                Assert.Equal(8, signal.DataPoints[2].Y);
                Assert.Equal("Caffeine_01", signal.Chromatogram.Injection.Name);
            }
        }

        // The spectra of a 3D field by time, one interpolated between its neighbours.
        [Fact]
        public void ASpectralFieldInterpolatesBetweenTheSpectraAroundATime()
        {
            using (new SdkSession())
            {
                var injection = new CmData.Injection("Scan");
                var scan = new DataAxis("Wavelength", "nm", 200, 300);
                var signal = new DataAxis("Absorbance", "mAU", 0, 100);
                // Two stored spectra, at 1.0 and 2.0 minutes, each with points at 200 and 250 nm.
                var field = new CmData.SpectralFieldItem(injection, "3DFIELD", new SpectralFieldInfo("3DFIELD", new DataAxis("Time", "min", 0, 2), scan, signal),
                    new SpectraReader(new[]
                    {
                        new StoredSpectrum(1.0, scan, signal, new[] { new DataPoint(200, 10), new DataPoint(250, 20) }),
                        new StoredSpectrum(2.0, scan, signal, new[] { new DataPoint(200, 30), new DataPoint(250, 60) }),
                    }));
                var sdkField = new Brimerel.Torrerix.Sdk.Data.SpectralField(field);

                // 1.25 is a quarter of the way from 1.0 to 2.0: 10 + 0.25 × (30 − 10) = 15 and 20
                // + 0.25 × (60 − 20) = 30.
                Brimerel.Torrerix.Sdk.Interfaces.RawData.ISpectrum middle = sdkField.InterpolateSpectrum(1.25);

                Assert.Equal(new[] { 1.0, 2.0 }, sdkField.RetentionTimes);
                // 1.5 falls between the two spectra, so the spectrum before it is index 0 and the
                // one after it is index 1.
                Assert.Equal(0, sdkField.IndexAtOrBefore(1.5));
                Assert.Equal(1, sdkField.IndexAtOrAfter(1.5));
                Assert.Equal(1.25, middle.RetentionTime);
                Assert.Equal(new[] { 15.0, 30.0 }, middle.Select(point => point.Y));
                Assert.Equal(2, sdkField.Count());
                Assert.Equal("nm", sdkField.Metadata.ScanAxis.Unit);
            }
        }
    
        // A sequence freezes its report template into an electronic report, which exports its pages to PDF.
        [Fact]
        public void ASequenceFreezesItsReportIntoAnElectronicReportThatExportsToPdf()
        {
            using (var session = new SdkSession())
            {
                var vault = (CmData.IItemContainer)((Brimerel.Torrerix.Sdk.Data.IDataItemAdapter)session.Vault).Adaptee;
                // The sequence, its injection and its report definition are created in the vault,
                // so the SDK sequence can find the template among its children.
                var cmSequence = (CmData.IItemContainer)vault.CreateItem(CmData.ItemTypeId.Sequence, "Run_1202");
                cmSequence.CreateItem(CmData.ItemTypeId.Injection, "Caffeine_03");
                var cmTemplate = (CmData.IReportDefinition)cmSequence.CreateItem(CmData.ItemTypeId.ReportDefinition, "Summary");
                var design = ReportDefinitionFactory.CreateReportDefinition(cmTemplate, null, null, new Workbook());
                design.SheetCollection.First().SheetObjectCollection.Add(new ReportFormulaObject(new CellRange(1, 1), "smp.name"));
                // Saves the formula into the report definition before the SDK sequence is fetched,
                // so the template it exposes is not empty.
                design.SaveToCache();
                SdkData.ISequence sequence;
                Assert.True(session.Factory.TryGetItem(cmSequence.Url, out sequence));
                SdkData.IReportTemplate template = sequence.Children.OfType<SdkData.IReportTemplate>().Single();
                string file = TempFile(".pdf");
                try
                {
                    // The template is rendered on the "UV_VIS_1" channel into an electronic report
                    // that lives under the sequence.
                    SdkData.IElectronicReportCreationResult result = sequence.CreateElectronicReport(template, "UV_VIS_1", null);
                    result.ElectronicReport.ExportToPdf(file);

                    Assert.True(result.Successful);
                    // The electronic report's parent is the sequence itself.
                    Assert.Equal(sequence.Url, result.ElectronicReport.Parent.Url);
                    Assert.Contains("(Caffeine_03) Tj", File.ReadAllText(file));
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        // The raw file an MS detector recorded, found by its URL: its scans by number.
        [Fact]
        public void AnMsRawItemFoundByItsUrlGivesItsScansByNumber()
        {
            using (var session = new SdkSession())
            {
                var vault = (CmData.IItemContainer)((Brimerel.Torrerix.Sdk.Data.IDataItemAdapter)session.Vault).Adaptee;
                var sequence = (CmData.IItemContainer)vault.CreateItem(CmData.ItemTypeId.Sequence, "Run_1203");
                var injection = (CmData.IParentItem)sequence.CreateItem(CmData.ItemTypeId.Injection, "MS_01");
                // Two scans, numbered 1 and 2, each with two mass points.
                var raw = new CmData.MSRawItem(injection, "MS", null, null, new[]
                {
                    new MassSpectrum(1, 0.50, new[] { new DataPoint(138.1, 20), new DataPoint(195.1, 90) }),
                    new MassSpectrum(2, 0.52, new[] { new DataPoint(138.1, 70), new DataPoint(195.1, 40) }),
                });
                SdkData.IMsRawItem item;
                Assert.True(session.Factory.TryGetItem(raw.Url, out item));

                // GetSpectrum looks a scan up by number. The base peak is its most intense point,
                // here 138.1 at 70 against 195.1 at 40.
                SdkData.IMassSpectrum second = item.GetSpectrum(2);

                Assert.Equal(138.1, second.BasePeakMass);
                Assert.Equal(70, second.BasePeakIntensity);
                Assert.Equal(0.52, second.RetentionTime);
                // There is no scan 3, so the lookup throws ArgumentOutOfRangeException.
                Assert.Throws<ArgumentOutOfRangeException>(() => item.GetSpectrum(3));
            }
        }

        // A stored query finds the injections of a data vault that meet its rules.
        [Fact]
        public void AQueryFindsTheInjectionsOfTheVaultThatMeetItsRules()
        {
            using (var session = new SdkSession())
            {
                var vault = (CmData.IItemContainer)((Brimerel.Torrerix.Sdk.Data.IDataItemAdapter)session.Vault).Adaptee;
                var sequence = (CmData.IItemContainer)vault.CreateItem(CmData.ItemTypeId.Sequence, "Run_1201");
                sequence.CreateItem(CmData.ItemTypeId.Injection, "Caffeine_01");
                sequence.CreateItem(CmData.ItemTypeId.Injection, "Blank");
                sequence.CreateItem(CmData.ItemTypeId.Injection, "Caffeine_02");

                // The condition keeps every injection whose name is not "Blank", so two of the
                // three injections match.
                SdkData.IInjectionQuery query = session.Factory.CreateQuery("Caffeine", null, "smp.name <> \"Blank\"", true);
                // The names are sorted before comparing, because Execute does not guarantee an
                // order.
                var names = query.Execute(session.Vault).Select(injection => injection.Name).OrderBy(name => name).ToList();

                Assert.Equal(new[] { "Caffeine_01", "Caffeine_02" }, names);
                // Executing against a null vault throws ArgumentNullException instead of giving an
                // empty result.
                Assert.Throws<ArgumentNullException>(() => query.Execute(null));
            }
        }
    }
}
