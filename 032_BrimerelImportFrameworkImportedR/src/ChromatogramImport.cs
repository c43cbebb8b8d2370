using System;
using System.Collections.Generic;
using Mivotor.Torrerix;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Evaluation.Chromatogram;
using Mivotor.Torrerix.RawData;
using Brimerel.ImportFramework.BaseImportFramework.Interfaces;
using Brimerel.ImportFramework.ResultsObjectModel;

namespace Brimerel.ImportFramework.ImportedResultsFramework
{
    /// <summary>
    /// An implementation of the IChromatogramImport interface
    /// </summary>
    public class ChromatogramImport : IChromatogramImport, IChromatogramImportData, IDisposable
    {
        #region Fields
        /// <summary>
        /// Set by Commit whether or not the buffered data was written, so it records that Commit
        /// ran, not that data was saved.
        /// </summary>
        private bool _mDataCommitted;
        private readonly Chromatogram _mChrom;
        /// <summary>
        /// Starts false, so by default Commit writes the buffered import data. Importers opt in to
        /// hand data to Torrerix instead.
        /// </summary>
        private bool _mUseTorrerixProcessing;
        private readonly ChromatogramImportData _mChromData;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for the IChromatogramImport interface
        /// </summary>
        /// <param name="ichrom">The IChromatogram instance to extend</param>
        /// <param name="importSourceType">the unique importer name and version</param>
        public ChromatogramImport(IChromatogram ichrom, string importSourceType)
        {
            // The data object is built from the interface before the cast below. The cast throws
            // InvalidCastException if the instance is not the concrete Chromatogram type.
            _mChromData = new ChromatogramImportData(ichrom);
            _mChrom = (Chromatogram)ichrom;
            // Marking the chromatogram as imported happens in the constructor, before any data is
            // added or committed. Fail does not undo this flag.
            _mChrom.SetImported(importSourceType);
            _mUseTorrerixProcessing = false;
            // Goes through the property setter, so the value lands in the shared data object
            // rather than in this wrapper.
            FrameworkVersion = "1.0";
        }
        #endregion

        #region Methods
        /// <summary>
        /// Create a new CalibrationResult
        /// </summary>
        /// <returns>IImportedCalibrationResult</returns>
        public IImportedCalibrationResult CreateCalibrationResult()
        {
            // Creating a result does not attach it; it must be passed to AddCalibrationResult to
            // be stored.
            return new ImportedCalibrationResult();
        }

        /// <summary>
        /// Called before disposing/finalizing this object
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        #region DataProperties
        /// <summary>
        /// Access the underlying value class
        /// </summary>
        public IChromatogramImportData ChromData => _mChromData;

        /// <summary>
        /// Access to the Uri for this result set
        /// </summary>
        public Uri ChromUri { get => _mChromData.ChromUri; set => _mChromData.ChromUri = value; }

        ///<summary>
        /// Access the importer version property in the value class
        /// </summary>
        public string ImporterVersion { get => _mChromData.ImporterVersion; set => _mChromData.ImporterVersion = value; }

        /// <summary>
        /// Access the framework version property in the value class
        /// </summary>
        public string FrameworkVersion { get => _mChromData.FrameworkVersion; set => _mChromData.FrameworkVersion = value; }
        #endregion

        #region Baseline Methods
        /// <summary>
        /// Add a higher sampled set of points to define the baseline
        /// </summary>
        /// <param name="points">High sampled description of the baseline</param>
        public void AddBaseline(IEnumerable<DataPoint> points)
        {
            // Every add and remove call only forwards to the data object. Nothing reaches the
            // chromatogram until Commit.
            _mChromData.AddBaseline(points);
        }

        /// <summary>
        /// Add a single baseline
        /// </summary>
        /// <param name="startTime">Start of the baseline segment</param>
        /// <param name="endTime">End of the baseline segment</param>
        public void AddBaseline(DataPoint startTime, DataPoint endTime)
        {
            _mChromData.AddBaseline(startTime, endTime);
        }
        #endregion

        #region PeakDescriptions
        /// <summary>
        /// Add a new IImportedPeakDescription.  This is a description of any IImportedPeakResult
        /// </summary>
        /// <param name="description">The peak description to add</param>
        public void AddPeak(IImportedPeakDescription description)
        {
            _mChromData.AddPeak(description);
        }
        #endregion

        #region Remove Methods
        /// <summary>
        /// Remove baselines that overlap this series of points
        /// </summary>
        /// <param name="points">Collection of points - only the start/end is used</param>
        public void RemoveBaseline(IEnumerable<DataPoint> points)
        {
            _mChromData.RemoveBaseline(points);
        }

        /// <summary>
        /// Remove the baseline(s) however defined that overlaps the start/end
        /// </summary>
        /// <param name="startTime">Start of the baseline</param>
        /// <param name="endTime">End of the baseline</param>
        public void RemoveBaseline(DataPoint startTime, DataPoint endTime)
        {
            _mChromData.RemoveBaseline(startTime, endTime);
        }

