using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BrimerelFisher.CommonCore.Data.Business;
using BrimerelFisher.CommonCore.MassSpecPlot;

namespace AlgorithmsLayer
{
  /// <summary>
  /// The half of ComponentDetection that hands raw files, detection settings and result files to
  /// the engine document and turns what it returns into the managed result types.
  /// </summary>
  public partial class ComponentDetection
  {
    private const double DeamidationShift = 0.984016;
    private const double SuccinimideShift = -17.026549;

    /// <summary>The engine writes its log lines to this file.</summary>
    unsafe public void SetLogFilename(string filename)
    {
      if (m_analyzerDoc == null)
        return;

      MassAnalyzerNative.SetLogFilename(m_analyzerDoc, filename);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the files named in fileInformation.Files and fills in the detection defaults the
    /// engine derives from them. When the files cannot be read, RawFileInitialized is false and
    /// the other values are left as they were.
    /// </summary>
    unsafe public void QueryFileValues(FileInformation fileInformation)
    {
      fileInformation.RawFileInitialized = false;

      if (m_analyzerDoc == null || fileInformation.Files == null || fileInformation.Files.Count == 0)
        return;

      NativeFileValues values;
      try
      {
        values = MassAnalyzerNative.QueryFileValues(m_analyzerDoc, fileInformation.Files.ToArray());
      }
      catch (Exception ex) when (ex is IOException || ex is FormatException || ex is InvalidDataException)
      {
        ReportStatus("Unable to read the raw files: " + ex.Message);
        return;
      }
      finally
      {
        GC.KeepAlive(this);
      }

      fileInformation.MsNoise = (float)values.MsNoise;
      fileInformation.MsSignalThreshold = (float)values.MsSignalThreshold;
      fileInformation.TypicalPeakWidth = (float)values.TypicalPeakWidth;
      fileInformation.BeginningPeakWidth = (float)values.BeginningPeakWidth;
      fileInformation.EndingPeakWidth = (float)values.EndingPeakWidth;
      fileInformation.MaxPeakWidth = (float)values.MaximumPeakWidth;
      fileInformation.MassTolerance = (float)values.MassTolerance;
      fileInformation.MaxRTShift = (float)values.MaximumRtShift;
      fileInformation.StartTime = values.StartTime;
      fileInformation.EndTime = values.EndTime;
      fileInformation.MassAccuracy = (float)values.MassAccuracy;
      fileInformation.SelectedInstrumentModel = (InstrumentModel)values.InstrumentModel;
      fileInformation.Filename = fileInformation.Files[0];
      fileInformation.RawFileInitialized = true;
    }

    /// <summary>
    /// Detects the components of the selected samples (or Files, or RawFile) with the peak
    /// detection settings. With CreatePmfFile the results are saved to PmfFile (or
    /// Folder\ExperimentName.pmf), which becomes the current results file and OutputPmfFilename.
    /// </summary>
    unsafe public void DetectComponentsAllFiles(ComponentDetectionParameters parameters)
    {
      if (m_analyzerDoc == null)
        throw new InvalidOperationException("The engine document could not be created");

      List<string> files = parameters.SelectedSamples.Where(s => !String.IsNullOrEmpty(s.Filename)).Select(s => s.Filename).ToList();
      if (files.Count == 0 && parameters.Files != null)
        files = parameters.Files.Where(f => !String.IsNullOrEmpty(f)).ToList();
      if (files.Count == 0 && !String.IsNullOrEmpty(parameters.RawFile))
        files.Add(parameters.RawFile);
      if (files.Count == 0)
        throw new ArgumentException("No raw files to process");

      PeakDetection peakDetection = parameters.SelectedPeakDetection;
      var settings = new NativeDetectionSettings
      {
        MsNoise = peakDetection.MsNoise,
        SignalThreshold = peakDetection.SignalThreshold > 0 ? peakDetection.SignalThreshold : peakDetection.MsNoise * peakDetection.MsSignalThreshold,
        TypicalPeakWidth = peakDetection.TypicalPeakWidth,
        MaximumPeakWidth = peakDetection.MaximumPeakWidth,
        StartTime = peakDetection.StartRT,
        EndTime = peakDetection.EndRT,
        MaximumRtShift = peakDetection.MaximumRTShift,
        MassTolerance = peakDetection.MassTolerance,
        MassAccuracy = parameters.SelectedPeptideIdentification.MassAccuracy,
        MaximumMass = peakDetection.MaximumMass
      };

      m_executionStopRequested = false;
      ReportStatus("Detecting components in " + files.Count + " files");
      MassAnalyzerNative.DetectComponents(m_analyzerDoc, files.ToArray(), parameters.ProcessingType.ToString(), settings);
      m_storedType = (int)parameters.ProcessingType;
      m_currentFileNumber = 0;

      if (parameters.CreatePmfFile)
      {
        string pmfFile = !String.IsNullOrEmpty(parameters.PmfFile)
          ? parameters.PmfFile
          : Path.Combine(parameters.Folder ?? "", (String.IsNullOrEmpty(parameters.ExperimentName) ? "results" : parameters.ExperimentName) + ".pmf");
        SaveResultsFile(pmfFile);
        m_resultsFilename = pmfFile;
        parameters.OutputPmfFilename = pmfFile;
      }

      if (!parameters.DoNotReportResults)
      {
        foreach (Results results in LoadResults(parameters.ProcessingType))
          ReportStatus(results.Filename + ": " + results.Features.Count + " components");
      }
      GC.KeepAlive(this);
    }

    /// <summary>Makes a saved results file the current one.</summary>
    unsafe public void OpenResultsFile(string filename)
    {
      if (m_analyzerDoc == null)
        return;

      MassAnalyzerNative.OpenResultsFile(m_analyzerDoc, filename);
      m_resultsFilename = filename;
      MassAnalyzerProcessingType type;
      m_storedType = Enum.TryParse(MassAnalyzerNative.ProcessingType(m_analyzerDoc), out type) ? (int)type : 0;
      GC.KeepAlive(this);
    }

    /// <summary>A chromatogram of the file named in the item, or of its result file number.</summary>
    public ChromatogramSignal GetChromatogram(ItemIdentifier item)
    {
      return GetChromatogram(item, item.Filename);
    }

    /// <summary>
    /// The total ion, base peak or (for a result component, item.SelectedId) extracted ion
    /// chromatogram, read from rawFileName when given, else from result file item.FileNumber.
    /// </summary>
    unsafe public ChromatogramSignal GetChromatogram(ItemIdentifier item, string rawFileName)
    {
      if (m_analyzerDoc == null)
        return null;

      int type;
      switch (item.SelectedChromatogramType)
      {
        case ChromatogramType.TotalIonChromatogram:
          type = 0;
          break;
        case ChromatogramType.BasePeakChromatogram:
          type = 1;
          break;
        default:
          type = 2;
          break;
      }

      NativeChromatogram chromatogram = MassAnalyzerNative.GetChromatogram(m_analyzerDoc, rawFileName, item.FileNumber, type, item.SelectedId);
      GC.KeepAlive(this);
      return new ChromatogramSignal(chromatogram.Times, chromatogram.Intensities, chromatogram.Scans);
    }

    /// <summary>
    /// The spectra of a result component at its apex scan: the full scan and its centroids above
    /// the noise (SpectrumType.CentroidSpectrum).
    /// </summary>
    unsafe public List<SpectralData> GetSpectra(ItemIdentifier item, SpectrumPredictionParameters parameters, string rawFileName)
    {
      var spectra = new List<SpectralData>();
      if (m_analyzerDoc == null)
        return spectra;

      NativeSpectrum spectrum = MassAnalyzerNative.GetApexSpectrum(m_analyzerDoc, rawFileName, item.FileNumber, item.SelectedId);
      Feature feature = GetResultForItem(item);
      GC.KeepAlive(this);

      var centroids = Enumerable.Range(0, spectrum.Masses.Length).Where(i => spectrum.Intensities[i] >= spectrum.Noise).ToArray();
      spectra.Add(MakeSpectralData(spectrum, feature, Enumerable.Range(0, spectrum.Masses.Length).ToArray(), SpectrumType.Full, false));
      spectra.Add(MakeSpectralData(spectrum, feature, centroids, SpectrumType.CentroidSpectrum, true));
      return spectra;
    }

    private static SpectralData MakeSpectralData(NativeSpectrum spectrum, Feature feature, int[] indices, SpectrumType type, bool centroid)
    {
      var points = new PeaksPoint[indices.Length];
      for (int i = 0; i < indices.Length; i++)
      {
        points[i].Position = spectrum.Masses[indices[i]];
        points[i].Intensity = spectrum.Intensities[indices[i]];
      }
      var readings = new PeaksPointArray();
      readings.PointsArray(points);

      var scan = new GraphicsScan(1) { ScanNumber = spectrum.ScanNumber, IsCentroid = centroid };
      scan.SetReadings(readings, points.Length, 0);
      if (points.Length > 0)
      {
        int basePeak = Enumerable.Range(0, points.Length).OrderByDescending(i => points[i].Intensity).First();
        scan.BasePeakMass = points[basePeak].Position;
        scan.BasePeakIntensity = points[basePeak].Intensity;
        scan.LowMass = points.First().Position;
        scan.HighMass = points.Last().Position;
      }

      return new SpectralData
      {
        Scan = scan,
        SelectedSpectrumType = type,
        ScanFilter = spectrum.Filter,
        SignalToNoise = spectrum.Noise > 0 ? (int)(scan.BasePeakIntensity / spectrum.Noise) : 0,
        TotalIonCurrent = points.Sum(p => p.Intensity),
        Charge = feature.ChargeState,
        PrecursorMass = feature.Mz,
        PeptideMass = feature.MonoMass
      };
    }

    /// <summary>
    /// The result sets of the current document, one per raw file. Results of another processing
    /// type than the stored one are not returned. With the filter, a component is kept when it
    /// passes in every set (sets of paired processing stay paired).
    /// </summary>
    unsafe protected List<Results> GetResults(CMassAnalyzerDoc* document, short processingType, ResultsFilter filter)
    {
      var listResults = new List<Results>();
      if (MassAnalyzerNative.ProcessingType(document) != ((MassAnalyzerProcessingType)processingType).ToString())
        return listResults;

      string[] files = MassAnalyzerNative.ResultFiles(document);
      var sets = new List<NativeFeature[]>();
      for (int ii = 0; ii < files.Length; ++ii)
        sets.Add(MassAnalyzerNative.GetFeatures(document, ii));
      GC.KeepAlive(this);

      bool paired = sets.Count == 2 && (processingType == (short)MassAnalyzerProcessingType.ControlTarget || processingType == (short)MassAnalyzerProcessingType.TargetAccurate);
      for (int ii = 0; ii < files.Length; ++ii)
      {
        var results = new Results { Filename = files[ii], SampleType = MassAnalyzerSampleType.MultiSampleType };
        for (int jj = 0; jj < sets[ii].Length; ++jj)
        {
          bool keep = paired ? sets.All(set => Passes(set[jj], filter)) : Passes(sets[ii][jj], filter);
          if (keep)
            results.Features.Add(ToFeature(sets[ii][jj]));
        }
        listResults.Add(results);
      }
      return listResults;
    }

    private static bool Passes(NativeFeature feature, ResultsFilter filter)
    {
      if (filter == null)
        return true;
      if (filter.FilterOnArea && (feature.Area < filter.MinimumAreaThreshold || feature.Area > filter.MaximumAreaThreshold))
        return false;
      if (filter.FilterOnHeight && (feature.Height < filter.MinimumHeightThreshold || feature.Height > filter.MaximumHeightThreshold))
        return false;
      if (filter.FilterOnIntensity && (feature.Height < filter.MinimumIntensityThreshold || feature.Height > filter.MaximumIntensityThreshold))
        return false;
      if (filter.FilterOnTime && (feature.RetentionTime < filter.StartTime || feature.RetentionTime > filter.EndTime))
        return false;
      return true;
    }

    private static Feature ToFeature(NativeFeature source)
    {
      return new Feature
      {
        Index = source.Index,
        RetentionTime = source.RetentionTime,
        StartTime = source.StartTime,
        EndTime = source.EndTime,
        ScanNumber = source.ApexScan,
        StartScan = source.StartScan,
        EndScan = source.EndScan,
        NumberOfScans = source.NumberOfScans,
        Mz = source.Mz,
        ChargeState = source.Charge,
        MonoMass = source.MonoMass,
        AvgMass = source.AvgMass,
        PeakArea = source.Area,
        Abundance = source.Area,
        PeakHeight = source.Height,
        Intensity = source.Height,
        Noise = source.Noise,
        SignalToNoiseRatio = source.Noise > 0 ? source.Height / source.Noise : 0,
        PeakWidth = source.EndTime - source.StartTime
      };
    }

    /// <summary>The component item.SelectedId of result file item.FileNumber.</summary>
    unsafe protected Feature GetResultForItem(ItemIdentifier item)
    {
      NativeFeature[] features = MassAnalyzerNative.GetFeatures(m_analyzerDoc, item.FileNumber);
      GC.KeepAlive(this);
      if (item.SelectedId < 0 || item.SelectedId >= features.Length)
        return new Feature();
      return ToFeature(features[item.SelectedId]);
    }

    unsafe protected void SaveResultsFile(string filename)
    {
      if (m_analyzerDoc == null)
        return;

      MassAnalyzerNative.SaveResultsFile(m_analyzerDoc, filename);
      GC.KeepAlive(this);
    }

    unsafe protected void DestroyDocument()
    {
      if (m_analyzerDoc != null)
      {
        MassAnalyzerNative.Delete(m_analyzerDoc);
        m_analyzerDoc = null;
      }
      GC.KeepAlive(this);
    }

    private void ReportStatus(string message)
    {
      if (m_statusDelegate != null && (m_statusUpdate == StatusUpdate.Delegate || m_statusUpdate == StatusUpdate.Both))
        m_statusDelegate(message);
      if (m_statusUpdate == StatusUpdate.Console || m_statusUpdate == StatusUpdate.Both)
        Console.WriteLine(message);
    }

    /// <summary>
    /// Turns the fragment lines of ProteinProperties.CalculateDigestFragments
    /// ("start,end,sequence,mass,missed cleavages", positions 1-based) into peptides of the
    /// digest's protein.
    /// </summary>
    protected List<BrimerelFisher.PepFindAlg.ProteinDigester.Peptide> ParseDigestResults(DigestParameters parameters, ProteinProperties proteinProperties, string results)
    {
      var peptides = new List<BrimerelFisher.PepFindAlg.ProteinDigester.Peptide>();
      foreach (string line in results.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
      {
        string[] fields = line.Split(',');
        if (fields.Length < 5)
          continue;

        peptides.Add(new BrimerelFisher.PepFindAlg.ProteinDigester.Peptide
        {
          StartPos = Convert.ToInt32(fields[0], CultureInfo.InvariantCulture),
          EndPos = Convert.ToInt32(fields[1], CultureInfo.InvariantCulture),
          Sequence = fields[2],
          Mass = Convert.ToDouble(fields[3], CultureInfo.InvariantCulture),
          MissedCleavages = Convert.ToInt32(fields[4], CultureInfo.InvariantCulture),
          ProteinLength = proteinProperties.ProteinLength,
          Tag = parameters.Tag
        });
      }
      return peptides;
    }

    /// <summary>
    /// Reads deamidation result files: files whose name contains "Summary" are summaries (with a
    /// header line: new format, else old), ".raw" files are listed as raw files, every other
    /// file is the data of one peptide (old format when it has the abundance widths or the time
    /// table, else new).
    /// </summary>
    public DeamidationResults ReadDeamidationResults(List<string> filenames)
    {
      var results = new DeamidationResults();
      foreach (string filename in filenames)
      {
        string name = Path.GetFileName(filename);
        if (name.EndsWith(".raw", StringComparison.OrdinalIgnoreCase))
        {
          results.ListRawFiles.Add(filename);
          continue;
        }

        if (name.IndexOf("Summary", StringComparison.OrdinalIgnoreCase) >= 0)
        {
          results.ListSummaryFiles.Add(filename);
          string firstLine = File.ReadLines(filename).FirstOrDefault(l => l.Length > 0) ?? "";
          bool newFormat = firstLine.StartsWith("Peptide,Modification,") || firstLine.StartsWith("File Number,Id,Peptide,Sequence,Modification");
          using (var reader = File.OpenText(filename))
          {
            results.ListDeamidationSummaryData.AddRange(newFormat ? ParseDeamidationSummaryFileNewFormat(reader) : ParseDeamidationSummaryFileOldFormat(reader));
          }
        }
        else
        {
          // The old peptide format carries the abundance profile and the time table; the new one
          // only the fitted peak.
          string text = File.ReadAllText(filename);
          bool oldFormat = text.Contains("Peak Width (abundance=") || text.Contains("Time,Original Peptide");
          using (var reader = new StringReader(text))
          {
            results.ListDeamidationPeptideData.Add(oldFormat ? ParseDeamidationPeptideFileOldFormat(reader) : ParseDeamidationPeptideFileNewFormat(reader));
          }
        }
      }
      return results;
    }

    /// <summary>
    /// Measures, in every result file, the deamidated (+0.984016 Da) and succinimide
    /// (-17.026549 Da) forms of each component over its time range widened by the maximum time
    /// shift, and writes the areas as DeamidationSummary.csv (old format) into folder.
    /// </summary>
    unsafe protected void QuantifyDeamidationsAllSequences(ItemIdentifier item, string folder)
    {
      var lines = new List<string>();
      string[] files = MassAnalyzerNative.ResultFiles(m_analyzerDoc);
      for (int fileNumber = 0; fileNumber < files.Length; ++fileNumber)
      {
        foreach (NativeFeature feature in MassAnalyzerNative.GetFeatures(m_analyzerDoc, fileNumber))
        {
          if (m_executionStopRequested)
            break;

          int charge = Math.Max(1, feature.Charge);
          double total = feature.Area;
          double deamidated = Area(fileNumber, feature, feature.Mz + DeamidationShift / charge);
          double succinimide = Area(fileNumber, feature, feature.Mz + SuccinimideShift / charge);
          double sum = total + deamidated + succinimide;
          Func<double, double> percent = area => sum > 0 ? 100.0 * area / sum : 0.0;
          string peptideId = String.Format(CultureInfo.InvariantCulture, "{0:F4}@{1:F2}", feature.MonoMass, feature.RetentionTime);
          lines.Add(String.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}",
            fileNumber, feature.Index, peptideId, "", total, deamidated, percent(deamidated), succinimide, percent(succinimide), 0.0, 0.0));
        }
      }
      GC.KeepAlive(this);
      File.WriteAllLines(Path.Combine(folder, "DeamidationSummary.csv"), lines);
    }

