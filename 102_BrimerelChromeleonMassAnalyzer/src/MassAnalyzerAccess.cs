using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AlgorithmsLayer;
using Brimerel.Chromeleon.MassAnalyzerData;
using BrimerelFisher.CommonCore.Data.Business;

namespace Brimerel.Chromeleon.MassAnalyzer
{
    /// <summary>
    /// Class to provide an interface to access MassAnalyzer algorithm functionalities.
    /// This is implemented so that it can be easily replaced with an alternative C++ implementation if the ionization efficiency algorithms are pulled that way.
    /// </summary>
    public class MassAnalyzerAccess : IDisposable
    {
        /// <summary>
        /// The result file name is shared by the default ResultFilePath, by CreateParameters and by
        /// CreateResultFileFrom.
        /// </summary>
        public static readonly string BpfResultFileName = "results.pmf";
        public static readonly string BpfErrorFileName = "errors.txt";
        public static readonly string BpfParamsFileName = "params.txt";

        private string m_ResultFilePath;
        private bool m_CleanUpWorkingFolder;
        private readonly object m_LockObject = new object();
        private readonly ComponentDetection m_ComponentDetection = new ComponentDetection();

        /// <summary> Constructor for the MassAnalyzerAccess class. </summary>
        /// <param name="workingFolder"> working folder path. </param>
        /// <param name="cleanUpWorkingFolder"> true to clean up the working folder on disposition. </param>
        public MassAnalyzerAccess(string workingFolder, bool cleanUpWorkingFolder = true)
        {
            // The folder is created if missing and receives the algorithm log. A blank path throws
            // before any field is set.
            ConfigureWorkingFolder(workingFolder);
            m_CleanUpWorkingFolder = cleanUpWorkingFolder;
        }

        /// <summary> The working folder.</summary>
        public string WorkingFolder { get; private set; }

        /// <summary> Full path of the result file. </summary>
        private string ResultFilePath
        {
            // When no path has been set, this falls back to results.pmf in the working folder, the
            // same path CreateParameters hands to detection as PmfFile.
            get
            {
                if (string.IsNullOrWhiteSpace(m_ResultFilePath))
                {
                    m_ResultFilePath = Path.Combine(WorkingFolder, BpfResultFileName);
                }

                return m_ResultFilePath;
            }
            set
            {
                m_ResultFilePath = value;
            }
        }

        /// <summary> Query the detection parameters from the specific raw files. </summary>
        /// <param name="rawFiles">                      List of raw files. </param>
        /// <returns> A RawFileInfo. </returns>
        public RawFileInfo QueryFileInfo(IEnumerable<string> rawFiles)
        {
            var rawFileInfo = new RawFileInfo();

            FileInformation fileInformation = new FileInformation
            {
                ProcessFiltersSeparately = false,
                UseOldPeakWidthMethod = false, // This should be always false from Chromeleon.
                SampleType = MassAnalyzerSampleType.MultiSampleType,
                Files = new List<string>()
            };

            // Every given raw file is queried together as one multi-sample set.
            fileInformation.Files.AddRange(rawFiles);

            // Do not use data in RawFileInfoStatisticsData in QueryFileInfo,
            // UpdateRawFileInfoStatisticsData will be called by algorithm layer in later detection.
            m_ComponentDetection.QueryFileValues(fileInformation);

            // When the files could not be initialized, only Error is set and every numeric value
            // keeps its default.
            if (fileInformation.RawFileInitialized)
            {
                rawFileInfo.MsNoise = fileInformation.MsNoise;
                rawFileInfo.MsSignalThreshold = fileInformation.MsSignalThreshold;
                rawFileInfo.TypicalPeakWidth = fileInformation.TypicalPeakWidth;
                rawFileInfo.BeginningPeakWidth = fileInformation.BeginningPeakWidth;
                rawFileInfo.EndingPeakWidth = fileInformation.EndingPeakWidth;
                rawFileInfo.MaximumPeakWidth = fileInformation.MaxPeakWidth;
                rawFileInfo.MassTolerance = fileInformation.MassTolerance;
                rawFileInfo.MaximumRTShift = fileInformation.MaxRTShift;
                rawFileInfo.StartRT = fileInformation.StartTime;
                rawFileInfo.EndRT = fileInformation.EndTime;
                rawFileInfo.MassAccuracy = fileInformation.MassAccuracy;
            }
            else
            {
                rawFileInfo.Error = Properties.Resources.QueryFileInfoError;
            }

            return rawFileInfo;
        }