        /// <summary>
        /// Remove the peak(s) identified by this IImportedPeakDescription
        /// </summary>
        /// <param name="description">The IImportedPeakDescription to remove, not new but from the chromatogram</param>
         public void RemovePeak(IImportedPeakDescription description)
        {
            // Per the parameter rule, the description must come from the chromatogram's existing
            // peaks, not a newly created one.
            _mChromData.RemovePeak(description);
        }
        #endregion

        #region CreateMethods
        /// <summary>
        /// Create a new IImportedPeakDescription.  This is a description of any IImportedPeakResult
        /// </summary>
        /// <param name="start">start of the peak</param>
        /// <param name="end">end of the peak</param>
        /// <returns>Returns a new IImportedPeakDescription</returns>
        public IImportedPeakDescription CreatePeakDescription(DataPoint start, DataPoint end)
        {
            // Create methods only construct objects. The peak is not part of the chromatogram
            // until AddPeak is called with it.
            return new ImportedPeakDescription(start, end);
        }

        /// <summary>
        /// Create a new rider baseline implementaion
        /// </summary>
        /// <returns>Returns an IRiderBaseline implementation</returns>
        public IRiderBaseline CreateRiderBaseline()
        {
            return new RiderBaseline();
        }

        /// <summary>
        /// Create a new IRiderBaseline implementaion
        /// </summary>
        /// <param name="start">starting point of riding baseline (full description)</param>
        /// <param name="end">ending point of riding baseline (full description)</param>
        /// <returns>IRiderBaseline</returns>
        public IRiderBaseline CreateRiderBaseline(DataPoint start, DataPoint end)
        {
            return new RiderBaseline(start, end);
        }

        /// <summary>
        /// Create an IRiderBaseline
        /// </summary>
        /// <param name="type">The RiderBaselineType</param>
        /// <param name="start">The start of the RiderBaseline</param>
        /// <param name="startSlope">The slope at the start (e.g. moving forwards in time leaving our Valley)</param>
        /// <param name="end">The end of the RiderBaseline</param>
        /// <param name="endSlope">The slope at the end (e.g. moving backwards into our valley)</param>
        public IRiderBaseline CreateRiderBaseline(RiderBaselineType type, DataPoint start, double startSlope, DataPoint end, double endSlope)
        {
            return new RiderBaseline(type, start, startSlope, end, endSlope);
        }
        #endregion

        #region DataCommitMethods
        /// <summary>
        /// Called after processing is complete to save data back to Torrerix
        /// </summary>
        public void Commit()
        {
            // When Torrerix processing was requested, the buffered baselines, peaks and groups
            // are skipped entirely, so anything added through this wrapper is not written.
            if (!_mUseTorrerixProcessing)
            {
                _mChromData.Commit();
            }
            // Set on both branches, even when nothing was written.
            _mDataCommitted = true;
        }
        #endregion

        #region FailureHandling
        /// <summary>
        /// Tell Torrerix we failed to import and no data should be saved
        /// </summary>
        /// <param name="ex">Exception describing the failure</param>
        public void Fail(Exception ex)
        {
            // Only flags the primary results invalid. The exception is not stored or rethrown, and
            // buffered data is left untouched, so a later Commit still writes it.
            _mChrom.Model.PrimaryResultsAreValid = false;
        }
        #endregion

        #region TorrerixProcessing
        /// <summary>
        /// Set flag that we will pass data directly to Torrerix to handle following Commit.
        /// </summary>
        public void UseTorrerixProcessing(bool bUse)
        {
            // Must be set before Commit to take effect, since Commit reads it once. It can be
            // switched back to false.
            _mUseTorrerixProcessing = bUse;
        }
        #endregion

        #region AdditionalValueProperties
        /// <summary>
        /// Provides informational access to AdditionalValues defined for this data file
        /// </summary>
        public IAdditionalValueMetaDataCollection AdditionalValueMetaData => _mChromData.AdditionalValueMetaData;

        /// <summary>
        /// Access to the contained ChromResults
        /// </summary>
        public IImportedChromResults ChromResults => _mChromData.ChromResults;
        #endregion

        #region GroupCalibration
        /// <summary>
        /// Forwards a group name and its calibration reference to the data object. As with the
        /// other add methods, nothing is written until Commit.
        /// </summary>
        public void AddGroup(string name, string calibrationReference)
        {
            _mChromData.AddGroup(name, calibrationReference);
        }

        /// <summary>
        /// Returns the string produced by the data object for the stored result.
        /// </summary>
        public string AddCalibrationResult(IImportedCalibrationResult result)
        {
           return _mChromData.AddCalibrationResult(result);
        }
        #endregion
    }
}