    unsafe private double Area(int fileNumber, NativeFeature feature, double mz)
    {
      double shift = 0.5;
      NativeChromatogram chromatogram = MassAnalyzerNative.GetMassChromatogram(m_analyzerDoc, fileNumber, mz, feature.StartTime - shift, feature.EndTime + shift);
      double area = 0;
      for (int ii = 1; ii < chromatogram.Times.Length; ++ii)
        area += 0.5 * (chromatogram.Intensities[ii - 1] + chromatogram.Intensities[ii]) * (chromatogram.Times[ii] - chromatogram.Times[ii - 1]);
      return area;
    }

    /// <summary>Example: "C:\r\run.raw", "Ids" at 2024-05-01 13:45:10 gives "C:\r\run_Ids_20240501_134510.raw".</summary>
    protected String TimeStampFileName(string originalFilename, string subName, DateTime dateTime)
    {
      string folder = Path.GetDirectoryName(originalFilename) ?? "";
      string name = Path.GetFileNameWithoutExtension(originalFilename);
      string extension = Path.GetExtension(originalFilename);
      string stamp = dateTime.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
      string subPart = String.IsNullOrEmpty(subName) ? "" : "_" + subName;
      return Path.Combine(folder, name + subPart + "_" + stamp + extension);
    }
  }
}