        /// <summary> Gets chromatogram for base peak. </summary>
        /// <returns> The chromatogram for base peak with MsSignalData. </returns>
        public MsSignalData GetChromatogramForBasePeak(string fileName)
        {
            return GetChromatogram(fileName, ChromatogramType.BasePeakChromatogram);
        }

        /// <summary> Gets chromatogram for total ion. </summary>
        /// <returns> The chromatogram for total ion with MsSignalData. </returns>
        public MsSignalData GetChromatogramForTotalIon(string fileName)
        {
            return GetChromatogram(fileName, ChromatogramType.TotalIonChromatogram);
        }

        /// <summary> Detect components in the raw files.</summary>
        /// <param name="rawFiles">Raw file paths.</param>
        /// <param name="massAnalyzerParameters">Parameters for detection.</param>
        /// <returns> The path of the result file. </returns>
        public string DetectComponents(IEnumerable<string> rawFiles, MassAnalyzerParameters massAnalyzerParameters)
        {
            ComponentDetectionParameters detectionParams = CreateParameters(rawFiles, massAnalyzerParameters);

            // Multithreading is switched on again before each detection run.
            m_ComponentDetection.UseMultiThreading(true);
            m_ComponentDetection.DetectComponentsAllFiles(detectionParams);
            // Later calls that take no result path (GetResultComponentXics,
            // GetResultComponentFullSpectra) read from this file until CreateResultFileFrom
            // replaces it.
            m_ResultFilePath = detectionParams.OutputPmfFilename;

            return m_ResultFilePath;
        }

        /// <summary> Get a chromatogram of a result component by its componentId.</summary>
        /// <param name="resultsFile">Result file path.</param>
        /// <param name="fileNumber">File number in result for retrieve the chromatogram data.</param>
        /// <param name="rawFileName">The raw file name that need doing peak detection. </param>
        /// <param name="resultsComponentId">Result component id, must be a result feature index in results from algorithm.</param>
        /// <param name="task">Processing type which defines the task.</param>
        /// <returns> The chromatogram of the result component with <see cref="MsSignalData"/>. </returns>
        public MsSignalData GetResultComponentXic(string resultsFile, int fileNumber, string rawFileName, int resultsComponentId, MassAnalyzerTask task)
        {
            EnsureResultFileOpened(resultsFile);

            // Construct the parameters for doing XIC in algorithm layer
            ItemIdentifier xicItemIdentifier = new ItemIdentifier
            {
                FileNumber = fileNumber,
                SelectedChromatogramType = ChromatogramType.ExtractedIonChromatogram,
                SelectedProcessingType = GetProcessingType(task),
                SelectedId = resultsComponentId // According to current implement it must be a result feature index from m_CurrentComponents
            };

            // Do chromatogram XIC
            ChromatogramSignal xic = null;

            // Calls into the algorithm layer that take a raw file name are serialized on the
            // shared lock.
            lock (m_LockObject)
            {
                xic = m_ComponentDetection.GetChromatogram(xicItemIdentifier, rawFileName);
            }

            // Convert result to MsSignalData
            return ConvertToMsSignal(xic);
        }

        /// <summary> Get a chromatogram of a result components by their componentId.</summary>
        /// <param name="fileNumber">File number in result for retrieve the chromatogram data.</param>
        /// <param name="rawFileName">The raw file name that need doing peak detection. </param>
        /// <param name="componentIds">Result component id, must be a result feature index in results from algorithm.</param>
        /// <param name="task">Processing type which defines the task.</param>
        /// <returns> The chromatogram of the result component with <see cref="MsSignalData"/>. </returns>
        public IEnumerable<MsSignalData> GetResultComponentXics(int fileNumber, string rawFileName, IEnumerable<int> componentIds, MassAnalyzerTask task)
        {
            List<MsSignalData> signals = new List<MsSignalData>();

            // Each id is resolved on its own through GetResultComponentXic against the current
            // ResultFilePath, and the output order follows the input order.
            foreach (int id in componentIds)
            {
                signals.Add(GetResultComponentXic(ResultFilePath, fileNumber, rawFileName, id, task));
            }

            return signals;
        }

