/*
 * Drives MassAnalyzerAccess against the scratch SampleRun raw files, each test giving it a work
 * subfolder inside the run so that disposing the run removes whatever the access leaves.
 * DetectComponents writes results.pmf into the working folder and returns that path, which
 * LoadResults, the chromatogram readers and the component XIC and spectrum readers then take.
 * Component indices from LoadResults identify components in the later calls. A file index picks
 * the raw file, 0 for the control and 1 for the sample.
 */
using System;
using System.IO;
using System.Linq;
using Brimerel.Chromeleon.MassAnalyzer;
using Brimerel.Chromeleon.MassAnalyzerData;
using Xunit;

namespace MassSpec.Tests
{
    /// <summary>Part 102: working folder, raw-file defaults, detection, results, chromatograms, spectra.</summary>
    public class MassAnalyzerAccessTests
    {
        /// <summary>
        /// The ControlTarget task compares the sample against the control. StartRT 0 to EndRT 6
        /// matches the range QueryFileInfo reports for these files, so detection spans every scan.
        /// </summary>
        private static MassAnalyzerParameters Parameters()
        {
            return new MassAnalyzerParameters
            {
                MassAnalyzerTask = MassAnalyzerTask.ControlTarget,
                RawFileInfo = new RawFileInfo
                {
                    MsNoise = 100, MsSignalThreshold = 10, TypicalPeakWidth = 0.2, BeginningPeakWidth = 0.2, EndingPeakWidth = 0.2,
                    MaximumPeakWidth = 1, MassTolerance = 0.02, MaximumRTShift = 0.3, StartRT = 0, EndRT = 6, MassAccuracy = 10
                }
            };
        }

        [Fact]
        public void CreatesTheWorkingFolderAndRemovesItOnDisposeWhenAskedTo()
        {
            string folder = Path.Combine(Path.GetTempPath(), "massspec-" + Guid.NewGuid().ToString("N"));
            // With cleanUpWorkingFolder false, the constructor creates the folder and Dispose
            // leaves it in place. The second access reuses the existing folder and, by default,
            // deletes it on Dispose.
            using (new MassAnalyzerAccess(folder, cleanUpWorkingFolder: false))
            {
                Assert.True(Directory.Exists(folder));
            }
            Assert.True(Directory.Exists(folder));

            using (new MassAnalyzerAccess(folder))
            {
            }
            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void QueriesDetectionDefaultsFromRawFilesOrReportsTheError()
        {
            // The usings dispose access before run, so the working folder goes first and the run's
            // scratch folder then takes anything left.
            using (var run = new SampleRun())
            using (var access = new MassAnalyzerAccess(run.Path2("work")))
            {
                RawFileInfo info = access.QueryFileInfo(new[] { run.Control, run.Sample });
                Assert.Null(info.Error);
                // Noise is estimated from the data, so only a band is checked. EndRT is compared
                // to six decimals.
                Assert.InRange(info.MsNoise, 60, 140);
                Assert.Equal(0.0, info.StartRT);
                Assert.Equal(6.0, info.EndRT, 6);

                // An unreadable file is reported through Error rather than thrown.
                RawFileInfo missing = access.QueryFileInfo(new[] { run.Path2("none.raw") });
                Assert.Equal("Failed to query file", missing.Error);
            }
        }

        [Fact]
        public void DetectsAndLoadsPairedComponentsOfControlAndSample()
        {
            using (var run = new SampleRun())
            using (var access = new MassAnalyzerAccess(run.Path2("work")))
            {
                string results = access.DetectComponents(new[] { run.Control, run.Sample }, Parameters());
                Assert.Equal(Path.Combine(run.Path2("work"), "results.pmf"), results);

                var components = access.LoadResults(results, MassAnalyzerTask.ControlTarget).ToList();
                Assert.Equal(4, components.Count);
                var doubly = components.Single(c => Math.Abs(c.Mz - 600.30) < 0.01);
                Assert.Equal(2, doubly.ChargeState);
                // For charge 2 the neutral mass is (600.30 − 1.00728) × 2 ≈ 1198.585, compared
                // after rounding to two decimals.
                Assert.Equal(1198.5856, doubly.MonoMass, 2);
                Assert.Equal(1.5, doubly.RetentionTime, 3);
                // Found in the sample only: measured in the control, where it has no area.
                var sampleOnly = components.Single(c => Math.Abs(c.Mz - 812.40) < 0.01);
                Assert.Equal(0, sampleOnly.ControlPeakArea);
                Assert.True(sampleOnly.PeakArea > 0);

                // ToList forces enumeration, so the exception surfaces inside the lambda even if
                // LoadResults defers its work. A raw file in place of a result file is rejected by
                // the call itself.
                Assert.Throws<NotSupportedException>(() => access.LoadResults(results, MassAnalyzerTask.AllIons).ToList());
                Assert.Throws<ArgumentException>(() => access.LoadResults(run.Control, MassAnalyzerTask.ControlTarget));
            }
        }

        [Fact]
        public void ReadsChromatogramsAndTheApexSpectrumOfAComponent()
        {
            using (var run = new SampleRun())
            using (var access = new MassAnalyzerAccess(run.Path2("work")))
            {
                string results = access.DetectComponents(new[] { run.Control, run.Sample }, Parameters());
                int id = access.LoadResults(results, MassAnalyzerTask.ControlTarget).Single(c => Math.Abs(c.Mz - 445.12) < 0.01).ComponentIndex;

                MsSignalData tic = access.GetChromatogramForTotalIon(run.Control);
                // One time per scan, and the base peak chromatogram of file index 1 has the same
                // scan count.
                Assert.Equal(61, tic.Times.Length);
                Assert.Equal(61, access.GetBasePeakChromatogram(results, 1).Scans.Length);

                MsSignalData xic = access.GetResultComponentXic(results, 0, run.Control, id, MassAnalyzerTask.ControlTarget);
                // Array.IndexOf returns the first index holding the highest intensity. The time at
                // that index is the apex.
                double apex = xic.Times[Array.IndexOf(xic.Intensities, xic.Intensities.Max())];
                Assert.Equal(2.8, apex, 3);

                MsSpectrumData spectrum = access.GetResultComponentFullSpectrum(results, 0, run.Control, id, MassAnalyzerTask.ControlTarget);
                Assert.True(spectrum.IsCentroid);
                Assert.Equal(445.12, spectrum.BasePeakMass, 2);
                Assert.Equal(30000, spectrum.BasePeakIntensity);
                Assert.Equal(spectrum.Positions.Length, spectrum.Intensities.Length);
            }
        }

        [Fact]
        public void ReusesASavedResultFile()
        {
            using (var run = new SampleRun())
            using (var access = new MassAnalyzerAccess(run.Path2("work")))
            {
                string saved = run.Path2("saved.pmf");
                // The working copy is deleted after saving, so only CreateResultFileFrom can bring
                // results.pmf back. The XIC call below then reads the copy without being given a
                // path.
                File.Copy(access.DetectComponents(new[] { run.Control, run.Sample }, Parameters()), saved);
                File.Delete(Path.Combine(access.WorkingFolder, "results.pmf"));

                access.CreateResultFileFrom(saved);

                string copy = Path.Combine(access.WorkingFolder, "results.pmf");
                Assert.Equal(File.ReadAllText(saved), File.ReadAllText(copy));
                Assert.Equal(4, access.GetResultComponentXics(1, run.Sample, new[] { 0, 1, 2, 3 }, MassAnalyzerTask.ControlTarget).Count());
                // A result file that does not exist is rejected with ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => access.CreateResultFileFrom(run.Path2("none.pmf")));
            }
        }
    }
}
