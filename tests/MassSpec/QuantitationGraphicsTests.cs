/*
 * Feeds the chromatogram, spectrum and calibration-curve plot controls with data built in memory,
 * then checks what they produce. The checks cover detected peaks, heading lines, peak label lines
 * and baseline markers, and label text taken from centroid data. InkedPixels confirms that
 * something was drawn. MemoryRawData serves synthetic scans through IRawData, each carrying a
 * two-point profile built by Readings. Gauss shapes the chromatographic peaks. SpectrumScan
 * supplies one centroided scan, used both by the spectrum plots and by the label builder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BrimerelFisher.CommonCore.Data;
using BrimerelFisher.CommonCore.Data.Business;
using BrimerelFisher.CommonCore.Data.Interfaces;
using BrimerelFisher.CommonCore.MassSpecPlot;
using BrimerelFisher.CommonCore.PeakDetect;
using BrimerelFisher.CommonCore.QuantitationGraphics;
using Xunit;

namespace MassSpec.Tests
{
    /// <summary>Part 101: chromatogram, spectrum and calibration plots and their peak labels.</summary>
    public class QuantitationGraphicsTests
    {
        /// <summary>Scans held in memory, as a caller of the plots hands them in.</summary>
        private sealed class MemoryRawData : IRawData
        {
            /// <summary>
            /// Scan number n is stored at index n − 1.
            /// </summary>
            private readonly List<Scan> _scans = new List<Scan>();

            /// <summary>
            /// Scan i + 1 is taken at time i × 0.05, so 200 scans span 0 to 9.95. Each scan has a
            /// constant 50 at mass 300 and intensityAt(time) at mass 500, so a mass range around
            /// 500 traces the given function.
            /// </summary>
            public MemoryRawData(string fileName, int count, Func<double, double> intensityAt)
            {
                FileName = fileName;
                for (int i = 0; i < count; i++)
                {
                    double time = i * 0.05;
                    double intensity = intensityAt(time);
                    _scans.Add(new Scan
                    {
                        ScanType = "FTMS + p ESI Full ms",
                        ScanStatistics = new ScanStatistics { ScanNumber = i + 1, StartTime = time },
                        SegmentedScan = Readings(new[] { 300.0, 500.0 }, new[] { 50.0, intensity }, 200, 800)
                    });
                }
            }

            public string FileName { get; private set; }

            public int FirstSpectrum
            {
                // Scan numbers start at 1, which is why the getters below subtract one.
                get { return 1; }
            }

            public int LastSpectrum
            {
                get { return _scans.Count; }
            }

            public ScanStatistics GetScanStatsForScanNumber(int scanNumber)
            {
                // A scan number outside 1 to Count makes the list indexer throw.
                return _scans[scanNumber - 1].ScanStatistics;
            }

            public SegmentedScan GetSegmentedScanFromScanNumber(int scanNumber)
            {
                return _scans[scanNumber - 1].SegmentedScan;
            }

            public string GetFilterForScanNumber(int scanNumber)
            {
                return _scans[scanNumber - 1].ScanType;
            }
        }

        /// <summary>
        /// Builds one segment holding every point: SegmentSizes has the single entry
        /// positions.Length and Ranges the single scan range. Flags holds one default value per
        /// point.
        /// </summary>
        private static SegmentedScan Readings(double[] positions, double[] intensities, double low, double high)
        {
            return new SegmentedScan
            {
                Positions = positions,
                Intensities = intensities,
                Flags = new PeakOptions[positions.Length],
                SegmentSizes = new[] { positions.Length },
                Ranges = new[] { new Range(low, high) }
            };
        }

        /// <summary>
        /// The denominator 0.08 equals 2σ² with σ = 0.2. At 0.2 from the apex the value is height ×
        /// e^−0.5 ≈ 0.61 height, and at 0.4 it is ≈ 0.14 height.
        /// </summary>
        private static double Gauss(double time, double apex, double height)
        {
            return height * Math.Exp(-Math.Pow(time - apex, 2) / 0.08);
        }

        /// <summary>
        /// The centroid at 450.10 is singly charged. The centroids at 500.25, 500.75 and 501.25 are
        /// 0.5 apart with charge 2, and 500.25 is the base peak. The last centroid has resolution
        /// 0, and only 500.25 carries the Saturated and Merged flags.
        /// </summary>
        private static Scan SpectrumScan()
        {
            var masses = new[] { 450.10, 500.25, 500.75, 501.25 };
            var intensities = new[] { 800.0, 5000.0, 2600.0, 700.0 };
            return new Scan
            {
                ScanType = "FTMS + p ESI Full ms",
                ScanStatistics = new ScanStatistics { ScanNumber = 7, StartTime = 1.5, LowMass = 400, HighMass = 600, BasePeakMass = 500.25, BasePeakIntensity = 5000 },
                SegmentedScan = Readings(masses, intensities, 400, 600),
                CentroidScan = new CentroidStream
                {
                    Masses = masses,
                    Intensities = intensities,
                    Resolutions = new[] { 60000.0, 60000.0, 60000.0, 0.0 },
                    Baselines = new[] { 10.0, 10.0, 10.0, 10.0 },
                    Noises = new[] { 20.0, 20.0, 20.0, 20.0 },
                    Charges = new[] { 1.0, 2.0, 2.0, 2.0 },
                    Flags = new[] { PeakOptions.None, PeakOptions.Saturated | PeakOptions.Merged, PeakOptions.None, PeakOptions.None }
                }
            };
        }

        /// <summary>
        /// Renders the control into a bitmap and samples every second pixel in each direction,
        /// about a quarter of them. Any pixel darker than 0.9 brightness counts as ink.
        /// </summary>
        private static int InkedPixels(System.Windows.Forms.Control control)
        {
            using (var bitmap = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
                int inked = 0;
                for (int x = 0; x < bitmap.Width; x += 2)
                {
                    for (int y = 0; y < bitmap.Height; y += 2)
                    {
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.9f)
                        {
                            inked++;
                        }
                    }
                }
                return inked;
            }
        }

        [Fact]
        public void PlotsTheChromatogramOfARawFileWithItsDetectedPeaks()
        {
            // The baseline is 100, with peaks at 4 (height 5000) and 6.5 (height 2500). The
            // 499.5–500.5 range picks only the mass-500 point of each scan.
            var raw = new MemoryRawData("/data/run1.raw", 200, t => 100 + Gauss(t, 4, 5000) + Gauss(t, 6.5, 2500));
            var settings = new PeakChromatogramSettings { Trace = TraceType.MassRange, MassRange = new Range(499.5, 500.5), Filter = "Full ms" };
            using (var control = new ComponentChromatogramControl { Width = 800, Height = 400 })
            {
                ItemCollection<Peak> peaks = control.CreateChromatogramFromFile(raw, 0, 10, settings, "Component A", new Integrator(), null);

                // Both apexes fall exactly on scan times (80 × 0.05 and 130 × 0.05), so rounding
                // to two decimals gives 4.0 and 6.5.
                Assert.Equal(new[] { 4.0, 6.5 }, peaks.Select(p => Math.Round(p.Apex.RetentionTime, 2)));
                Assert.Equal(2, control.Peaks.Count);
                string[] heading = control.GetHeading(HeadingManager.HeaderPosition.Left).Create();
                // The file name appears without folder or extension. The scale comes from the
                // tallest point, baseline 100 plus apex 5000, which is 5.10E3.
                Assert.Equal(new[] { "run1 Component A Normalized to 5.10E3", "Filter Full ms" }, heading);
                Assert.True(InkedPixels(control) > 1000);
            }
        }

        [Fact]
        public void LabelsChromatogramPeaksAndMarksTheirBaselines()
        {
            var times = Enumerable.Range(0, 200).Select(i => i * 0.05).ToArray();
            // Scan numbers run 1 to 200, so the apex at time 4.00 (index 80) is scan 81.
            var signal = new Signal(times, times.Select(t => 100 + Gauss(t, 4, 5000)).ToArray(), Enumerable.Range(1, 200).ToArray());
            var peaks = new Integrator().DetectPeaks(signal);
            peaks[0].LeftEdge = EdgeType.Manual;
            using (var control = new ComponentChromatogramControl { Width = 800, Height = 400 })
            {
                control.Labeller.LabelScanNumber = true;
                control.Labeller.LabelSignalToNoise = true;
                // Precision 1 formats the height as 5000.0. The height is measured above the
                // baseline of 100.
                control.Labeller.Precision = 1;

                control.CreateChromatogramFromSignalAndPeaks(signal, new DoubleRange(0, 10), peaks, "/data/run1.raw", "A", "Full ms");

                string[] label = control.Chromatogram.Annotations.Single().Labels.Single().LineList;
                Assert.Equal(5, label.Length);
                Assert.Equal("RT:4.00", label[0]);
                Assert.Equal("Scan: 81", label[1]);
                // The Gaussian's area above the baseline is 5000 × √(0.08π) ≈ 2506.6, hence a
                // prefix check rather than an exact value.
                Assert.StartsWith("Peak Area: 250", label[2]);
                Assert.Equal("Peak Height: 5000.0", label[3]);
                // The pattern accepts either a numeric ratio followed by the RMS marker or the
                // capped text > 99999.
                Assert.Matches(@"^(S/N: [0-9.]+<RMS Noise:>|> 99999)$", label[4]);
                GraphicMarker baseline = control.Chromatogram.Markers.Single(m => m.GroupName == "BaselineMarker");
                // The baseline marker starts at the retention time of the peak's left boundary.
                Assert.Equal(peaks[0].Left.RetentionTime, baseline.StartPosition);
            }
        }

        [Fact]
        public void FlagsTheRmsSignalToNoiseLineOnlyForPeaksWithRmsNoise()
        {
            var times = Enumerable.Range(0, 200).Select(i => i * 0.05).ToArray();
            // Without scan numbers, the labels carry no scan line. Both peaks get a normal noise
            // result, but only the first uses RMS noise.
            var signal = new Signal(times, times.Select(t => 100 + Gauss(t, 4, 5000) + Gauss(t, 6.5, 2500)).ToArray(), null);
            var peaks = new Integrator().DetectPeaks(signal);
            peaks[0].NoiseResult = NoiseClassification.Normal;
            peaks[0].RmsNoise = true;
            peaks[1].NoiseResult = NoiseClassification.Normal;
            peaks[1].RmsNoise = false;
            using (var control = new ComponentChromatogramControl { Width = 800, Height = 400 })
            {
                control.Labeller.LabelSignalToNoise = true;
                control.CreateChromatogramFromSignalAndPeaks(signal, new DoubleRange(0, 10), peaks, "/data/run1.raw", "A", "Full ms");

                var labels = control.Chromatogram.Annotations.Single().Labels;
                // Formula has one flag per label line. Only the signal-to-noise line of the RMS
                // peak is flagged.
                Assert.Equal(new[] { false, false, false, true }, labels[0].Formula);
                Assert.Equal(new[] { false, false, false, false }, labels[1].Formula);
            }
        }

        [Fact]
        public void MarksPeakBaselinesWithoutAnAnnotationForLabels()
        {
            var times = Enumerable.Range(0, 200).Select(i => i * 0.05).ToArray();
            var signal = new Signal(times, times.Select(t => 100 + Gauss(t, 4, 5000)).ToArray(), null);
            var peaks = new Integrator().DetectPeaks(signal);
            using (var control = new ComponentChromatogramControl { Width = 800, Height = 400 })
            {
                // With null in place of the annotation, the peaks still get a baseline marker but
                // no annotation is added.
                control.Labeller.SetPeakLabelsAndMarkers(control, null, 0, peaks);

                Assert.Empty(control.Chromatogram.Annotations);
                Assert.Single(control.Chromatogram.Markers, m => m.GroupName == "BaselineMarker");
            }
        }

        [Fact]
        public void PlotsACentroidSpectrumWithItsHeading()
        {
            using (var control = new ComponentSpectrumControl { Width = 800, Height = 400 })
            {
                control.CreatePlot(SpectrumScan(), "/data/run1.raw", true);

                string[] heading = control.GetHeading(HeadingManager.HeaderPosition.Above).Create();
                // The heading shows scan 7 at retention time 1.50, scaled to the base peak
                // intensity 5000.
                Assert.Equal(new[] { "run1 # 7 Retention Time 1.50 Normalized to 5.00E3", "Filter FTMS + p ESI Full ms" }, heading);
                Assert.True(control.Spectrum.Traces.Single().Sticks);
                // The trace is drawn as sticks with one point per centroid.
                Assert.Equal(4, control.Spectrum.Traces.Single().Points.Length);
                Assert.True(InkedPixels(control) > 200);
            }
        }

        [Fact]
        public void LabelsEveryTraceOfAnOverlayPlot()
        {
            using (var control = new ComponentSpectrumControl { Width = 800, Height = 400 })
            {
                // Two scans with two names are overlaid. Each trace index gets its own custom
                // labels.
                control.CreatePlots(new[] { SpectrumScan(), SpectrumScan() }, new[] { "A", "B" });

                Assert.True(control.Spectrum.PeakLabelBuilder.HasCustomLabels(0));
                Assert.True(control.Spectrum.PeakLabelBuilder.HasCustomLabels(1));
            }
        }

        [Fact]
        public void WritesTheSpectrumLabelsChosenInItsSettings()
        {
            var builder = new SpectrumPeakLabelBuilder();
            builder.LabelSettings.LabelMass = true;
            builder.LabelSettings.LabelResolution = true;
            builder.LabelSettings.LabelWidth = true;
            builder.LabelSettings.LabelCharge = true;
            builder.LabelSettings.SpecLabelFlags = true;
            // Label data for trace 0 comes from the centroid stream of SpectrumScan.
            builder.SetLabelData(0, SpectrumScan().CentroidScan);

            var labels = builder.AddCustomLabels(0, 500.25, false).Select(l => l.Text);
            // The width is mass divided by resolution: 500.25 / 60000 ≈ 0.0083375, which prints as
            // 8.34 mmu. The flag line abbreviates Saturated and Merged.
            Assert.Equal(new[] { "500.25", "R=60000", "W=8.34 mmu", "z=2", "S M" }, labels);
            // No width for a peak without resolution; nothing for a mass that is not a centroid.
            Assert.DoesNotContain(builder.AddCustomLabels(0, 501.25, false), l => l.Text.StartsWith("W="));
            // A mass that matches no centroid yields no labels at all.
            Assert.Empty(builder.AddCustomLabels(0, 500.0, false));
            Assert.Equal(new Size(18, 7), builder.GetLabelSizeInChars(new Size(10, 2)));
        }

        [Fact]
        public void PlotsACalibrationCurveWithEquationWeightingAndRsd()
        {
            // The equation y = 2x + 1 fits the included points exactly: 3 at 1 and 5 at 2. The
            // excluded point would be 9 at 4 but is 9.2.
            var low = new CalibrationCurvePoint { Amount = 1, Response = 3, Key = "S1" };
            var mid = new CalibrationCurvePoint { Amount = 2, Response = 5, Key = "S2" };
            var high = new CalibrationCurvePoint { Amount = 4, Response = 9.2, Key = "S3" };
            var data = new CalibrationCurveData
            {
                Points = new List<CalibrationCurvePoint> { low, mid, high },
                Included = new List<CalibrationCurvePoint> { low, mid },
                Excluded = new List<CalibrationCurvePoint> { high },
                Equation = "y = 2x + 1",
                RSquared = 0.998765
            };
            using (var control = new ComponentCalibrationCurveControl { Width = 600, Height = 400 })
            {
                control.CreateCalibrationCurve(data, "ng/mL", "Caffeine", RegressionMethod.Unforced, Weighting.OneOverX, true, false, 3.456);

                string[] heading = control.GetHeading(HeadingManager.HeaderPosition.Corner).Create();
                // R² 0.998765 is shown to four decimals as 0.9988. RSD 3.456 is shown to one
                // decimal as 3.5, and OneOverX prints as 1/X.
                Assert.Equal(new[] { "Caffeine", "y = 2x + 1, R<sup>2</sup> = 0.9988, Weighting: 1/X", "RSD: 3.5" }, heading);
                Assert.Equal("Peak Area", control.CalibrationCurve.YAxisTitle);
                // The unit passed in is added to the amount axis title in brackets.
                Assert.Equal("Amount [ng/mL]", control.CalibrationCurve.XAxisTitle);
                Assert.True(InkedPixels(control) > 200);
            }
        }
    }
}