        /// <summary> Load result components.</summary>
        /// <param name="resultsFile">Result file path.</param>
        /// <param name="task">Processing type which defines the task.</param>
        /// <returns>The result components paired with their control values.</returns>
        public IEnumerable<ResultComponent> LoadResults(string resultsFile, MassAnalyzerTask task)
        {
            EnsureResultFileOpened(resultsFile);

            MassAnalyzerProcessingType srcType = GetProcessingType(task);
            List<Results> resultsList = m_ComponentDetection.LoadResults(srcType);

            // The algorithm must return exactly two result sets: index 0 is the control and index
            // 1 is the target. Any other shape, including null, raises InvalidResult.
            if (resultsList is null || resultsList.Count != 2)
            {
                throw new Exception(Properties.Resources.InvalidResult);
            }

            var controlResults = resultsList[0].Features;
            var results = resultsList[1].Features;

            // A set without features gives an empty sequence rather than an exception.
            if (controlResults is null || results is null)
            {
                return Enumerable.Empty<ResultComponent>();
            }

            // Features are paired by position: control i goes with target i. The count comes from
            // the control list, so the target list must hold at least as many entries for the
            // indexing below to succeed.
            var count = controlResults.Count;

            var resultList = new List<ResultComponent>();

            // Copy result feature and control.
            for (int i = 0; i < count; i++)
            {
                var result = new ResultComponent
                {
                    ComponentIndex = results[i].Index,
                    RetentionTime = results[i].RetentionTime,
                    StartTime = results[i].StartTime,
                    EndTime = results[i].EndTime,
                    PeakArea = results[i].PeakArea,
                    Mz = results[i].Mz,
                    ChargeState = results[i].ChargeState,
                    MonoMass = results[i].MonoMass,
                    AvgMass = results[i].AvgMass,
                    ControlRetentionTime = controlResults[i].RetentionTime,
                    ControlStartTime = controlResults[i].StartTime,
                    ControlEndTime = controlResults[i].EndTime,
                    ControlPeakArea = controlResults[i].PeakArea,
                    ControlMz = controlResults[i].Mz,
                    ControlChargeState = controlResults[i].ChargeState,
                    ControlMonoMass = controlResults[i].MonoMass,
                    ControlAvgMass = controlResults[i].AvgMass
                };

                resultList.Add(result);
            }

            return resultList;
        }

        /// <summary> Get base peak chromatogram of a result.</summary>
        /// <param name="resultsFile">Result file path.</param>
        /// <param name="fileNumber">File number in results for to get chromatogram.</param>
        /// <returns> A base peak chromatogram of the result with <see cref="MsSignalData"/>. </returns>
        public MsSignalData GetBasePeakChromatogram(string resultsFile, int fileNumber)
        {
            EnsureResultFileOpened(resultsFile);

            ItemIdentifier basePeakItemIdentifier = new ItemIdentifier
            {
                FileNumber = fileNumber,
                SelectedChromatogramType = ChromatogramType.BasePeakChromatogram,
                SelectedProcessingType = MassAnalyzerProcessingType.ControlTarget  // Must be this now, no options to switch
            };

            // The processing type is fixed to ControlTarget here, whatever task produced the
            // result file.
            return ConvertToMsSignal(m_ComponentDetection.GetChromatogram(basePeakItemIdentifier));
        }

        /// <summary> Get total ion chromatogram of a result.</summary>
        /// <param name="resultsFile">Result file path.</param>
        /// <param name="fileNumber">File number in results for to get chromatogram.</param>
        /// <returns> A total ion chromatogram of the result with <see cref="MsSignalData"/>. </returns>
        public MsSignalData GetTotalIonChromatogram(string resultsFile, int fileNumber)
        {
            EnsureResultFileOpened(resultsFile);

            ItemIdentifier totalIonItemIdentifier = new ItemIdentifier
            {
                FileNumber = fileNumber,
                SelectedChromatogramType = ChromatogramType.TotalIonChromatogram,
                SelectedProcessingType = MassAnalyzerProcessingType.ControlTarget  // Must be this now, no options to switch
            };

            // The processing type is fixed to ControlTarget here, as it is for the base peak
            // chromatogram.
            return ConvertToMsSignal(m_ComponentDetection.GetChromatogram(totalIonItemIdentifier));
        }

