using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlgorithmsLayer;
using Xunit;

namespace MassSpec.Tests
{
    /// <summary>Part 011: detection, digestion, sequence databases, deamidation, search results, target lists.</summary>
    public class AlgorithmsLayerTests
    {
        private static string Write(string folder, string name, params string[] lines)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void DetectsComponentsAndIntegratesOneAgain()
        {
            using (var run = new SampleRun())
            using (var detection = new ComponentDetection())
            {
                var parameters = new ComponentDetectionParameters
                {
                    ProcessingType = MassAnalyzerProcessingType.AllIons,
                    CreatePmfFile = true,
                    Folder = run.Folder,
                    ExperimentName = "run",
                    SelectedSamples = new List<SampleInformation> { new SampleInformation { Filename = run.Control } }
                };
                parameters.SelectedPeakDetection.MsNoise = 100;
                parameters.SelectedPeakDetection.MsSignalThreshold = 10;
                parameters.SelectedPeptideIdentification.MassAccuracy = 10;

                detection.DetectComponentsAllFiles(parameters);

                Assert.Equal(Path.Combine(run.Folder, "run.pmf"), parameters.OutputPmfFilename);
                List<Feature> features = detection.LoadResults(MassAnalyzerProcessingType.AllIons).Single().Features;
                Assert.Equal(new[] { 2, 1, 3 }, features.Select(f => f.ChargeState));
                Assert.Equal(InstrumentModel.Orbitrap, detection.GetInstrumentModel(0));

                var item = new ItemIdentifier { FileNumber = 0, SelectedId = 0, SelectedProcessingType = MassAnalyzerProcessingType.AllIons };
                Feature narrowed = detection.IntegratePeak(item, 1.4, 1.6);
                Assert.Equal(1.4, narrowed.StartTime, 6);
                Assert.True(narrowed.PeakArea < features[0].PeakArea);
            }
        }

        [Fact]
        public void DigestsBySitesWithEitherAlgorithm()
        {
            using (var detection = new ComponentDetection())
            {
                var parameters = new DigestParameters
                {
                    Sequence = "MKWVTFISLLFLFSSAYSRGVFRRDTHKSEIAHRFK",
                    CleavageSites = "KR",
                    CleavageNoSites = "P",
                    MissedCleavagesSites = 0,
                    MinimumLength = 4,
                    MinimumMass = 100,
                    MaximumMass = 4000
                };

                var digested = detection.DigestSequences(parameters);
                Assert.Equal(new[] { "WVTFISLLFLFSSAYSR", "GVFR", "DTHK", "SEIAHR" }, digested.Select(p => p.Sequence));
                Assert.Equal(477.26995, digested.Single(p => p.Sequence == "GVFR").Mass, 4);

                parameters.SelectedAlgorithm = DigestAlgorithm.Rule;
                var byRule = detection.DigestSequences(parameters);
                var gvfr = byRule.Single(p => p.Sequence == "GVFR");
                Assert.Equal(20, gvfr.StartPos);
                Assert.Equal(36, gvfr.ProteinLength);
                Assert.Equal(1, gvfr.IsomerCount);
            }
        }

        [Fact]
        public void DigestsSequencesStreamWithoutHeader()
        {
            using (var detection = new ComponentDetection())
            {
                var parameters = new DigestParameters { SequencesStream = "MKWVTFISLLFLFSSAYSR\r\nGVFRRDTHK", CleavageSites = "KR", CleavageNoSites = "P", MissedCleavagesSites = 0, MinimumLength = 4, MaximumMass = 4000 };
                Assert.Equal(new[] { "WVTFISLLFLFSSAYSR", "GVFR", "DTHK" }, detection.DigestSequences(parameters).Select(p => p.Sequence));
            }
        }

