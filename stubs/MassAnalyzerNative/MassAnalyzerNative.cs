// Stand-in for the native entry points of part 011's engine (MassAnalyzerNative and NativeMethods,
// the C++ functions on a CMassAnalyzerDoc). A document is a block of unmanaged memory, as in
// the original; it holds the handle of an Engine (Engine.cs) that does the work.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace AlgorithmsLayer
{
    /// <summary>The native document: only the handle of its engine state.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CMassAnalyzerDoc
    {
        public int Handle;
    }

    public static unsafe class MassAnalyzerNative
    {
        private static readonly Dictionary<int, Engine> Engines = new Dictionary<int, Engine>();
        private static int _nextHandle;

        internal static Engine EngineOf(CMassAnalyzerDoc* document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            lock (Engines)
            {
                Engine engine;
                if (!Engines.TryGetValue(document->Handle, out engine))
                {
                    throw new ObjectDisposedException("CMassAnalyzerDoc");
                }
                return engine;
            }
        }

        // ---- life time ----

        public static void* Allocate(uint size)
        {
            return (void*)Marshal.AllocHGlobal((int)Math.Max(size, (uint)sizeof(CMassAnalyzerDoc)));
        }

        public static CMassAnalyzerDoc* Construct(CMassAnalyzerDoc* memory)
        {
            int handle = Interlocked.Increment(ref _nextHandle);
            lock (Engines)
            {
                Engines[handle] = new Engine();
            }
            memory->Handle = handle;
            return memory;
        }

        /// <summary>Destroys the document's engine (if constructed) and frees its memory.</summary>
        public static void Delete(CMassAnalyzerDoc* document)
        {
            if (document == null)
            {
                return;
            }
            lock (Engines)
            {
                Engines.Remove(document->Handle);
            }
            Marshal.FreeHGlobal((IntPtr)document);
        }

        // ---- settings and status ----

        public static void UseMultiThreading(CMassAnalyzerDoc* document, bool use)
        {
            EngineOf(document).MultiThreading = use;
        }

        public static void SetLogFilename(CMassAnalyzerDoc* document, string filename)
        {
            EngineOf(document).LogFile = filename;
        }

        public static uint MessageID(CMassAnalyzerDoc* document)
        {
            return EngineOf(document).MessageCount;
        }

        public static void StopExecution(CMassAnalyzerDoc* document)
        {
            EngineOf(document).StopRequested = true;
        }

        public static void SetParametersForSampleType(CMassAnalyzerDoc* document, int sampleType)
        {
            EngineOf(document).SampleType = sampleType;
        }

        public static void ReleaseMSFileMemory(CMassAnalyzerDoc* document)
        {
            EngineOf(document).ReleaseFiles();
        }

        public static void ResetMassAnalyzerDocument(CMassAnalyzerDoc* document)
        {
            EngineOf(document).Reset();
        }

        /// <summary>0 (LTQIonTrap) or 1 (Orbitrap), from the "instrument" line of a result set's raw file.</summary>
        public static int GetInstrumentModel(CMassAnalyzerDoc* document, int fileNumber)
        {
            Engine engine = EngineOf(document);
            return engine.FileFor(null, fileNumber).Instrument == "Orbitrap" ? 1 : 0;
        }

        // ---- raw files and detection ----

        public static NativeFileValues QueryFileValues(CMassAnalyzerDoc* document, string[] files)
        {
            return EngineOf(document).QueryFileValues(files);
        }

        /// <summary>Detects components in the files; processing is ControlTarget, TargetAccurate or AllIons.</summary>
        public static void DetectComponents(CMassAnalyzerDoc* document, string[] files, string processing, NativeDetectionSettings settings)
        {
            EngineOf(document).Detect(files, processing, settings);
        }

        public static void SaveResultsFile(CMassAnalyzerDoc* document, string filename)
        {
            EngineOf(document).SaveResults(filename);
        }

        public static void OpenResultsFile(CMassAnalyzerDoc* document, string filename)
        {
            EngineOf(document).OpenResults(filename);
        }

        public static string ProcessingType(CMassAnalyzerDoc* document)
        {
            return EngineOf(document).ProcessingType;
        }

        public static string[] ResultFiles(CMassAnalyzerDoc* document)
        {
            return EngineOf(document).ResultFiles.ToArray();
        }

        public static NativeFeature[] GetFeatures(CMassAnalyzerDoc* document, int fileNumber)
        {
            Engine engine = EngineOf(document);
            return fileNumber >= 0 && fileNumber < engine.Results.Count ? engine.Results[fileNumber].Select(f => f.Copy()).ToArray() : new NativeFeature[0];
        }

        /// <summary>Integrates a component again between two times and stores the new values.</summary>
        public static void IntegratePeak(CMassAnalyzerDoc* document, int fileNumber, int id, short processingType, double startTime, double endTime)
        {
            Engine engine = EngineOf(document);
            NativeFeature feature = engine.FeatureFor(fileNumber, id);
            var chromatogram = Engine.MassChromatogram(engine.FileFor(null, fileNumber), feature.Mz, engine.Settings.MassAccuracy, startTime, endTime);
            Engine.Integrate(feature, chromatogram, startTime, endTime);
        }

        /// <summary>
        /// The monoisotopic mass of a component from the intensity-weighted m/z of its
        /// monoisotopic peak over the scans of its peak.
        /// </summary>
        public static float RecalibrateMonoisotopicMass(CMassAnalyzerDoc* document, int fileNumber, short processingType, int id)
        {
            Engine engine = EngineOf(document);
            NativeFeature feature = engine.FeatureFor(fileNumber, id);
            double tolerance = feature.Mz * System.Math.Max(engine.Settings.MassAccuracy, 1) * 1e-6;
            double sum = 0, weighted = 0;
            foreach (var scan in engine.FileFor(null, fileNumber).MsScans.Where(s => s.Time >= feature.StartTime && s.Time <= feature.EndTime))
            {
                for (int i = 0; i < scan.Masses.Length; i++)
                {
                    if (System.Math.Abs(scan.Masses[i] - feature.Mz) <= tolerance)
                    {
                        sum += scan.Intensities[i];
                        weighted += scan.Masses[i] * scan.Intensities[i];
                    }
                }
            }
            if (sum > 0)
            {
                feature.Mz = weighted / sum;
                feature.MonoMass = (feature.Mz - Engine.Proton) * feature.Charge;
            }
            return (float)feature.MonoMass;
        }

        /// <summary>The median signal-to-noise ratio (height over noise) of the current components.</summary>
        public static int CalculateSignalToNoise(CMassAnalyzerDoc* document)
        {
            var ratios = EngineOf(document).Results.SelectMany(r => r).Where(f => f.Noise > 0).Select(f => f.Height / f.Noise).OrderBy(r => r).ToList();
            return ratios.Count == 0 ? 0 : (int)ratios[ratios.Count / 2];
        }

        /// <summary>True when an MS/MS scan lies within the component's peak, so its fragments can be read.</summary>
        public static bool CanDenovoSequencingBeDone(CMassAnalyzerDoc* document, int fileNumber, int id, short processingType)
        {
            Engine engine = EngineOf(document);
            NativeFeature feature = engine.FeatureFor(fileNumber, id);
            return engine.FileFor(null, fileNumber).Scans.Any(s => s.IsMsMs && s.Time >= feature.StartTime && s.Time <= feature.EndTime);
        }

        /// <summary>The stand-in keeps no peptide identifications, so these three find nothing to change.</summary>
        public static void RemoveExternalPeptideIdentifications(CMassAnalyzerDoc* document, int type)
        {
            EngineOf(document).Log("No external peptide identifications to remove");
        }

        public static void UpdateFragmentCoverageScores(CMassAnalyzerDoc* document, int type)
        {
            EngineOf(document).Log("No peptide identifications to score");
        }

        public static void ValidatePeptideIds(CMassAnalyzerDoc* document, int type, int fileNumber)
        {
            EngineOf(document).Log("No peptide identifications to validate");
        }

        // ---- chromatograms and spectra ----

        /// <summary>
        /// A chromatogram of the named raw file (or of result set fileNumber when rawFile is
        /// empty): chromatogramType 0 total ion, 1 base peak, 2 the mass chromatogram of component
        /// id of that result set.
        /// </summary>
        public static NativeChromatogram GetChromatogram(CMassAnalyzerDoc* document, string rawFile, int fileNumber, int chromatogramType, int id)
        {
            Engine engine = EngineOf(document);
            ScanFile file = engine.FileFor(rawFile, fileNumber);
            switch (chromatogramType)
            {
                case 0:
                    return Engine.TraceOf(file, s => s.Tic, 0, 0);
                case 1:
                    return Engine.TraceOf(file, s => s.BasePeakIndex < 0 ? 0 : s.Intensities[s.BasePeakIndex], 0, 0);
                default:
                    NativeFeature feature = engine.FeatureFor(fileNumber, id);
                    return Engine.MassChromatogram(file, feature.Mz, engine.Settings.MassAccuracy, 0, 0);
            }
        }

        /// <summary>The mass chromatogram of any m/z in result set fileNumber between two times.</summary>
        public static NativeChromatogram GetMassChromatogram(CMassAnalyzerDoc* document, int fileNumber, double mz, double startTime, double endTime)
        {
            Engine engine = EngineOf(document);
            return Engine.MassChromatogram(engine.FileFor(null, fileNumber), mz, engine.Settings.MassAccuracy, startTime, endTime);
        }

        /// <summary>The apex scan of component id of result set fileNumber, read from rawFile when given.</summary>
        public static NativeSpectrum GetApexSpectrum(CMassAnalyzerDoc* document, string rawFile, int fileNumber, int id)
        {
            Engine engine = EngineOf(document);
            NativeFeature feature = engine.FeatureFor(fileNumber, id);
            return Engine.SpectrumOf(engine.FileFor(rawFile, fileNumber), feature.ApexScan, feature.Noise);
        }
    }

    /// <summary>The same native document functions under the names the property classes use.</summary>
    public static unsafe class NativeMethods
    {
        public static CMassAnalyzerDoc* OperatorNew(uint size)
        {
            return (CMassAnalyzerDoc*)MassAnalyzerNative.Allocate(size);
        }

        public static CMassAnalyzerDoc* ConstructMassAnalyzerDoc(CMassAnalyzerDoc* memory)
        {
            return MassAnalyzerNative.Construct(memory);
        }

        public static void DeleteMassAnalyzerDoc(CMassAnalyzerDoc* document)
        {
            MassAnalyzerNative.Delete(document);
        }

        public static uint GetMessageID(CMassAnalyzerDoc* document)
        {
            return MassAnalyzerNative.MessageID(document);
        }

        public static void StopExecution(CMassAnalyzerDoc* document)
        {
            MassAnalyzerNative.StopExecution(document);
        }
    }
}