        /// <summary> Get the total spectrum of a result component in its apex scan, including multiply charged peaks.</summary>
        /// <param name="fileNumber">File number in result for retrieve the chromatogram data.</param>
        /// <param name="rawFileName">The raw file name that need doing peak detection. </param>
        /// <param name="componentIds">Result component id, must be a result feature index in results from algorithm.</param>
        /// <param name="task">Processing type which defines the task.</param>
        /// <returns> The full spectra of the result components with <see cref="MsSpectrumData"/>. </returns>
        public IEnumerable<MsSpectrumData> GetResultComponentFullSpectra(int fileNumber, string rawFileName, IEnumerable<int> componentIds, MassAnalyzerTask task)
        {
            List<MsSpectrumData> spectra = new List<MsSpectrumData>();

            // Each id is resolved on its own against the current ResultFilePath, and the output
            // order follows the input order.
            foreach (int id in componentIds)
            {
                spectra.Add(GetResultComponentFullSpectrum(ResultFilePath, fileNumber, rawFileName, id, task));
            }

            return spectra;
        }

        /// <summary> Get the full spectrum of a result component. includes multiply charged peaks.</summary>
        /// <param name="resultsFile">Result file path.</param>
        /// <param name="fileNumber">File number in results for to get full spectrum.</param>
        /// <param name="fileName"> The name of raw file (including extension). </param>
        /// <param name="resultsComponentId">The result's component id.</param>
        /// <param name="task">Processing type which defines the task.</param>
        /// <returns> A full spectrum of the apex scan of the result component with <see cref="MsSpectrumData"/>. </returns>
        public MsSpectrumData GetResultComponentFullSpectrum(string resultsFile, int fileNumber, string fileName, int resultsComponentId, MassAnalyzerTask task)
        {
            EnsureResultFileOpened(resultsFile);

            ItemIdentifier identifier = new ItemIdentifier { FileNumber = fileNumber };
            identifier.SelectedId = resultsComponentId;
            identifier.SelectedProcessingType = GetProcessingType(task);

            SpectrumPredictionParameters spectrumParams = new SpectrumPredictionParameters();
            // The prediction index mirrors the selected result feature id.
            spectrumParams.SelectedIndex = identifier.SelectedId;
            spectrumParams.SelectedSampleType = MassAnalyzerSampleType.MultiSampleType;

            List<SpectralData> spectralDataList = null;

            lock (m_LockObject)
            {
                spectralDataList = m_ComponentDetection.GetSpectra(identifier, spectrumParams, fileName);
            }

            MsSpectrumData spectrumData = new MsSpectrumData();

            if (spectralDataList is not null)
            {
                // We may get both centroided and profiled spectrum data, for example by SpectrumType: Centroid | FullProfile | CentroidForHighResolution
                // Find the one with centroid data only.
                SpectralData spectrumDataToReturn = spectralDataList.FirstOrDefault(item => item.SelectedSpectrumType == SpectrumType.CentroidSpectrum);

                if (spectrumDataToReturn is not null)
                {
                    spectrumData.ScanFilter = spectrumDataToReturn.ScanFilter;
                    spectrumData.SignalToNoise = spectrumDataToReturn.SignalToNoise;

                    var readings = spectrumDataToReturn.Scan.GetReadings(0);

                    if (readings is not null)
                    {
                        // Positions and intensities are parallel arrays: entry i of one belongs
                        // with entry i of the other.
                        spectrumData.Positions = new double[readings.Length];
                        spectrumData.Intensities = new double[readings.Length];

                        // Get scan data from spectrum data
                        for (int i = 0; i < readings.Length; i++)
                        {
                            spectrumData.Positions[i] = readings[i].Position;
                            spectrumData.Intensities[i] = readings[i].Intensity;
                        }

                        // Get data from GraphicsScan
                        var graphicsScan = spectrumDataToReturn.Scan;
                        if (graphicsScan is not null)
                        {
                            // Base peak and mass range are only filled when readings were
                            // returned.
                            spectrumData.BasePeakIntensity = graphicsScan.BasePeakIntensity;
                            spectrumData.BasePeakMass = graphicsScan.BasePeakMass;
                            spectrumData.LowMass = graphicsScan.LowMass;
                            spectrumData.HighMass = graphicsScan.HighMass;
                            spectrumData.IsCentroid = graphicsScan.IsCentroid;
                        }
                    }
                }
            }

            return spectrumData;
        }