        [Fact]
        public void ReadsFastaAndPeffDatabases()
        {
            using (var run = new SampleRun())
            using (var detection = new ComponentDetection())
            {
                Database fasta = detection.ReadFastaDatabase(Write(run.Folder, "db.fasta", "# two proteins", ">P1 first", "MKWV", "TFIS", "", ">P2 second", "GVFR"));
                Assert.Equal(2, fasta.NumberEntries);
                Assert.Equal(new[] { "P1 first", "P2 second" }, fasta.Descriptions);
                Assert.Equal(new[] { "MKWVTFIS", "GVFR" }, fasta.Sequences);

                Database peff = detection.ReadPeffDatabase(Write(run.Folder, "db.peff", "# PEFF",
                    @">sp:P1 \Pname=(Serum albumin) \ModRes=(3,5|MOD:00046|Phosphorylation)", "MKSVSY"));
                Assert.Equal("Serum albumin", peff.Names.Single());
                Assert.Equal(new[] { 3, 5 }, peff.Modifications.Select(m => m.Position));
                Assert.All(peff.Modifications, m => Assert.Equal(79.966331, m.Mass, 6));
            }
        }

        [Fact]
        public void ReadsDeamidationSummaryAndPeptideFiles()
        {
            using (var run = new SampleRun())
            using (var detection = new ComponentDetection())
            {
                string folder = Path.Combine(run.Folder, "deamidation");
                Directory.CreateDirectory(folder);
                Write(folder, "DeamidationSummary.csv", "1,7,LLDLVDGTLR,LLDLVDGTLR,1000,250,20,50,4,0,0");
                Write(folder, "Peptide7.csv", "Peptide Id = (7) LLDLVDGTLR (2+)", "Number of Deamidation=1", "Chi-sq,0.0016",
                    "Time,Original Peptide,Deamidation,Deamidation,Succinimide,Isoaspartylation,x,Chi^2", "13.54,2049,0,26,0,24,257,0.0011");

                DeamidationResults results = detection.ReadDeamidationResults(folder);

                var summary = results.ListDeamidationSummaryData.Single();
                Assert.Equal("LLDLVDGTLR", summary.Sequence);
                Assert.Equal(250, summary.DeamidationArea);
                var peptide = results.ListDeamidationPeptideData.Single();
                Assert.Equal(2, peptide.Charge);
                Assert.Equal(1, peptide.NumberDeamidation);
                Assert.Equal(2049, peptide.ListDeamidationData.Single().Area);
            }
        }

        [Fact]
        public void NumbersPeffEntriesWithoutModificationsToo()
        {
            using (var run = new SampleRun())
            using (var detection = new ComponentDetection())
            {
                Database peff = detection.ReadPeffDatabase(Write(run.Folder, "db.peff", "# PEFF", ">sp:P1 first", "MKWV",
                    @">sp:P2 \Pname=(Serum albumin) \ModRes=(3|MOD:00046|Phosphorylation)", "MKSVSY"));
                Assert.Equal(2, peff.NumberEntries);
                Assert.Equal(2, peff.Modifications.Single().ProteinNumber);
            }
        }

        [Fact]
        public void ReadsOldFormatPeptideFileWithUnits()
        {
            using (var run = new SampleRun())
            using (var detection = new ComponentDetection())
            {
                string folder = Path.Combine(run.Folder, "deamidation");
                Directory.CreateDirectory(folder);
                Write(folder, "Peptide7.csv", "Peptide Id = (7) LLDLVDGTLR (2+)", "Peak Width (abundance=0),0.0256 min.", "Peak Tailing,0.0030 min.",
                    "Mass Shift,0.0025 Da.", "MS Peak Width,0.0030 Da.", "Time,Original Peptide,Deamidation,Deamidation,Succinimide,Isoaspartylation,x,y,Chi^2",
                    "13.54,2049,0,26,0,24,257,54,0.001194453");

                var peptide = detection.ReadDeamidationResults(folder).ListDeamidationPeptideData.Single();
                Assert.Equal(0.0256, peptide.PeakWidth);
                Assert.Equal(0.0030, peptide.PeakTailing);
                Assert.Equal(0.0025, peptide.MassShift);
                Assert.Equal(2049, peptide.ListDeamidationData.Single().Area);
            }
        }

