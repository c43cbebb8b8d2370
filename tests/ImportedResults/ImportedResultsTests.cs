/*
 * Writes results from an import into a data vault created in a temporary folder and reads them
 * back. Vault sets DATA_VAULTS_FOLDER, creates the vault Lab and installs a new ItemCache as the
 * current session. NewSession disposes that cache and installs another, so items read afterwards
 * come from the vault rather than from objects still held in memory. The tests obtain an import
 * interface from an injection or a chromatogram, then add peaks, baselines and calibrations
 * through it. They then call Commit, or Fail, and check what the chromatograms hold.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Brimerel.ImportFramework.BaseImportFramework.Interfaces;
using Brimerel.ImportFramework.ImportedResultsFramework;
using Brimerel.ImportFramework.ResultsObjectModel;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Configuration;
using Mivotor.Torrerix.Data.DataVaultManagementClient;
using Mivotor.Torrerix.RawData;
using Xunit;

namespace ImportedResults.Tests
{
    /// <summary>
    /// A data vault "Lab" of the data-vault service stand-in in a folder of the test, and the item cache of a session.
    /// </summary>
    internal sealed class Vault : IDisposable
    {
        /// <summary>
        /// A new folder for every vault; Dispose deletes it whole.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "ImportedResults.Tests." + Guid.NewGuid().ToString("N"));

        public Vault()
        {
            // DATA_VAULTS_FOLDER and the vault's own folder both lie under m_Folder, so deleting
            // that one folder removes everything this vault created.
            Environment.SetEnvironmentVariable("DATA_VAULTS_FOLDER", Path.Combine(m_Folder, "vaults"));
            new DataVaultManagementClient().CreateStandardDataVault(null, new CreateTorrerix7StandardDataVaultParameters
            {
                DataVaultName = "Lab",
                Settings = new Torrerix7DataVaultSettings(),
                DataVaultFolderPath = Path.Combine(m_Folder, "Lab")
            });
            // Items are reached through ItemCache.Current, so a cache must be current before Root
            // or any GetItem call.
            ItemCache.Current = new ItemCache();
        }

        public IParentItem Root
        {
            // Each call looks the vault up again through whichever cache is current, using the
            // vault name Lab in the URI.
            get { return ItemCache.GetItem<IParentItem>(new Uri("chrom://localhost/Lab")); }
        }

        /// <summary>An injection "Std 1" of a sequence "Run_1201" stored in the vault.</summary>
        public IInjection NewInjection()
        {
            // Both items are created through IItemContainer under the vault root, which is why
            // StoredInjection finds the injection again in a later session.
            var sequence = (IItemContainer)((IItemContainer)Root).CreateItem(ItemTypeId.Sequence, "Run_1201");
            return (IInjection)sequence.CreateItem(ItemTypeId.Injection, "Std 1");
        }

        /// <summary>Ends the session (its item cache) and begins a new one, which reads the items from the vault again.</summary>
        public void NewSession()
        {
            // The old cache is disposed before another becomes current, so the next lookups do not
            // return objects held from the old session.
            ItemCache.Current.Dispose();
            ItemCache.Current = new ItemCache();
        }

        public IInjection StoredInjection()
        {
            // The space in "Std 1" is written as %20, and the path runs vault, sequence,
            // injection.
            return ItemCache.GetItem<IInjection>(new Uri("chrom://localhost/Lab/Run_1201/Std%201"));
        }

        public void Dispose()
        {
            if (ItemCache.Current != null)
            {
                ItemCache.Current.Dispose();
            }
            Environment.SetEnvironmentVariable("DATA_VAULTS_FOLDER", null);
            // Checking first keeps Dispose from throwing when the folder was never created.
            if (Directory.Exists(m_Folder))
            {
                Directory.Delete(m_Folder, true);
            }
        }
    }

    // The imported-results framework (032) writing what an import plug-in read from another data system into the
    // chromatograms of injections of the vault.
    public class ImportedResultsTests
    {
        private static Signal NewSignal(IInjection injection, string channel)
        {
            // Creating the Signal on the injection gives it a chromatogram named after the
            // channel, which the tests later find by that name; the points rise from 1 to 40 at
            // 1.5 minutes and fall back by 3.
            return new Signal(injection, channel, new SignalInfo(channel, new DataAxis("Time", "min", 0, 3), new DataAxis("Absorbance", "mAU", 0, 100)),
                new SignalPoints(new[] { new DataPoint(0, 1), new DataPoint(1.5, 40), new DataPoint(3, 1) }, new Version(7, 3)));
        }

        private static IImportedPeakDescription Peak(IChromatogramImport results, string name, double start = 1)
        {
            // The peak spans from start to start + 1, so 1 to 2 with the default; retention time,
            // area and height are the same for every peak.
            IImportedPeakDescription peak = results.CreatePeakDescription(new DataPoint(start, 2), new DataPoint(start + 1, 3));
            peak.Name = name;
            peak.RetentionTime = 1.5;
            peak.Area = 12.5;
            peak.Height = 40;
            return peak;
        }

        // An injection's import writes the result sets it keeps (not a removed one) into their chromatograms.
        [Fact]
        public void AnInjectionsImportWritesTheResultSetsItKeepsIntoTheirChromatograms()
        {
            using (var vault = new Vault())
            {
                IInjection injection = vault.NewInjection();
                IChromatogram uv = NewSignal(injection, "UV_VIS_1").Chromatogram;
                IChromatogram fluorescence = NewSignal(injection, "Emission_1").Chromatogram;

                InjectionImport import = injection.CreateImportInterface();
                // Each result set is tied to one chromatogram and carries the source type text
                // "Csv 1.0", which is stored with the chromatogram.
                IChromatogramImport uvResults = import.CreateChromatogramResultSet(uv, "Csv 1.0");
                IChromatogramImport fluorescenceResults = import.CreateChromatogramResultSet(fluorescence, "Csv 1.0");
                uvResults.AddPeak(Peak(uvResults, "Caffeine"));
                fluorescenceResults.AddPeak(Peak(fluorescenceResults, "Theobromine"));
                import.RemoveChromatogramResultsSet(fluorescenceResults);
                import.Commit();

                // After the removal and the commit, only the UV set remains, and the fluorescence
                // chromatogram is stored without peaks.
                Assert.Equal(new[] { uvResults.ChromData }, import.Chromatograms);
                // A new session makes the checks below read the vault rather than the objects just
                // committed.
                vault.NewSession();
                IChromatogram[] stored = vault.StoredInjection().Signals.Select(signal => signal.Chromatogram).ToArray();
                Assert.Equal("Caffeine", stored.Single(chromatogram => chromatogram.Name == "UV_VIS_1").Peaks.Single().Name);
                // ImportSourceType is read through the concrete Chromatogram, since the cast is
                // needed to reach it.
                Assert.Equal("Csv 1.0", ((Chromatogram)stored[0]).ImportSourceType);
                Assert.Empty(stored.Single(chromatogram => chromatogram.Name == "Emission_1").Peaks);
            }
        }

        // A plug-in fills a new sequence in memory, writes its results, and the importer stores the sequence.
        [Fact]
        public void PeaksBaselinesAndCalibrationsWrittenIntoANewSequenceComeBackFromTheVault()
        {
            using (var vault = new Vault())
            {
                // The sequence and injection live in memory while the results are written; setting
                // Parent afterwards is what lets the injection be read back from the vault.
                var sequence = new Sequence("Run_1201");
                var injection = new Injection("Std 1");
                sequence.Injections.Add(injection);
                IChromatogramImport results = NewSignal(injection, "UV_VIS_1").Chromatogram.CreateImportInterface("Csv 1.0");
                IImportedPeakDescription peak = Peak(results, "Caffeine");
                peak.Amount = 0.25;
                // An exponential rider baseline from (1.2, 5) to (1.8, 4), inside the peak's 1 to
                // 2 span; the value after each point is read back as its slope, -0.5 at the start.
                peak.RiderBaseline = results.CreateRiderBaseline(RiderBaselineType.Exponential, new DataPoint(1.2, 5), -0.5, new DataPoint(1.8, 4), 0.25);
                IImportedCalibrationResult calibration = results.CreateCalibrationResult();
                calibration.CalibrationType = "Linear";
                calibration.Coefficients.Add(0.1);
                calibration.Coefficients.Add(2.5);
                // AddCalibrationResult returns the reference the peak keeps, and the group
                // Xanthines maps to the same reference, which ties peak, calibration and group
                // together.
                peak.CalibrationReference = results.AddCalibrationResult(calibration);
                results.AddGroup("Xanthines", peak.CalibrationReference);
                results.AddPeak(peak);
                results.AddBaseline(new[] { new DataPoint(0, 1), new DataPoint(1, 1.5), new DataPoint(3, 1) });
                results.Commit();
                // The sequence is given its parent only after Commit, and it comes back from the
                // vault with the injection, signal and results.
                sequence.Parent = vault.Root;

                vault.NewSession();
                ISignal signal = vault.StoredInjection().Signals.Single();
                var chromatogram = (Chromatogram)signal.Chromatogram;
                // ChromatogramImportData reads the imported results back from the stored
                // chromatogram, while chromatogram.Peaks holds the peaks with their area.
                IImportedChromResults stored = new ChromatogramImportData(chromatogram).ChromResults;
                IImportedPeakDescription storedPeak = stored.Peaks.Single();
                Assert.Equal(3, signal.SignalReader.Count);
                // Storing imported results also leaves the sequence set to display them.
                Assert.True(vault.StoredInjection().Sequence.DisplayingImportedResults);
                Assert.Equal(12.5, ((Peak)chromatogram.Peaks.Single()).Area);
                // Start and End keep the X values given to CreatePeakDescription (1.0 and 2.0 for
                // the default start), and Amount keeps 0.25.
                Assert.Equal(new[] { 1.0, 2.0, 0.25 }, new[] { storedPeak.Start.X, storedPeak.End.X, storedPeak.Amount.Value });
                Assert.Equal(RiderBaselineType.Exponential, storedPeak.RiderBaseline.Type);
                Assert.Equal(-0.5, storedPeak.RiderBaseline.StartSlope);
                Assert.Equal(new[] { 0.1, 2.5 }, stored.CalibrationResults[storedPeak.CalibrationReference].Coefficients);
                Assert.Equal(storedPeak.CalibrationReference, stored.Groups["Xanthines"]);
                Assert.Equal(3, stored.Baselines.Single().Count);
            }
        }

        // Names of values for the report language's definitions.
        [Fact]
        public void BuildNameJoinsTheArgumentsBehindTheIdentifier()
        {
            // The name is the identifier, then "||", then the arguments joined by "_"; with no
            // arguments the separator still ends the name.
            Assert.Equal("peak||a_b", Utility.BuildName("peak", "a", "b"));
            Assert.Equal("peak||", Utility.BuildName("peak"));
        }

        [Fact]
        public void ALaterImportRemovesPeaksAndOverlappingBaselinesTheChromatogramHolds()
        {
            using (var vault = new Vault())
            {
                IChromatogram chromatogram = NewSignal(vault.NewInjection(), "UV_VIS_1").Chromatogram;
                IChromatogramImport first = chromatogram.CreateImportInterface("Csv 1.0");
                first.AddPeak(Peak(first, "Caffeine"));
                first.AddPeak(Peak(first, "Theobromine", 2.5));
                // Two baselines are added, from 0.5 to 1.5 and from 2 to 3 minutes.
                first.AddBaseline(new DataPoint(0.5, 1), new DataPoint(1.5, 1));
                first.AddBaseline(new DataPoint(2, 1), new DataPoint(3, 1));
                first.Commit();

                // A second import with another source type works on the same chromatogram.
                IChromatogramImport again = chromatogram.CreateImportInterface("Csv 1.1");
                // The second import starts from the results the chromatogram already holds, so the
                // earlier Caffeine peak can be found by name and removed.
                again.RemovePeak(again.ChromData.ChromResults.Peaks.Single(peak => peak.Name == "Caffeine"));
                // The range 1.4 to 1.6 overlaps only the first baseline (0.5 to 1.5), so only that
                // one goes; the remaining baseline starts at 2.0.
                again.RemoveBaseline(new DataPoint(1.4, 0), new DataPoint(1.6, 0));
                again.Commit();

                Assert.Equal("Theobromine", chromatogram.Peaks.Single().Name);
                Assert.Equal(2.0, new ChromatogramImportData(chromatogram).ChromResults.Baselines.Single()[0].X);
            }
        }

        [Fact]
        public void CommitWritesNothingWhenTheSystemsOwnProcessingIsChosen()
        {
            using (var vault = new Vault())
            {
                var chromatogram = (Chromatogram)NewSignal(vault.NewInjection(), "UV_VIS_1").Chromatogram;
                var results = (ChromatogramImport)chromatogram.CreateImportInterface("Csv 1.0");
                results.AddPeak(Peak(results, "Caffeine"));
                // With the system's own processing chosen, Commit leaves the chromatogram's peaks
                // and ImportedResults empty even though a peak was added.
                results.UseTorrerixProcessing(true);

                results.Commit();

                Assert.Empty(chromatogram.Peaks);
                Assert.Null(chromatogram.Model.ImportedResults);
            }
        }

        [Fact]
        public void AFailedImportMarksThePrimaryResultsInvalidAlsoInALaterSession()
        {
            using (var vault = new Vault())
            {
                IChromatogram chromatogram = NewSignal(vault.NewInjection(), "UV_VIS_1").Chromatogram;

                // Fail takes the exception describing why the import failed, and no Commit
                // follows, yet the invalid mark survives the new session.
                chromatogram.CreateImportInterface("Csv 1.0").Fail(new InvalidDataException("unreadable peak table"));

                vault.NewSession();
                Assert.False(((Chromatogram)vault.StoredInjection().Signals.Single().Chromatogram).Model.PrimaryResultsAreValid);
            }
        }

        [Fact]
        public void AChromatogramOfAnotherKindIsRefused()
        {
            // The transparent proxy implements IChromatogram without being the framework's
            // Chromatogram, and CreateImportInterface rejects it with InvalidCastException.
            var other = (IChromatogram)new InterfaceOnly().GetTransparentProxy();

            Assert.Throws<InvalidCastException>(() => other.CreateImportInterface("Csv 1.0"));
        }

        /// <summary>An object that implements IChromatogram and nothing more (every member answers null).</summary>
        private sealed class InterfaceOnly : RealProxy
        {
            public InterfaceOnly() : base(typeof(IChromatogram)) { }

            /// <summary>
            /// Every call, property reads included, returns null with no out arguments, and the
            /// call context is passed back from the request.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