        /// <summary> Create a result file from the given saved file. </summary>
        /// <param name="savedFilePath"> Path of the saved result file. </param>
        public void CreateResultFileFrom(string savedFilePath)
        {
            // A blank path and a missing file are both rejected before any existing working copy
            // is overwritten.
            if (string.IsNullOrWhiteSpace(savedFilePath) || !File.Exists(savedFilePath))
            {
                throw new ArgumentNullException("Invalid result file");
            }

            // This always targets the default name in the working folder and replaces any path
            // recorded by DetectComponents.
            ResultFilePath = Path.Combine(WorkingFolder, BpfResultFileName);

            lock (m_LockObject)
            {
                // The copy overwrites an existing working copy. On an IOException it waits one
                // second and tries once more. A second failure propagates, and the lock is held
                // during the wait.
                try
                {
                    // Copy the result pmf file to the working folder for future references.
                    File.Copy(savedFilePath, m_ResultFilePath, true);
                }
                catch (IOException)
                {
                    // the actual file is open so we need to wait and then retry 
                    // fails again if the file is still locked or the new path was locked.
                    Task.Delay(TimeSpan.FromSeconds(1)).Wait();
                    File.Copy(savedFilePath, ResultFilePath, true);
                }
            }
        }

        /// <summary> Gets chromatogram. </summary>
        /// <param name="fileName"> Filename of the raw file. </param>
        /// <param name="chromatogramType"> Type of the chromatogram. <see cref="ChromatogramType"/></param>
        /// <returns> The <see cref="MsSignalData"/>. </returns>
        private MsSignalData GetChromatogram(string fileName, ChromatogramType chromatogramType)
        {
            // The raw file is addressed by name, not by file number, so no result file needs to be
            // open.
            ItemIdentifier itemIdentifier = new ItemIdentifier
            {
                Filename = fileName,
                SelectedChromatogramType = chromatogramType,
                SelectedProcessingType = MassAnalyzerProcessingType.ControlTarget
            };

            return ConvertToMsSignal(m_ComponentDetection.GetChromatogram(itemIdentifier));
        }

        /// <summary> Configures the working folder for analysis. </summary>
        /// <param name="folderPath"> Working folder path. </param>
        private void ConfigureWorkingFolder(string folderPath)
        {
            if (string.IsNullOrWhiteSpace(folderPath))
            {
                throw new ArgumentNullException(nameof(folderPath));
            }

            this.WorkingFolder = folderPath;

            lock (m_LockObject)
            {
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(WorkingFolder);
                }
            }

            // The algorithm log goes into the working folder, so it is removed along with the
            // folder on cleanup.
            m_ComponentDetection.SetLogFilename(Path.Combine(WorkingFolder, "Log.txt"));
        }