        [Fact]
        public void ReadsCometIdentificationsAboveTheThreshold()
        {
            using (var run = new SampleRun())
            {
                string fasta = Write(run.Folder, "proteins.fasta", ">sp|P1|PROT1 first", "MKPEPTIDER");
                string header = "NativeSpectrumId\tcalc_neutral_mass\te-value\tplain_peptide\tmodifications\tprev_aa\tnext_aa\tprotein\tprotein_count";
                var comet = new SearchEngineResults
                {
                    Filename = Write(run.Folder, "comet.txt", "CometVersion 2024.01\tsearch\t2024\t" + fasta, header,
                        "12\t799.35996\t0.0001\tPEPTIDE\t-\tK\tR\tsp|P1|PROT1\t1",
                        "13\t801.2\t0.5\tPEPTIDF\t-\tK\tR\tsp|P1|PROT1\t1")
                };
                Assert.True(comet.ReadCometResults(10, 0.01));
                Assert.Equal(fasta, comet.Fastasname);
                var hit = comet.ListIdentifications.Single();
                Assert.Equal(12, hit.IdNumber);
                Assert.Equal(11, hit.ProteinNumber);

                // A version line without the FASTA field is read without one.
                comet.Filename = Write(run.Folder, "comet2.txt", "CometVersion 2024.01", header, "12\t799.35996\t0.0001\tPEPTIDE\t-\tK\tR\tsp|P1|PROT1\t1");
                Assert.True(comet.ReadCometResults(0, 0.01));
                Assert.Equal("", comet.Fastasname);
            }
        }

        [Fact]
        public void LabelsCometHitsOfProteinsWhoseNamesStartAlike()
        {
            using (var run = new SampleRun())
            {
                string fasta = Write(run.Folder, "proteins.fasta", ">P1 first", "MKPEPTIDER", ">P12 second", "MKLLDLVDGTLRS");
                string header = "NativeSpectrumId\tcalc_neutral_mass\te-value\tplain_peptide\tmodifications\tprev_aa\tnext_aa\tprotein\tprotein_count";
                var comet = new SearchEngineResults
                {
                    Filename = Write(run.Folder, "comet.txt", "CometVersion 2024.01\tsearch\t2024\t" + fasta, header,
                        "12\t799.35996\t0.0001\tPEPTIDE\t-\tK\tR\tP1\t1",
                        "13\t1085.6\t0.0001\tLLDLVDGTLR\t-\tK\tS\tP12\t1")
                };
                Assert.True(comet.ReadCometResults(0, 0.01));
                Assert.Equal(new[] { "1:P3-E9", "2:L3-R12" }, comet.ListIdentifications.OrderBy(hit => hit.IdNumber).Select(hit => hit.PeptideId.Split(' ')[0]));
            }
        }

        [Fact]
        public void RaisesIsotopeMassByModificationAtNegativeCharge()
        {
            using (var export = new PinPointExport())
                Assert.Equal(521.0052825, export.CalculateIsotopeMass(500.0, 42.010565, -2, 0), 6);
        }

        [Fact]
        public void ExportsTargetsWithIsotopeMassesOfParsedPeptides()
        {
            using (var export = new PinPointExport())
            {
                export.NumberOfIsotopes(2);
                var feature = new Feature { TopPeptideId = "K.PEPTMIDE.R", ChargeState = 2, MonoMass = 946.3953, Modification = "M5+Oxidation" };
                Assert.True(export.ParsePeptide(feature, new List<string>(), 12.5));

                string[] pinPoint = export.ExportPeptidesPinPointFormat().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal("PEPTM[Hydroxylation]IDE,2,12.500,0", pinPoint.Single());

                string[] rows = export.ExportPeptidesChromeleonFormat().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(3, rows.Length);
                // [M+2H]2+ of PEPTMIDE (C39H62N8O16S, 930.4004); this export leaves the modification out.
                string[] first = rows[1].Split(',');
                Assert.Equal(466.2075, double.Parse(first[0], System.Globalization.CultureInfo.InvariantCulture), 3);
                Assert.Equal("C39H63N8O16S", first[10]);
            }
        }
    }
}