        /// <summary>
        /// Create parameters for component detection.
        /// </summary>
        /// <param name="rawFiles"> The raw files. </param>
        /// <param name="massAnalyzerParameters"> <see cref="MassAnalyzerParameters"/> for component detection</param>
        /// <returns> A <see cref="ComponentDetectionParameters"/>.</returns>
        private ComponentDetectionParameters CreateParameters(IEnumerable<string> rawFiles, MassAnalyzerParameters massAnalyzerParameters)
        {
            ComponentDetectionParameters cmdLine = new ComponentDetectionParameters();

            // Set basic parameters from peak width detection results.
            cmdLine.FileProcessingType = MassAnalyzerFileProcessingType.MultipleFileQ;
            // Results are written only to the pmf file requested below, not reported directly.
            cmdLine.DoNotReportResults = true;
            // At least one raw file is required, because First throws InvalidOperationException on
            // an empty sequence. The same files are listed again in SelectedSamples below.
            cmdLine.RawFile = rawFiles.ToList().First(); // Only here as initialiser for RawFile.
            // An unsupported task throws NotSupportedException here, before detection starts.
            cmdLine.ProcessingType = GetProcessingType(massAnalyzerParameters.MassAnalyzerTask);

            cmdLine.SampleType = MassAnalyzerSampleType.MultiSampleType;
            cmdLine.TargetedMode = TargetedDatabaseMode.All;
            cmdLine.CreatePmfFile = true;
            cmdLine.Folder = WorkingFolder;
            cmdLine.PmfFile = Path.Combine(WorkingFolder, BpfResultFileName);

            List<SampleInformation> selectedSamples = new List<SampleInformation>();
            foreach (string fileName in rawFiles)
            {
                selectedSamples.Add(new SampleInformation { Filename = fileName });
            }

            cmdLine.SelectedSamples = selectedSamples;

            // Set the raw file peak detection parameters based on the results from peak width detection method.
            // All other parameters have set a default value when create ComponentDetectionParameters.
            cmdLine.SelectedPeakDetection.MsNoise = (float)massAnalyzerParameters.RawFileInfo.MsNoise;
            cmdLine.SelectedPeakDetection.MsSignalThreshold = (float)massAnalyzerParameters.RawFileInfo.MsSignalThreshold;
            // The absolute threshold is noise times the relative factor. For example, MsNoise 1000
            // and MsSignalThreshold 3 give a SignalThreshold of 3000.
            cmdLine.SelectedPeakDetection.SignalThreshold = (float)(massAnalyzerParameters.RawFileInfo.MsNoise * massAnalyzerParameters.RawFileInfo.MsSignalThreshold);
            cmdLine.SelectedPeakDetection.BeginningPeakWidth = (float)massAnalyzerParameters.RawFileInfo.BeginningPeakWidth;
            cmdLine.SelectedPeakDetection.TypicalPeakWidth = (float)massAnalyzerParameters.RawFileInfo.TypicalPeakWidth;
            cmdLine.SelectedPeakDetection.EndingPeakWidth = (float)massAnalyzerParameters.RawFileInfo.EndingPeakWidth;
            cmdLine.SelectedPeakDetection.MaximumPeakWidth = (float)massAnalyzerParameters.RawFileInfo.MaximumPeakWidth;
            cmdLine.SelectedPeakDetection.StartRT = massAnalyzerParameters.RawFileInfo.StartRT;
            cmdLine.SelectedPeakDetection.EndRT = massAnalyzerParameters.RawFileInfo.EndRT;
            cmdLine.SelectedPeakDetection.MaximumRTShift = (float)massAnalyzerParameters.RawFileInfo.MaximumRTShift;
            cmdLine.SelectedPeakDetection.MassTolerance = (float)massAnalyzerParameters.RawFileInfo.MassTolerance;
            cmdLine.SelectedPeakDetection.RelativeMsSignalThreshold = (float)massAnalyzerParameters.RelativeMsSignalThreshold;
            cmdLine.SelectedPeakDetection.AnalogSignalThreshold = (float)massAnalyzerParameters.AnalogSignalThreshold;
            cmdLine.SelectedPeakDetection.GaussianFilterWidth = massAnalyzerParameters.GaussianFilterWidth;
            // The caller gives a percentage and the algorithm expects a fraction, so 20 becomes
            // 0.2.
            cmdLine.SelectedPeakDetection.MinimumChromatographyValley = (float)(massAnalyzerParameters.MinimumChromatographyValley / 100.0);
            cmdLine.SelectedPeakDetection.MinimumMSPeakWidth = (float)massAnalyzerParameters.MinimumMsPeakWidth;
            cmdLine.SelectedPeakDetection.MaximumMsPeakWidth = (float)massAnalyzerParameters.MaximumMsPeakWidth;
            cmdLine.SelectedPeakDetection.MaximumMass = (float)massAnalyzerParameters.MaximumMass;
            // This is a percentage turned into a fraction, the same as the valley above, so 50
            // becomes 0.5.
            cmdLine.SelectedPeakDetection.MassCentroidingCutoff = (float)(massAnalyzerParameters.MassCentroidingCutoff / 100.0);

            cmdLine.SelectedPeptideIdentification.Gylcosylation = GylcosylationType.NoGlycosylation;
            cmdLine.SelectedPeptideIdentification.DoSequenceCoverageStatistics = false;
            cmdLine.SelectedPeptideIdentification.MassAccuracy = (float)massAnalyzerParameters.RawFileInfo.MassAccuracy;
            return cmdLine;
        }

        /// <summary> Converts a ChromatogramSignal to MsSignalData. </summary>
        /// <param name="chromatogramData"> Chromatogram data. </param>
        /// <returns> Chromatogram data as the MsSignalData. </returns>
        private static MsSignalData ConvertToMsSignal(ChromatogramSignal chromatogramData)
        {
            MsSignalData data = new MsSignalData();

            // A null chromatogram yields an empty MsSignalData rather than null.
            if (chromatogramData is not null)
            {
                data.Intensities = chromatogramData.Intensities;
                data.Times = chromatogramData.Times;
                data.Scans = chromatogramData.SignalScans;
                return data;
            }

            return data;
        }

        /// <summary> Ensure result file opened.</summary>
        /// <param name="resultsFile">Result file path.</param>
        private void EnsureResultFileOpened(string resultsFile)
        {
            // The path must be non-blank, end in ".pmf" in any casing, and exist; otherwise an
            // ArgumentException carrying the path is thrown before the algorithm layer is touched.
            if (string.IsNullOrWhiteSpace(resultsFile) || (Path.GetExtension(resultsFile).ToLower() != ".pmf") || !File.Exists(resultsFile))
            {
                throw new ArgumentException(string.Format(Properties.Resources.InvalidResultFile, resultsFile));
            }

            // The path comparison is ordinal and case-sensitive, so the same file named with
            // different casing or separators is opened again. The check is repeated inside the
            // lock so that two threads asking for the same new file open it only once.
            if (m_ComponentDetection.CurrentResultsFilename() != resultsFile)
            {
                lock (m_LockObject)
                {
                    if (m_ComponentDetection.CurrentResultsFilename() != resultsFile)
                    {
                        m_ComponentDetection.OpenResultsFile(resultsFile);
                    }
                }
            }
        }

        /// <summary> Get algorithm processing type for given task. </summary>
        /// <param name="task">Processing task <see cref="MassAnalyzerTask"/>.</param>
        /// <returns>Algorithm layer processing type <see cref="MassAnalyzerProcessingType"/>.</returns>
        /// <exception cref="NotSupportedException">Componnet detection does not support the processing type.</exception>
        private static MassAnalyzerProcessingType GetProcessingType(MassAnalyzerTask task)
        {
            // CmdLineParser only supports these two tasks.
            switch (task)
            {
                // Only these two tasks map to algorithm processing types; any other task throws
                // NotSupportedException.
                case MassAnalyzerTask.ControlTarget:
                    return MassAnalyzerProcessingType.ControlTarget;
                case MassAnalyzerTask.TargetAccurate:
                    return MassAnalyzerProcessingType.TargetAccurate;
                default:
                    throw new NotSupportedException(string.Format(Properties.Resources.UnSupportedProcessingTypeError, task.ToString()));
            }
        }

        #region disposing pattern

        protected bool Disposed
        {
            get
            {
                lock (this)
                {
                    return m_Disposed;
                }
            }
        }

        private bool m_Disposed;

        /// <summary>
        /// Dispose method with cleanup.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                // Repeated calls to Dispose do nothing after the first one.
                if (!m_Disposed)
                {
                    this.Dispose(true);
                    m_Disposed = true;
                    GC.SuppressFinalize(this);
                }
            }
        }

        /// <summary>
        /// Dispose method with cleanup.
        /// </summary>
        /// <param name="disposing">True when called from Dispose, false when called from the finaliser.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Any running detection is stopped before the algorithm object is disposed.
                m_ComponentDetection.StopExecution();

                // Free managed resources.
                m_ComponentDetection.Dispose();

                // The deletion is recursive, so it removes the result file and the log as well.
                // Failures are swallowed so that Dispose never throws, and WorkingFolder stays set
                // when deletion fails.
                if (m_CleanUpWorkingFolder)
                {
                    string workingFolderPath = this.WorkingFolder;

                    if (!string.IsNullOrWhiteSpace(workingFolderPath))
                    {
                        try
                        {
                            Directory.Delete(workingFolderPath, true);
                            this.WorkingFolder = null;
                        }
                        catch
                        {
                            // Ignore
                        }
                    }
                }
            }
        }

        /// <summary> Finaliser for the MassAnalyzerAccess class. </summary>
        ~MassAnalyzerAccess()
        {
            // Disposing is false here, so nothing is released from the finaliser.
            Dispose(false);
        }

        /// <summary>
        /// Checks whether the object has been disposed and throws an appropriate exception if it has.
        /// </summary>
        protected void CheckDisposed()
        {
            // This throws ObjectDisposedException once Dispose has completed.
            if (Disposed)
            {
                throw new ObjectDisposedException(ToString());
            }
        }

        #endregion
    }
}
