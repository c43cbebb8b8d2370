/*
 * Wraps a natively allocated mass-analyzer document in a managed class, and adds managed helpers
 * for sequence databases, digestion and deamidation result files. The constructor allocates and
 * constructs the native document. Many instance methods then read m_analyzerDoc, return a default
 * value when it is null, call the matching MassAnalyzerNative function, and finish with
 * GC.KeepAlive(this). DigestSequences loads entries through ReadFastaDatabase or
 * ParseFastaDatabase and digests them with either ProteinProperties or a configured
 * ProteinDigester. ReadPeffDatabase also builds Modification entries whose masses and residues
 * come from AssignModificationInformation, and Dispose(true) hands the document to
 * DestroyDocument.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

using BrimerelFisher.PepFindAlg.Control;
using BrimerelFisher.PepFindAlg.ProteinDigester;

namespace AlgorithmsLayer
{
  public partial class ComponentDetection : IDisposable
  {
    /// <summary>
    /// Callback that receives status text. StatusDelegate sets it together with m_statusUpdate, and
    /// it stays null until then.
    /// </summary>
    protected Action<String> m_statusDelegate;

    /// <summary>
    /// The constructor creates both lists empty. Nothing in this class fills them.
    /// </summary>
    protected List<String> m_listAliasTags;
    protected List<int> m_listProteinNumbers;

    /// <summary>
    /// Update mode paired with m_statusDelegate. It stays Both until StatusDelegate replaces it.
    /// </summary>
    protected StatusUpdate m_statusUpdate = StatusUpdate.Both;

    /// <summary>
    /// Raw pointer to the native document. It is null when allocation returned null, and also when
    /// the constructor failed before or during Construct. The methods below that forward it to
    /// native code test it for null first.
    /// </summary>
    unsafe protected CMassAnalyzerDoc* m_analyzerDoc = null;

    /// <summary>
    /// Path of the current results file. UpdateFragmentCoverageScores saves to it and can first
    /// copy it to a file with an _orig suffix.
    /// </summary>
    protected String m_resultsFilename;
    /// <summary>
    /// Ion selection. The constructor initialises it for automatic fragment type and peptide
    /// samples.
    /// </summary>
    protected IonsUsed m_ionsUsed;

    /// <summary>
    /// These three values start at 0 in the constructor and are exposed through CurrentFileNumber
    /// and StoredResultType.
    /// </summary>
    protected int m_currentFileNumber;
    protected int m_storedType;
    protected int m_version;
    /// <summary>
    /// Set to 2000 in the constructor.
    /// </summary>
    protected int m_MaxHcpProteins;

    /// <summary>
    /// StopExecution sets this managed stop flag, and the constructor clears it.
    /// </summary>
    protected bool m_executionStopRequested;

    /// <summary>
    /// Allocates a native block, constructs the document in it, enables multithreading and sets
    /// default field values. Any exception is caught and only written to the console. The object
    /// can therefore exist partly initialised, with m_analyzerDoc null, and callers depend on the
    /// null checks in the other methods.
    /// </summary>
    public ComponentDetection()
    {
      try
      {
        unsafe
        {
          // The block size is passed unchanged. If Allocate returns null, Construct is skipped and
          // the document pointer stays null.
          CMassAnalyzerDoc* memory = (CMassAnalyzerDoc*)MassAnalyzerNative.Allocate(1584U);
          // This flag records whether Construct returned without throwing. The finally block tests
          // it to decide whether the raw allocation must be freed.
          bool constructed = false;

          try
          {
            m_analyzerDoc = (memory != null) ? MassAnalyzerNative.Construct(memory) : null;
            constructed = true;
          }
          finally
          {
            // If Construct threw, this deletes the block so it is not left allocated. The
            // exception still propagates to the outer catch.
            if (!constructed)
              MassAnalyzerNative.Delete(memory);
          }

          // Multithreading is on by default. UseMultiThreading can switch it later.
          MassAnalyzerNative.UseMultiThreading(m_analyzerDoc, true);
          m_executionStopRequested = false;

          m_currentFileNumber = 0;
          m_storedType = 0;
          m_version = 0;
          m_MaxHcpProteins = 2000;

          m_ionsUsed = new IonsUsed();
          // Automatic fragment type with peptide sample type is the starting ion configuration.
          m_ionsUsed.SetIonsUsed(FragmentType.Automatic, MassAnalyzerSampleType.Peptide);

          m_listAliasTags = new List<String>();
          m_listProteinNumbers = new List<int>();
        }
      }
      catch (Exception)
      {
        // The exception is swallowed here. Callers receive an object whose later calls fall back
        // to their no-document defaults.
        Console.WriteLine("The ComponentDetection constructor has failed!");
      }
    }

    /// <summary>
    /// Returns false when either the document or the parameters are null. Otherwise it returns the
    /// native answer for the file number, selected id and processing type, with the processing type
    /// narrowed to short.
    /// </summary>
    unsafe public bool CanDenovoSequencingBeDone(DeNovoParameters parameters)
    {
      if ((m_analyzerDoc != null) && (parameters != null))
      {
        bool success = MassAnalyzerNative.CanDenovoSequencingBeDone(m_analyzerDoc, parameters.FileNumber, parameters.SelectedId, (short)parameters.SelectedProcessingType);
        // GC.KeepAlive(this) keeps this object reachable until the native call has returned, so it
        // cannot be collected while its raw pointer is in use. The other native wrappers below
        // repeat this call for the same reason.
        GC.KeepAlive(this);
        return success;
      }
      return false;
    }

    /// <summary>
    /// Returns the pointer held in m_analyzerDoc, which may be null.
    /// </summary>
    unsafe public CMassAnalyzerDoc* CurrentDocument()
    {
      return m_analyzerDoc;
    }

    public int CurrentFileNumber()
    {
      return m_currentFileNumber;
    }

    public String CurrentResultsFilename()
    {
      return m_resultsFilename;
    }

    /// <summary>
    /// Builds a database from FastaName if set, otherwise from the SequencesStream text, otherwise
    /// digests the single Sequence in parameters. The Rule algorithm runs ProteinProperties once
    /// per entry, parses its text output, numbers proteins from 1, optionally moves oligonucleotide
    /// phosphate markers, and then fills repeat and isomer data. Any other algorithm configures a
    /// ProteinDigester with cleavage flag tables and limits, and returns its Peptides list.
    /// </summary>
    public List<BrimerelFisher.PepFindAlg.ProteinDigester.Peptide> DigestSequences(DigestParameters parameters)
    {
      var returnFragments = new List<BrimerelFisher.PepFindAlg.ProteinDigester.Peptide>();
      Database database = null;

      // FastaName takes precedence when both sources are set. If neither is set, database stays
      // null and the single-sequence branches are used.
      if (!String.IsNullOrEmpty(parameters.FastaName))
        database = ReadFastaDatabase(parameters.FastaName);
      else if (!String.IsNullOrEmpty(parameters.SequencesStream))
        database = ParseFastaDatabase(parameters.SequencesStream);

      if (parameters.SelectedAlgorithm == DigestAlgorithm.Rule)
      {
        ProteinProperties proteinProperties = new ProteinProperties();

        // Each entry is written into parameters.Sequence as a one-record FASTA text. The caller's
        // parameters object is therefore left holding the last entry, and its tag, when the loop
        // ends.
        if (database != null)
        {
          //Digest the database entries 

          for (int ii = 0; ii < database.NumberEntries; ++ii)
          {
            //Add the database header and the sequence to the parameters
            parameters.Sequence = ">" + database.Descriptions[ii] + "\r\n" + database.Sequences[ii] + "\r\n";
            // When Aliases is non-empty it is read by entry index, so it needs at least
            // NumberEntries items, in database order.
            if (parameters.Aliases.Count > 0)
              parameters.Tag = parameters.Aliases[ii];
            else
              parameters.Tag = parameters.Tag;
            // ProteinProperties returns the fragments as text. A null or empty result skips the
            // entry without adding anything.
            string results = proteinProperties.CalculateDigestFragments(parameters);

            if (!String.IsNullOrEmpty(results))
            {
              //Parse the results
              List<BrimerelFisher.PepFindAlg.ProteinDigester.Peptide> listFragments = ParseDigestResults(parameters, proteinProperties, results);

              //Add the database number to the fragments
              foreach (BrimerelFisher.PepFindAlg.ProteinDigester.Peptide fragment in listFragments)
              {
                // Protein numbers are 1-based, so the first entry (ii = 0) gets 1. This lets
                // AssignDigestTraits tell identical positions in different proteins apart.
                fragment.ProteinNumber = ii + 1;

                returnFragments.Add(fragment);
              }
            }
          }
        }
        else
        {
          //Process a single sequence
          string results = proteinProperties.CalculateDigestFragments(parameters);

          if (!String.IsNullOrEmpty(results))
          {
            //Parse the results
            List<BrimerelFisher.PepFindAlg.ProteinDigester.Peptide> listFragments = ParseDigestResults(parameters, proteinProperties, results);

            returnFragments.AddRange(listFragments);
          }
        }

        // For the None, ThreePrime and ThreePrimeCyclic types, every fragment loses a leading "p".
        // Fragments that stop before the protein end also get "-p" appended, unless the type is
        // None. Example with ThreePrime: an inner fragment "pACG" becomes "ACG-p", while a
        // fragment ending at ProteinLength becomes "ACG".
        if (parameters.IsOligoNulceotide)
        {
          // Move a bare phosphate terminus from 5' to 3' end of sequence for database search

          if (parameters.SelectedPosphateType == PhosphateType.None || parameters.SelectedPosphateType == PhosphateType.ThreePrime ||
            parameters.SelectedPosphateType == PhosphateType.ThreePrimeCyclic)
          {
            foreach (BrimerelFisher.PepFindAlg.ProteinDigester.Peptide peptide in returnFragments)
            {
              if (peptide.EndPos == peptide.ProteinLength)
                peptide.Sequence = AdjustPhosphateLocation(peptide.Sequence, false);
              else
              {
                bool bothEnds = parameters.SelectedPosphateType != PhosphateType.None;

                peptide.Sequence = AdjustPhosphateLocation(peptide.Sequence, bothEnds);
              }
            }
          }
        }

        // Repeat and isomer counts are computed over all entries together. Equal fragments from
        // different proteins therefore count toward each other.
        if (returnFragments.Count > 0)
          AssignDigestTraits(returnFragments);
      }
      else
      {
        // Set flag array

        bool[] arrayCleaveFlags = new bool[256];
        // CleavageSites must not be null. An empty string leaves every cleave flag false.
        string sites = parameters.CleavageSites;

        // Each character marks its code in the 256-slot table. For example, "KR" sets slots 75 and
        // 82 to true.
        for (int ii = 0; ii < sites.Length; ++ii)
        {
          char residue = sites[ii];

          sbyte residueCode = (sbyte)residue;

          arrayCleaveFlags[residueCode] = true;
        }

        // CleavageNoSites fills a second table in the same way, and the digester receives both.
        bool[] arrayNoCleaveFlags = new bool[256];
        string noSites = parameters.CleavageNoSites;

        for (int ii = 0; ii < noSites.Length; ++ii)
        {
          char residue = noSites[ii];

          sbyte residueCode = (sbyte)residue;

          arrayNoCleaveFlags[residueCode] = true;
        }

        // This path uses monoisotopic masses. Length and mass limits, cleavage side, missed
        // cleavages and enzyme selectivity are all copied from parameters.
        var digester = new BrimerelFisher.PepFindAlg.ProteinDigester.ProteinDigester(BrimerelFisher.PepFindAlg.ProteinDigester.MassType.Monoisotopic);

        digester.LengthLimits.Low = parameters.MinimumLength;
        digester.LengthLimits.High = parameters.MaximumLength;
        digester.MassLimits.Low = parameters.MinimumMass;
        digester.MassLimits.High = parameters.MaximumMass;

        digester.CleaveBefore = parameters.CleaveBeforeSites;
        digester.CleavageSites = arrayCleaveFlags;
        digester.CleavageNoSites = arrayNoCleaveFlags;
        digester.MissedCleavageSites = parameters.MissedCleavagesSites;
        // SelectedEnzymeSelectivity is cast directly to EnzymeSelectivity, so the two enums must
        // share numeric values.
        digester.TypeOfEnzyme = (EnzymeSelectivity)parameters.SelectedEnzymeSelectivity;

        // Digest the protein

        List<BrimerelFisher.PepFindAlg.ProteinDigester.Target> listTargets = new List<BrimerelFisher.PepFindAlg.ProteinDigester.Target>();

        // Each database entry becomes one Target holding its bare sequence and, when aliases
        // exist, the alias at the same index. Descriptions are not passed on this path.
        if (database != null)
        {
          //Digest the database entries 

          for (int ii = 0; ii < database.NumberEntries; ++ii)
          {
            //Add the database header and the sequence to the parameters

            var target = new BrimerelFisher.PepFindAlg.ProteinDigester.Target();
            target.Sequence = database.Sequences[ii];
            if (parameters.Aliases.Count > 0)
              target.Tag = parameters.Aliases[ii];

            listTargets.Add(target);
          }
        }
        else
        {
          //Process a single sequence

          var target = new BrimerelFisher.PepFindAlg.ProteinDigester.Target();
          // With no database, the Sequence and Tag from parameters form the only target.
          target.Sequence = parameters.Sequence;
          target.Tag = parameters.Tag;

          listTargets.Add(target);
        }


        // All targets are digested in one call. This path sets no protein numbers and assigns no
        // repeat or isomer data here.
        digester.DigestProteins(listTargets);

        // Get the peptides

        returnFragments = digester.Peptides;
      }


      return returnFragments;
    }

    unsafe public void ExportResultsToJson(string filename)
    {

      if (m_analyzerDoc == null)
        return;

      if (string.IsNullOrEmpty(filename))
        return;


    }

    /// <summary>
    /// Returns LTQIonTrap when no document exists. Otherwise the native model code is cast to
    /// InstrumentModel, so the two numbering schemes must match.
    /// </summary>
    unsafe public InstrumentModel GetInstrumentModel(int fileNumber)
    {
      CMassAnalyzerDoc* document = m_analyzerDoc;

      if (document == null)
        return InstrumentModel.LTQIonTrap;

      var type = MassAnalyzerNative.GetInstrumentModel(document, fileNumber);

      GC.KeepAlive(this);

      return (InstrumentModel)type;
    }

    /// <summary>
    /// Needs no document. PinPointExport computes isotope masses for the formula at the given
    /// charge and adduct, and the first entry is returned. An empty list gives 0.0.
    /// </summary>
    unsafe public double GetMassFromFormula(String formula, int charge, String adduct)
    {
      PinPointExport pinPointExport = new PinPointExport();

      List<double> results = pinPointExport.CalculateIsotopeMasses(formula, null, charge, adduct);

      if(results.Count > 0)
        return results[0];

      return 0.0;
    }

    /// <summary>
    /// Integrates the item's peak between startTime and endTime in the native document, then reads
    /// the updated result back through GetResultForItem. Without a document it returns a new, empty
    /// Feature.
    /// </summary>
    unsafe public Feature IntegratePeak(ItemIdentifier item, double startTime, double endTime)
    {
      if (m_analyzerDoc == null)
        return new Feature();

      MassAnalyzerNative.IntegratePeak(m_analyzerDoc, item.FileNumber, item.SelectedId, (short)item.SelectedProcessingType, startTime, endTime);

      GC.KeepAlive(this);

      return GetResultForItem(item);
    }

    /// <summary>
    /// Both LoadResults overloads return an empty list when there is no document. This one forwards
    /// the caller's filter; the other passes a default ResultsFilter.
    /// </summary>
    unsafe public List<Results> LoadResults(MassAnalyzerProcessingType processingType, ResultsFilter filterParameters)
    {
      CMassAnalyzerDoc* document = m_analyzerDoc;

      if (document == null)
        return new List<Results>();

      var listResults = GetResults(document, (short)processingType, filterParameters);

      return listResults;
    }

    unsafe public List<Results> LoadResults(MassAnalyzerProcessingType processingType)
    {
      if (m_analyzerDoc == null)
        return new List<Results>();

      var listResults = GetResults(m_analyzerDoc, (short)processingType, new ResultsFilter());

      return listResults;
    }

    /// <summary>
    /// Returns 0 when no document exists.
    /// </summary>
    unsafe public uint MessageID()
    {
      CMassAnalyzerDoc* document = m_analyzerDoc;

      if (document != null)
      {
        var id = MassAnalyzerNative.MessageID(document);

        GC.KeepAlive(this);

        return id;
      }

      GC.KeepAlive(this);
      return 0;
    }

    /// <summary>
    /// The native call takes the processing type before the id, unlike IntegratePeak. Without a
    /// document the result is 0.
    /// </summary>
    unsafe public float RecalibrateMonoisotopicMass(ItemIdentifier item)
    {
      if (m_analyzerDoc == null)
        return 0;

      var refinedMass = MassAnalyzerNative.RecalibrateMonoisotopicMass(m_analyzerDoc, item.FileNumber, (short)item.SelectedProcessingType, item.SelectedId);

      GC.KeepAlive(this);
      return refinedMass;
    }

    /// <summary>
    /// Builds the output folder name from Folder and ExperimentName. For example, Folder "out" and
    /// ExperimentName "Run1" give "out\Run1DeamidationResults"; with no Folder the name is the
    /// relative "Run1DeamidationResults". CreateFolder empties an existing folder first, and then
    /// every sequence is processed using a default ItemIdentifier.
    /// </summary>
    unsafe public void QuantifyDeamidations(DeamidationParameters parameters)
    {
      if (m_analyzerDoc == null)
        return;

      string folder;

      if (!String.IsNullOrEmpty(parameters.Folder))
        folder = parameters.Folder + "\\" + parameters.ExperimentName + "DeamidationResults";
      else
        folder = parameters.ExperimentName + "DeamidationResults";

      CreateFolder(folder, true);

      ItemIdentifier item = new ItemIdentifier();

      QuantifyDeamidationsAllSequences(item, folder);
    }

    /// <summary>
    /// Collects every file path directly in the folder, without recursing, and hands them to the
    /// list overload. A null or empty folder name, or a folder with no files, yields an empty
    /// DeamidationResults. Directory.GetFiles throws when the folder does not exist.
    /// </summary>
    public DeamidationResults ReadDeamidationResults(string folder)
    {
      // Open all files in the folder

      if (String.IsNullOrEmpty(folder))
        return new DeamidationResults();

      var files = System.IO.Directory.GetFiles(folder);

      int numberFiles = files.Length;

      if (numberFiles == 0)
        return new DeamidationResults();

      List<String> filenames = new List<string>(numberFiles);

      for (int ii = 0; ii < files.Length; ++ii)
      {
        filenames.Add(files[ii]);
      }

      return ReadDeamidationResults(filenames);
    }

    /// <summary>
    /// Reads a FASTA file line by line. Blank lines and lines starting with # are skipped, a &gt;
    /// line starts a new entry whose text without the &gt; goes to Descriptions, and other lines
    /// are appended to the current sequence. Contents keeps each accepted line with CRLF. Example:
    /// lines "&gt;A", "MK", "LV", "&gt;B", "GG" give Descriptions [A, B], Sequences [MKLV, GG] and
    /// NumberEntries 2.
    /// </summary>
    public Database ReadFastaDatabase(String filename)
    {
      Database database;

      if (String.IsNullOrEmpty(filename))
        return new Database();

      database = new Database();
      database.Filename = filename;

      StreamReader fileReader = File.OpenText(filename);

      String line;
      String sequence = null;
      int count = 0;

      while (!fileReader.EndOfStream)
      {
        line = fileReader.ReadLine();

        if (String.IsNullOrEmpty(line) || line.StartsWith("#"))
          continue;

        if (line.StartsWith(">"))
        {
          count++;

          database.Contents += line + "\r\n";

          database.Descriptions.Add(line.TrimStart('>'));

          // A sequence is stored only when the next header appears. A header followed by no
          // sequence lines adds a description but no sequence, so the two lists can differ in
          // length.
          if (sequence != null)
          {
            database.Sequences.Add(sequence);
            sequence = null;
          }
        }
        else
        {
          sequence += line;

          database.Contents += line + "\r\n";
        }
      }

      // Flushes the final entry, which has no following header to trigger storage.
      if (sequence != null)
        database.Sequences.Add(sequence);

      database.NumberEntries = count;

      fileReader.Close();

      return database;
    }

    /// <summary>
    /// Parses a PEFF file like ReadFastaDatabase, and also reads two header keys: \Pname for the
    /// protein name and \ModRes for modification sites. Unlike the FASTA reader it does not skip
    /// blank lines; they take the sequence branch and add nothing but a line break to Contents.
    /// Every Modification records the 1-based entry number in ProteinNumber.
    /// </summary>
    public Database ReadPeffDatabase(String filename)
    {
      if (String.IsNullOrEmpty(filename))
        return new Database();

      Database database = new Database();
      database.Filename = filename;

      StreamReader fileReader = File.OpenText(filename);

      string line;
      string sequence = null;
      int referenceNumber = 0;

      while (!fileReader.EndOfStream)
      {
        line = fileReader.ReadLine();

        if (line.StartsWith("#"))
          continue;

        if (line.StartsWith(">"))
        {
          referenceNumber++;

          database.Contents += line + "\r\n";

          database.Descriptions.Add(line.TrimStart('>'));

          if (sequence != null)
          {
            database.Sequences.Add(sequence);

            sequence = null;
          }

          int startPos, endPos;

          //Find protein names

          startPos = line.IndexOf("\\Pname");

          // The protein name is the text between the first "=(" and the first ") " after the key.
          // For example, "\Pname=(Albumin) \ModRes=..." gives "Albumin". Names only grows for
          // headers that carry the key, so it can be shorter than Descriptions.
          if (startPos > 0)
          {
            int nameStart = line.IndexOf("=(", startPos) + 2;
            endPos = line.IndexOf(") ", startPos);
            string proteinName = line.Substring(nameStart, endPos - nameStart);

            database.Names.Add(proteinName);
          }

          //Find modifications

          startPos = line.IndexOf("\\ModRes");

          // Everything after the first "=" that follows \ModRes is split on "(", and each section
          // has its closing ")" trimmed. Example: "=(12,40|Oxidation)" yields an empty section,
          // which is skipped, and then "12,40|Oxidation".
          if (startPos > 0)
          {

            string modString = line.Substring(line.IndexOf("=", startPos) + 1);
            string[] split1 = modString.Split('(');

            for (int ii = 0; ii < split1.Length; ii++)
            {
              string[] split2;
              int count;

              string modSection = split1[ii];

              if (modSection.Length < 1)
                continue;

              modSection = modSection.TrimEnd(')');

              String[] split3 = modSection.Split('|');

              // Sections are split on "|". Two parts mean positions and a name, three mean
              // positions, an accession and a name, and any other count is ignored.
              count = split3.Length;

              // Each comma-separated position yields its own Modification, looked up by name in
              // the default table. Example: "12,40|Oxidation" gives two Oxidation entries, at
              // positions 12 and 40. Convert.ToInt32 throws on a non-numeric position.
              if (count == 2)
              {
                split2 = split3[0].Split(',');

                string name = split3[1];

                for (int jj = 0; jj < split2.Length; jj++)
                {
                  string position = split2[jj];

                  if (position.Length > 0)
                  {
                    var modification = new Modification();
                    modification.Name = name;
                    modification.Position = Convert.ToInt32(position);
                    modification.ProteinNumber = referenceNumber;

                    AssignModificationInformation(modification, ModificationType.Default);

                    database.Modifications.Add(modification);
                  }
                }
              }
              else if (count == 3)
              {
                // A "MOD:" accession selects the PsiMod table and "UNIMOD:" the UniMod table, with
                // cvTerm set to the text after the colon. Any other accession keeps the Default
                // type, so the lookup uses the name and CvTerm stays null.
                var type = ModificationType.Default;

                split2 = split3[0].Split(',');     // Get the positions

                string cvTerm = null;

                if (split3[1].StartsWith("MOD:"))
                {
                  type = ModificationType.PsiMod;
                  cvTerm = split3[1].Substring(split3[1].IndexOf(":") + 1);
                }

                if (split3[1].StartsWith("UNIMOD:"))
                {
                  type = ModificationType.UniMod;
                  cvTerm = split3[1].Substring(split3[1].IndexOf(":") + 1);
                }

                string name = split3[2];      // The name

                for (int jj = 0; jj < split2.Length; jj++)
                {
                  string position = split2[jj];

                  if (position.Length > 0)
                  {
                    var modification = new Modification();
                    modification.CvTerm = cvTerm;
                    modification.Name = name;
                    modification.Position = Convert.ToInt32(position);
                    modification.ProteinNumber = referenceNumber;
                    modification.Type = 3;

                    AssignModificationInformation(modification, type);

                    database.Modifications.Add(modification);
                  }
                }
              }
            }
          }
        }
        else
        {
          sequence += line;

          database.Contents += line + "\r\n";
        }
      }

      if (sequence != null)
      {
        database.Sequences.Add(sequence);
      }

      // NumberEntries counts headers, not stored sequences.
      database.NumberEntries = referenceNumber;

      fileReader.Close();

      return database;
    }

    unsafe public void ReleaseMSFileMemory()
    {
      CMassAnalyzerDoc* document = m_analyzerDoc;

      if (document != null)
      {
        MassAnalyzerNative.ReleaseMSFileMemory(document);
      }

      GC.KeepAlive(this);
    }

    unsafe public void RemoveExternalPeptideIdentifications(int fileNumber, int type)
    {
      CMassAnalyzerDoc* document = m_analyzerDoc;

      if (document != null)
      {
        MassAnalyzerNative.RemoveExternalPeptideIdentifications(document, type);

        GC.KeepAlive(this);
      }
    }

    unsafe public void ResetMassAnalyzerDocument()
    {
      CMassAnalyzerDoc* document = m_analyzerDoc;

      if (document != null)
      {
        MassAnalyzerNative.ResetMassAnalyzerDocument(document);

        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// The sample type is passed to native code as its integer value.
    /// </summary>
    unsafe public void SetParametersForSampleType(MassAnalyzerSampleType sampleType)
    {
      CMassAnalyzerDoc* document = m_analyzerDoc;

      if (document != null)
      {
        MassAnalyzerNative.SetParametersForSampleType(document, (int)sampleType);

        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Stores the callback and the update mode. Passing null clears the callback.
    /// </summary>
    public void StatusDelegate(Action<String> statusDelegate, StatusUpdate statusUpdate)
    {
      m_statusDelegate = statusDelegate;

      m_statusUpdate = statusUpdate;
    }

    /// <summary>
    /// The managed flag is set before the native stop request, so it is set even when no document
    /// exists.
    /// </summary>
    unsafe public void StopExecution()
    {
      m_executionStopRequested = true;

      CMassAnalyzerDoc* document = m_analyzerDoc;

      if (document != null)
      {
        MassAnalyzerNative.StopExecution(document);
      }

      GC.KeepAlive(this);
    }

    public int StoredResultType()
    {
      return m_storedType;
    }

    /// <summary>
    /// Recomputes fragment coverage scores in the native document and then rewrites
    /// m_resultsFilename through SaveResultsFile. When saveOriginalFile is true, the existing file
    /// is first copied beside itself with an _orig suffix, overwriting any earlier copy; null
    /// counts as false. Nothing happens without a document.
    /// </summary>
    unsafe public void UpdateFragmentCoverageScores(bool? saveOriginalFile = null)
    {
      CMassAnalyzerDoc* document = m_analyzerDoc;

      if (document != null)
      {
        MassAnalyzerNative.UpdateFragmentCoverageScores(document, 0);

        if (saveOriginalFile == true)
        {
          // ChangeExtension with an empty string leaves a trailing period, which TrimEnd removes.
          // So "run.pmf" becomes "run" and then "run_orig.pmf".
          string filename = Path.ChangeExtension(m_resultsFilename, "");
          filename = filename.TrimEnd('.');
          filename = filename + "_orig.pmf";

          File.Copy(m_resultsFilename, filename, true);
        }

        SaveResultsFile(m_resultsFilename);

        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Configures one PinPointExport with the mass range and isotope count, with
    /// unspecified-modification reporting off, then expands each input peptide into new targets.
    /// Inputs with no sequence, or with a non-zero isotope number, are skipped. Null or empty input
    /// returns an empty list.
    /// </summary>
    unsafe public List<PeptideInfo> UpdatePeptideTargets(List<PeptideInfo> listTargets, PeptideTargetParameters parameters)
    {
      if ((listTargets == null) || (listTargets.Count == 0))
        return new List<PeptideInfo>();

      PinPointExport pinPointExport = new PinPointExport();

      pinPointExport.MassRange(parameters.LowMass, parameters.HighMass);
      pinPointExport.NumberOfIsotopes(parameters.NumberIsotopes);
      pinPointExport.ReportUnspecifiedModifications(false);

      List<PeptideInfo> listNewTargets = new List<PeptideInfo>();

      foreach (PeptideInfo component in listTargets)
      {
        if (String.IsNullOrEmpty(component.Sequence()))
          continue;

        if (component.IsotopeNumber() != 0)
          continue;

        // When both charge bounds are positive, the peptide is expanded once per charge; for
        // example, 2 to 4 gives three calls. SetCharge changes the caller's object, which is left
        // at HighCharge. Otherwise the peptide's existing charge is used.
        if ((parameters.LowCharge > 0) && (parameters.HighCharge > 0))
        {
          for (int charge = parameters.LowCharge; charge <= parameters.HighCharge; charge++)
          {
            component.SetCharge((short)charge);

            List<PeptideInfo> listComponent = pinPointExport.UpdatePeptideTargets(component);

            if ((listComponent != null) && (listComponent.Count > 0))
            {
              listNewTargets.AddRange(listComponent);
            }
          }
        }
        else
        {
          List<PeptideInfo> listComponent = pinPointExport.UpdatePeptideTargets(component);

          if ((listComponent != null) && (listComponent.Count > 0))
          {
            listNewTargets.AddRange(listComponent);
          }
        }
      }

      return listNewTargets;
    }

    unsafe public void UseMultiThreading([MarshalAs(UnmanagedType.U1)] bool useMultiThreding)
    {
      CMassAnalyzerDoc* document = m_analyzerDoc;

      if (document != null)
      {
        MassAnalyzerNative.UseMultiThreading(document, useMultiThreding);
      }

      GC.KeepAlive(this);
    }

    unsafe public void ValidatePeptideIds(int type, int fileNumber)
    {
      CMassAnalyzerDoc* document = m_analyzerDoc;

      if (document != null)
      {
        MassAnalyzerNative.ValidatePeptideIds(document, type, fileNumber);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Drops one leading lowercase "p" and, when bothEnds is set, appends "-p". For example,
    /// ("pGAU", true) gives "GAU-p", and ("GAU", false) is returned unchanged.
    /// </summary>
    protected String AdjustPhosphateLocation(string sequence, bool bothEnds)
    {
      String newSequence = sequence;

      if ((sequence.StartsWith("p")))
      {
        newSequence = sequence.Substring(1);
      }

      if (bothEnds)
      {
        newSequence = newSequence + "-p";
      }

      return newSequence;
    }

    /// <summary>
    /// Makes two passes over all fragments, each comparing every pair. The first pass sets
    /// RepeatCount and IsomerCount, the second assigns IsomerGroup numbers. Fragments match when
    /// their lengths and their masses rounded to 4 decimals are equal. A fragment is never matched
    /// with one that has the same start, end and protein number.
    /// </summary>
    protected void AssignDigestTraits(List<BrimerelFisher.PepFindAlg.ProteinDigester.Peptide> listFragments)
    {
      if (listFragments.Count > 0)
      {
        foreach (BrimerelFisher.PepFindAlg.ProteinDigester.Peptide fragmentOne in listFragments)
        {
          List<String> listSequences = new List<string>();

          Double massOne = System.Math.Round(fragmentOne.Mass, 4);
          string sequenceOne = fragmentOne.Sequence.Trim(' ');

          listSequences.Add(sequenceOne);

          // Find the number of repeat sequences

          foreach (var fragmentTwo in listFragments)
          {
            if ((fragmentOne.Length != fragmentTwo.Length) || (massOne != System.Math.Round(fragmentTwo.Mass, 4)))
              continue;

            if ((fragmentOne.StartPos == fragmentTwo.StartPos) && (fragmentOne.EndPos == fragmentTwo.EndPos) && (fragmentOne.ProteinNumber == fragmentTwo.ProteinNumber))
              continue;

            String sequenceCandidate = fragmentTwo.Sequence.Trim(' ');

            if (sequenceOne == sequenceCandidate)
            {
              // An identical sequence at another place or in another protein adds one repeat. The
              // count builds on whatever RepeatCount the fragment already carries.
              fragmentOne.RepeatCount = fragmentOne.RepeatCount + 1;
            }
            else if ((sequenceOne.Length == sequenceCandidate.Length) && (listSequences.Contains(sequenceCandidate) == false))
            {
              // A different sequence of the same length and rounded mass is an isomer.
              // listSequences is seeded with the fragment's own sequence and keeps each distinct
              // string once.
              listSequences.Add(sequenceCandidate);
            }
          }

          // IsomerCount includes the fragment itself, so a fragment with no isomers gets 1.
          // Example: for "AB" with an equal-mass "BA" and a second "AB" elsewhere, the first "AB"
          // gains one repeat and gets IsomerCount 2.
          fragmentOne.IsomerCount = listSequences.Count;
        }

        // Groups are numbered from 1 in list order. A value of 0 means ungrouped, so this pass
        // expects IsomerGroup to start at 0.
        int group = 1;

        foreach (var fragmentOne in listFragments)
        {
          // Find Isomer Groups

          if (fragmentOne.IsomerGroup == 0)
          {
            fragmentOne.IsomerGroup = group;
            group++;
          }

          foreach (var fragmentTwo in listFragments)
          {
            // Fragments that already have a group keep it, so each fragment joins the first leader
            // in list order that matches it.
            if (fragmentTwo.IsomerGroup > 0)
              continue;

            if (fragmentOne.Length != fragmentTwo.Length)
              continue;

            if (System.Math.Round(fragmentOne.Mass, 4) != System.Math.Round(fragmentTwo.Mass, 4))
              continue;

            if ((fragmentOne.StartPos == fragmentTwo.StartPos) && (fragmentOne.EndPos == fragmentTwo.EndPos) && (fragmentOne.ProteinNumber == fragmentTwo.ProteinNumber))
              continue;

            // Sequence text is not compared here, so repeats and isomers alike join the leader's
            // group.
            fragmentTwo.IsomerGroup = fragmentOne.IsomerGroup;
          }
        }
      }
    }

    /// <summary>
    /// Fills Mass and Residues from fixed tables. PsiMod and UniMod use tables keyed by CvTerm;
    /// every other type matches Name exactly, including case. Unknown keys leave both fields
    /// untouched. One modification can map to different residues in different tables: the default
    /// "Oxidation" gives "MQ", while UniMod "35" gives "MQKP".
    /// </summary>
    protected void AssignModificationInformation(Modification modification, ModificationType type)
    {
      if (type == ModificationType.PsiMod)
      {
        // PsiMod keys are the text after "MOD:", compared as strings, so leading zeros must match.
        if (modification.CvTerm == "01941")
        {
          modification.Mass = -18.010565;       // H2O Loss
          modification.Residues = "DE";
        }
        else if (modification.CvTerm == "01624")
        {
          modification.Mass = -17.026549;       // NH3 Loss
          modification.Residues = "NQ";
        }
        else if (modification.CvTerm == "00093")
        {
          modification.Mass = -0.984016;      // Amidation
          modification.Residues = "DE";
        }
        else if (modification.CvTerm == "00094")
        {
          modification.Mass = -0.984016;      // Amidation
          modification.Residues = "DE";
        }
        else if (modification.CvTerm == "00565")
        {
          modification.Mass = 0.984016;
          modification.Residues = "N";
        }
        else if (modification.CvTerm == "00719")
        {
          modification.Mass = 15.994915;
          modification.Residues = "MQ";
        }
        else if (modification.CvTerm == "00036")
        {
          modification.Mass = 15.994915;
          modification.Residues = "KP";
        }
        else if (modification.CvTerm == "00037")
        {
          modification.Mass = 15.994915;
          modification.Residues = "KP";
        }
        else if (modification.CvTerm == "01221")
        {
          modification.Mass = 27.994915;
          modification.Residues = "ST";
        }
        else if (modification.CvTerm == "01222")
        {
          modification.Mass = 27.994915;
          modification.Residues = "ST";
        }
        else if (modification.CvTerm == "00256")
        {
          modification.Mass = 31.989829;
          modification.Residues = "MW";
        }
        else if (modification.CvTerm == "00723")
        {
          modification.Mass = 42.010565;
          modification.Residues = "K";
        }
        else if (modification.CvTerm == "00430")
        {
          modification.Mass = 42.04695; // Trimethylation
          modification.Residues = "K";
        }
        else if (modification.CvTerm == "01678")
        {
          modification.Mass = 43.005814; // Carbamylation
          modification.Residues = "K";
        }
        else if (modification.CvTerm == "01060")
        {
          modification.Mass = 57.021464; // Carbamidomethylation
          modification.Residues = "C";
        }
        else if (modification.CvTerm == "01061")
        {
          modification.Mass = 58.005479; // Carboxymethylation
          modification.Residues = "C";
        }
        else if (modification.CvTerm == "00181")
        {
          modification.Mass = 79.956815; // Sulfation
          modification.Residues = "Y";
        }
        else if (modification.CvTerm == "00046")
        {
          modification.Mass = 79.966331; // Phosphorylation
          modification.Residues = "STY";
        }
        else if (modification.CvTerm == "00047")
        {
          modification.Mass = 79.966331; // Phosphorylation
          modification.Residues = "STY";
        }
        else if (modification.CvTerm == "00048")
        {
          modification.Mass = 79.966331; // Phosphorylation
          modification.Residues = "STY";
        }
        else if (modification.CvTerm == "00165")
        {
          modification.Mass = 162.052823; // Mannosylation
          modification.Residues = "SW";
        }
        else if (modification.CvTerm == "00810")
        {
          modification.Mass = 162.052823;
          modification.Residues = "SW";
        }
        else if (modification.CvTerm == "00433")
        {
          modification.Mass = 162.052823; // Glycation
          modification.Residues = "K";
        }
      }
      else if (type == ModificationType.UniMod)
      {
        // UniMod keys are the text after "UNIMOD:", also compared as strings.
        if (modification.CvTerm == "553")
        {
          modification.Mass = -43.989829;       // Decarboxylation
          modification.Residues = "D";
        }
        else if (modification.CvTerm == "23")
        {
          modification.Mass = -18.010565;       // H2O Loss
          modification.Residues = "DE";
        }
        else if (modification.CvTerm == "385")
        {
          modification.Mass = -17.026549;       // NH3 Loss
          modification.Residues = "NQ";
        }
        else if (modification.CvTerm == "2")
        {
          modification.Mass = -0.984016;      // Amidation
          modification.Residues = "DE";
        }
        else if (modification.CvTerm == "7")
        {
          modification.Mass = 0.984016;       // Deamidation
          modification.Residues = "N";
        }
        else if (modification.CvTerm == "34")
        {
          modification.Mass = 14.01565;       // Methylation
          modification.Residues = "KR";
        }
        else if (modification.CvTerm == "35")
        {
          modification.Mass = 15.994915;      // Hydroxylation or Oxidation
          modification.Residues = "MQKP";
        }
        else if (modification.CvTerm == "122")
        {
          modification.Mass = 27.994915;      // Formylation
          modification.Residues = "ST";
        }
        else if (modification.CvTerm == "36")
        {
          modification.Mass = 28.0313;       // Dimethylation
          modification.Residues = "K";
        }
        else if (modification.CvTerm == "425")
        {
          modification.Mass = 31.989829;      // Double Oxidation
          modification.Residues = "MW";
        }
        else if (modification.CvTerm == "1")
        {
          modification.Mass = 42.010565;      // Acetylation
          modification.Residues = "K";
        }
        else if (modification.CvTerm == "37")
        {
          modification.Mass = 42.04695;       // Trimethylation
          modification.Residues = "K";
        }
        else if (modification.CvTerm == "5")
        {
          modification.Mass = 43.005814;       // Carbamylation
          modification.Residues = "K";
        }
        else if (modification.CvTerm == "4")
        {
          modification.Mass = 57.021464;       // Carbamidomethylation
          modification.Residues = "C";
        }
        else if (modification.CvTerm == "6")
        {
          modification.Mass = 58.005479;       // Carboxymethylation
          modification.Residues = "C";
        }
        else if (modification.CvTerm == "312")
        {
          modification.Mass = 119.004099;       // Cysteinylation
          modification.Residues = "C";
        }
        else if (modification.CvTerm == "21")
        {
          modification.Mass = 79.966331;        // Phosphorylation
          modification.Residues = "STY";
        }
        else if (modification.CvTerm == "40")
        {
          modification.Mass = 79.956815;        // Sulfation
          modification.Residues = "Y";
        }
        else if (modification.CvTerm == "41")
        {
          modification.Mass = 162.052823;       // Hexose (usually Glycation)
          modification.Residues = "SWK";
        }
        else if (modification.CvTerm == "55")
        {
          modification.Mass = 305.06816;        // Glutathionylation
          modification.Residues = "C";
        }
      }
      else
      {
        // Name matching is exact, including spacing and case, so "H2O loss" needs the lowercase l.
        if (modification.Name == "Decarboxylation")
        {
          modification.Mass = -43.989829;
          modification.Residues = "D";
        }
        if (modification.Name == "H2O loss")
        {
          modification.Mass = -18.010565;
          modification.Residues = "DE";
        }
        else if (modification.Name == "NH3 loss")
        {
          modification.Mass = -17.026549;
          modification.Residues = "NQ";
        }
        else if (modification.Name == "Amidation")
        {
          modification.Mass = -0.984016;      // Amidation
          modification.Residues = "DE";
        }
        else if (modification.Name == "Deamidation")
        {
          modification.Mass = 0.984016;
          modification.Residues = "N";
        }
        else if (modification.Name == "Methylation")
        {
          modification.Mass = 14.01565;
          modification.Residues = "KR";
        }
        else if (modification.Name == "Hydroxylation")
        {
          modification.Mass = 15.994915;
          modification.Residues = "KP";
        }
        else if (modification.Name == "Oxidation")
        {
          modification.Mass = 15.994915;
          modification.Residues = "MQ";
        }
        else if (modification.Name == "Formylation")
        {
          modification.Mass = 27.994915;
          modification.Residues = "ST";
        }
        else if (modification.Name == "Dimethylation")
        {
          modification.Mass = 28.0313;
          modification.Residues = "K";
        }
        else if (modification.Name == "Double Oxidation")
        {
          modification.Mass = 31.989829;
          modification.Residues = "MW";
        }
        else if (modification.Name == "Acetylation")
        {
          modification.Mass = 42.010565;
          modification.Residues = "K";
        }
        else if (modification.Name == "Trimethylation")
        {
          modification.Mass = 42.04695;
          modification.Residues = "K";
        }
        else if (modification.Name == "Carbamylation")
        {
          modification.Mass = 43.005814;
          modification.Residues = "K";
        }
        else if (modification.Name == "Carbamidomethylation")
        {
          modification.Mass = 57.021464;
          modification.Residues = "C";
        }
        else if (modification.Name == "Carboxymethylation")
        {
          modification.Mass = 58.005479;
          modification.Residues = "C";
        }
        else if (modification.Name == "Cysteaminylation")
        {
          modification.Mass = 75.01427;
          modification.Residues = "C";
        }
        else if (modification.Name == "Phosphorylation")
        {
          modification.Mass = 79.966331;
          modification.Residues = "STY";
        }
        else if (modification.Name == "Sulfation")
        {
          modification.Mass = 79.956815;
          modification.Residues = "Y";
        }
        else if (modification.Name == "Cysteinylation")
        {
          modification.Mass = 119.004099;
          modification.Residues = "C";
        }
        else if (modification.Name == "Glycation")
        {
          modification.Mass = 162.052823; // Glycation
          modification.Residues = "K";
        }
        else if (modification.Name == "Mannosylation")
        {
          modification.Mass = 162.052823;
          modification.Residues = "SW";
        }
        else if (modification.Name == "Glutathionylation")
        {
          modification.Mass = 305.06816;
          modification.Residues = "C";
        }
      }
    }

    /// <summary>
    /// Returns the error in parts per million relative to the expected mass. Observed 1000.001
    /// against expected 1000.0 gives 1.0. An expected mass of 0 produces infinity or NaN.
    /// </summary>
    protected double CalculateDeltaMass(double observedMass, double expectedMass)
    {
      return ((observedMass - expectedMass) / expectedMass) * 1.0e6;
    }

    /// <summary>
    /// Returns the native value, or 0 when no document exists.
    /// </summary>
    unsafe protected int CalculateSignalToNoise()
    {
      CMassAnalyzerDoc* document = m_analyzerDoc;

      if (document == null)
        return 0;

      var defaultNumToAverage = MassAnalyzerNative.CalculateSignalToNoise(document);

      GC.KeepAlive(this);

      return defaultNumToAverage;
    }

    /// <summary>
    /// Ensures the residues appear in parentheses after the name with no space before them. With
    /// residues "STY": "Phospho" becomes "Phospho(STY)", "Phospho (STY)" becomes "Phospho(STY)",
    /// and "Phospho(STY)" is returned unchanged. Only one space is removed. A null or empty name or
    /// residues string returns name as given.
    /// </summary>
    protected string CheckModificationName(string name, string residues)
    {
      if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(residues))
      {

        int startPos;
        string residueName = "(" + residues + ")";

        var indexResidues = name.IndexOf(residueName);

        if (indexResidues < 0)
          return name + residueName;    // The residues are missing, so add them.

        // The residues are already present, so remove the space in front of them

        if (indexResidues > 0)
        {
          startPos = indexResidues - 1;

          if (name[startPos] == ' ')
            return name.Remove(startPos, 1);
        }

        return name;
      }

      return name;
    }

    /// <summary>
    /// For each blank component, scans the sample components. The blank component is added to
    /// ConsolidatedResults when some sample lies within timeTolerance in retention time and matches
    /// within massTolerance, either by monoisotopic mass or by mass with equal charge. Each blank
    /// is added at most once. If either input list is empty, nothing is added.
    /// </summary>
    protected void ConsolidateLists(InclusionExclusionResults results, double massTolerance, double timeTolerance)
    {
      if ((results.SampleResults.Count == 0) || (results.BlankResults.Count == 0))
        return;

      foreach (InclusionExclusionComponent blankComponenet in results.BlankResults)
      {
        bool found = false;

        foreach (InclusionExclusionComponent sampleComponent in results.SampleResults)
        {
          var blankRetentionTime = blankComponenet.RetentionTime;

          if (Math.Abs((float)(blankRetentionTime - sampleComponent.RetentionTime)) < timeTolerance)
          {
            if (Math.Abs(blankComponenet.MonoisotopicMass - sampleComponent.MonoisotopicMass) < massTolerance)
              found = true;
            else if ((Math.Abs(blankComponenet.Mass - sampleComponent.Mass) < massTolerance) && (blankComponenet.Charge == sampleComponent.Charge))
              found = true;
          }

          // The scan for one blank stops after the first sample whose EndTime exceeds the blank's
          // EndTime plus timeTolerance. Samples are assumed ordered by time, and the sample that
          // stops the scan has already been tested.
          var sampleEndTime = sampleComponent.EndTime;

          if (sampleEndTime > (blankComponenet.EndTime + timeTolerance))
            break;
        }

        if (found)
          results.ConsolidatedResults.Add(blankComponenet);
      }
    }

    /// <summary>
    /// When the folder exists and deleteOldFiles is set, deletes the files in it, but not
    /// subfolders. CreateDirectory then creates the folder if it is missing. A null or empty name
    /// returns at once. Any failure, including the "Unable to create" exception thrown inside, is
    /// replaced by one general exception naming the folder.
    /// </summary>
    protected void CreateFolder(String folder, [MarshalAs(UnmanagedType.U1)] bool deleteOldFiles)
    {
      try
      {
        bool success;

        if (String.IsNullOrEmpty(folder))
          return;

        // Create the directory if it does not exist

        success = Directory.Exists(folder);

        if ((success == true) && deleteOldFiles)
        {
          // delete all files in the folder

          var files = System.IO.Directory.GetFiles(folder);

          for (int ii = 0; ii < files.Length; ++ii)
          {
            File.Delete(files[ii]);
          }
        }

        var info = Directory.CreateDirectory(folder);

        success = info.Exists;

        if (!success)
          throw new Exception($"Unable to create the directory - {folder}");
      }
      catch (Exception)
      {
        throw new Exception($"Problem setting up the folder for the deamidation results - {folder}");
      }
    }

    /// <summary>
    /// Splits on carriage returns only, so CRLF text leaves a leading "\n" on every piece after the
    /// first, and a trailing "\r" gives an empty last item. Empty input returns an empty list, and
    /// null input throws on Length.
    /// </summary>
    protected List<String> GetPeptides(string peptideId)
    {

      if (peptideId.Length == 0)
        return new List<String>();

      var listResults = new List<String>();

      String separators = "\r";

      String[] arrayPeptideIds = peptideId.Split(separators.ToCharArray());

      for (int ii = 0; ii < arrayPeptideIds.Length; ++ii)
      {
        listResults.Add(arrayPeptideIds[ii]);
      }

      return listResults;
    }

    protected DeamidationPeptideData ParseDeamidationPeptideFileNewFormat(TextReader file)
    {
      DeamidationPeptideData DeamidationPeptideData = new DeamidationPeptideData();

      string line;

      // First line contains the peptide identification

      /*
      Peptide Id = (794) LC exposed ME=(LLDLVDGTLRST(44)SYNK), Mod=+43.005814(1)
      */

      line = file.ReadLine();

      if (line != null)
      {
        DeamidationPeptideData.PeptideId = line;

        // The charge is the one character just before "+)"; for example, "(2+)" gives 2. Only that
        // single digit is read.
        if (line.Contains("+)"))
        {
          int index = line.IndexOf("+)") - 1;
          String chargeString = line.Substring(index, 1);

          DeamidationPeptideData.Charge = Convert.ToInt32(chargeString);
        }
      }

      // The following lines hold multiple sections of information

      line = file.ReadLine();

      while (line != null)
      {
        /*
        
        Chromatographic Peak
        Peak Width,1.3441 min.
        Width-Abundance Factor,0.0658
        Peak Tailing,0.4144 min.
        Tailing-Abundance Factor,0.704
        MS Peak Width,0.0010 Da
        Sigma t,0.4662 min.
        M0 (a),3940663.7
        M1 (b),1016666.4
        Baseline,0

        Fit To Skew Normal
        M2 (c),0.590769742192657
        M3 (d),2.06605024285881
        Chi-sq,8.66439056765385E-03

        */

        if (line.StartsWith("Number of Deamidation"))
        {
          string[] split1 = line.Split('=');

          // Number of Deamidation=0

          if (split1.Length == 2)
            DeamidationPeptideData.NumberDeamidation = Convert.ToInt32(split1[1]);
        }

        if (line.StartsWith("Number of Succinimide"))
        {
          string[] split1 = line.Split('=');

          // Number of Succinimide=0

          if (split1.Length == 2)
            DeamidationPeptideData.NumberSuccinmide = Convert.ToInt32(split1[1]);
        }

        if (line.StartsWith("Number of Iso-Asp"))
        {
          string[] split1 = line.Split('=');

          // Number of Iso-Asp=0

          if (split1.Length == 2)
            DeamidationPeptideData.NumberIsoAsp = Convert.ToInt32(split1[1]);
        }

        // Only the number before the first space is kept, so "0.4144 min." gives 0.4144.
        if (line.StartsWith("Peak Width"))
        {
          string[] split1 = line.Split(',');

          // Peak Width,0.0068 Min

          if (split1.Length == 2)
            DeamidationPeptideData.PeakWidth = Convert.ToDouble(split1[1].Trim().Split(' ')[0]);
        }

        if (line.StartsWith("Width-Abundance Factor"))
        {
          string[] split1 = line.Split(',');

          // Width-Abundance Factor,0.0075

          if (split1.Length == 2)
            DeamidationPeptideData.WidthFactor = Convert.ToDouble(split1[1]);
        }

        if (line.StartsWith("Peak Tailing"))
        {
          string[] split1 = line.Split(',');

          // Peak Tailing,0.0208 Min

          if (split1.Length == 2)
            DeamidationPeptideData.PeakTailing = Convert.ToDouble(split1[1].Trim().Split(' ')[0]);
        }

        if (line.StartsWith("Tailing-Abundance Factor"))
        {
          string[] split1 = line.Split(',');

          // Tailing-Abundance Factor,0.7682

          if (split1.Length == 2)
            DeamidationPeptideData.TailingFactor = Convert.ToDouble(split1[1]);
        }

        if (line.StartsWith("MS Peak Width"))
        {
          string[] split1 = line.Split(',');

          // MS Peak Width,0.0221 Da

          if (split1.Length == 2)
          {
            string str = split1[1];
            string numberText = str;

            // A trailing " Da" is removed, so "0.0010 Da" gives 0.0010.
            if (str.Contains(" Da"))
            {
              numberText = split1[1].Replace(" Da", "");
            }
            DeamidationPeptideData.PeakWidthMs = Convert.ToDouble(numberText);
          }
        }

        if (line.StartsWith("Baseline"))
        {
          string[] split1 = line.Split(',');

          // Baseline,0

          if (split1.Length == 2)
            DeamidationPeptideData.Baseline = Convert.ToDouble(split1[1]);
        }

        line = file.ReadLine();
      }

      return DeamidationPeptideData;
    }

    /// <summary>
    /// Handles the first line as the new format does. It also reads retention time, abundance and
    /// relative abundance rows, mass shift, chi-square and a trailing time table. Peak width here
    /// comes only from the "Peak Width (abundance=0)" line.
    /// </summary>
    protected DeamidationPeptideData ParseDeamidationPeptideFileOldFormat(TextReader file)
    {
      DeamidationPeptideData DeamidationPeptideData = new DeamidationPeptideData();

      string line;

      // First line contains the peptide identification

      /*
      Peptide Id = (794) LC exposed ME=(LLDLVDGTLRST(44)SYNK), Mod=+43.005814(1)
      */

      line = file.ReadLine();

      if (line != null)
      {
        DeamidationPeptideData.PeptideId = line;

        if (line.Contains("+)"))
        {
          int index = line.IndexOf("+)") - 1;
          String chargeString = line.Substring(index, 1);

          DeamidationPeptideData.Charge = Convert.ToInt32(chargeString);
        }
      }

      // The following lines hold multiple sections of information

      line = file.ReadLine();

      while (line != null)
      {
        /*

        Chromatographic Peak
        Peak Width (abundance=0),0.0256 min.
        Peak Width (abundance=.607),0.0086 min.
        Peak Tailing,0.0030 min.
        Width-Abundance Factor,0.1066
        Mass Shift,0.0025 Da.
        MS Peak Width,0.0030 Da.
        Sigma t,0.0108 min.
        Baseline,0
        Skewness 0.0550435
        Excess Kurtosis 26.1379

        Isotopic Abundance Profile,Normalized to account for deconvolution noise
        Isolated Species,Total Signal,0 M+1,1 M+1,2 M+1,3 M+1,4 M+1,5 M+1
        Abundance,41142745,26437059,9809834,4030116,739632,125501,,
        Rel. Abundance,100%,64.26%,23.84%,9.80%,1.80%,0.30%,,

        Fit To Skew Normal
        M2 (c),0.0010956
        M3 (d),5.1664
        Chi-sq,0.00160169

        Time,Original Peptide,Dethiomethylation,Deamidation,Deamidation,Oxidation,Succinimide,Isoaspartylation,Chi^2
        13.51,0,0,0,0,0,0,0,
        13.52,0,0,0,0,0,0,0,
        13.53,0,0,0,0,0,0,0,
        13.54,2049,0,26,0,24,257,54,0.001194453
        13.55,4727,20,70,20,50,447,147,0.001211249
        13.56,8994,29,147,39,100,871,242,0.001243940

        */

        if (line.StartsWith("Number of Deamidation"))
        {
          string[] split1 = line.Split('=');

          // Number of Deamidation=0

          if (split1.Length == 2)
            DeamidationPeptideData.NumberDeamidation = Convert.ToInt32(split1[1]);
        }

        if (line.StartsWith("Number of Succinimide"))
        {
          string[] split1 = line.Split('=');

          // Number of Succinimide=0

          if (split1.Length == 2)
            DeamidationPeptideData.NumberSuccinmide = Convert.ToInt32(split1[1]);
        }

        if (line.StartsWith("Number of Iso-Asp"))
        {
          string[] split1 = line.Split('=');

          // Number of Iso-Asp=0

          if (split1.Length == 2)
            DeamidationPeptideData.NumberIsoAsp = Convert.ToInt32(split1[1]);
        }

        // Fields 1 to 5 are stored as five values, and an empty fifth field becomes 0. Lines with
        // fewer than six fields are skipped.
        if (line.StartsWith("Retention Time"))
        {
          string[] split1 = line.Split(',');

          // Retention Time, 13.53, 13.93, 29.93, 31.53, 32.72

          if (split1.Length >= 6)
          {
            DeamidationPeptideData.RetentionTimes.Add(Convert.ToDouble(split1[1]));
            DeamidationPeptideData.RetentionTimes.Add(Convert.ToDouble(split1[2]));
            DeamidationPeptideData.RetentionTimes.Add(Convert.ToDouble(split1[3]));
            DeamidationPeptideData.RetentionTimes.Add(Convert.ToDouble(split1[4]));

            double d5;

            if (String.IsNullOrEmpty(split1[5]))
              d5 = 0;
            else
              d5 = Convert.ToDouble(split1[5]);

            DeamidationPeptideData.RetentionTimes.Add(d5);
          }
        }

        // "Rel. Abundance" does not start with "Abundance", so the two rows never collide. From
        // the sample row, 41142745 to 739632 are kept and 125501, the sixth value, is not.
        if (line.StartsWith("Abundance"))
        {
          string[] split1 = line.Split(',');

          // Abundance,41142745,26437059,9809834,4030116,739632,125501,,

          if (split1.Length >= 6)
          {
            DeamidationPeptideData.Abundances.Add(Convert.ToDouble(split1[1]));
            DeamidationPeptideData.Abundances.Add(Convert.ToDouble(split1[2]));
            DeamidationPeptideData.Abundances.Add(Convert.ToDouble(split1[3]));
            DeamidationPeptideData.Abundances.Add(Convert.ToDouble(split1[4]));

            double d5;

            if (String.IsNullOrEmpty(split1[5]))
              d5 = 0;
            else
              d5 = Convert.ToDouble(split1[5]);

            DeamidationPeptideData.Abundances.Add(d5);
          }
        }

        // Percent signs are stripped, so "64.26%" is stored as 64.26.
        if (line.StartsWith("Rel. Abundance"))
        {
          string[] split1 = line.Split(',');

          // Rel. Abundance,100%,64.26%,23.84%,9.80%,1.80%,0.30%,,

          if (split1.Length >= 6)
          {
            DeamidationPeptideData.RelativeAbundances.Add(Convert.ToDouble(split1[1].Replace("%", "")));
            DeamidationPeptideData.RelativeAbundances.Add(Convert.ToDouble(split1[2].Replace("%", "")));
            DeamidationPeptideData.RelativeAbundances.Add(Convert.ToDouble(split1[3].Replace("%", "")));
            DeamidationPeptideData.RelativeAbundances.Add(Convert.ToDouble(split1[4].Replace("%", "")));

            double d5;

            if (String.IsNullOrEmpty(split1[5]))
              d5 = 0;
            else
              d5 = Convert.ToDouble(split1[5].Replace("%", ""));

            DeamidationPeptideData.RelativeAbundances.Add(d5);
          }
        }

        if (line.StartsWith("Peak Width (abundance=0)"))
        {
          string[] split1 = line.Split(',');

          // Peak Width (abundance=0),0.0256 min.

          if (split1.Length == 2)
            DeamidationPeptideData.PeakWidth = Convert.ToDouble(split1[1].Trim().Split(' ')[0]);
        }

        if (line.StartsWith("Peak Tailing"))
        {
          string[] split1 = line.Split(',');

          // Peak Tailing,0.0030 min.

          if (split1.Length == 2)
            DeamidationPeptideData.PeakTailing = Convert.ToDouble(split1[1].Trim().Split(' ')[0]);
        }

        if (line.StartsWith("Width-Abundance Factor"))
        {
          string[] split1 = line.Split(',');

          // Width-Abundance Factor,0.1066

          if (split1.Length == 2)
            DeamidationPeptideData.WidthFactor = Convert.ToDouble(split1[1]);
        }

        if (line.StartsWith("Mass Shift"))
        {
          string[] split1 = line.Split(',');

          // Mass Shift, 0.0025 Da.

          if (split1.Length == 2)
          {
            string str = split1[1];
            string numberText = str;

            if (str.Contains(" Da"))
            {
              // Both " Da" and a trailing period are removed, so "0.0025 Da." gives 0.0025.
              numberText = split1[1].Replace(" Da", "").TrimEnd('.');
            }
            DeamidationPeptideData.MassShift = Convert.ToDouble(numberText);
          }
        }

        if (line.StartsWith("MS Peak Width"))
        {
          string[] split1 = line.Split(',');

          // MS Peak Width, 0.0030 Da.

          if (split1.Length == 2)
          {
            string str = split1[1];
            string numberText = str;

            if (str.Contains(" Da"))
            {
              numberText = split1[1].Replace(" Da", "").TrimEnd('.');
            }
            DeamidationPeptideData.PeakWidthMs = Convert.ToDouble(numberText);
          }
        }

        if (line.StartsWith("Baseline"))
        {
          string[] split1 = line.Split(',');

          // Baseline,0

          if (split1.Length == 2)
            DeamidationPeptideData.Baseline = Convert.ToDouble(split1[1]);
        }

        if (line.StartsWith("Chi-sq"))
        {
          string[] split1 = line.Split(',');

          // Chi-sq,0.00160169

          if (split1.Length == 2)
            DeamidationPeptideData.ChiSquare = Convert.ToDouble(split1[1]);
        }

        // The time table runs to the end of the reader. After it, the outer loop's next ReadLine
        // returns null, which ends parsing.
        if (line.StartsWith("Time,Original Peptide"))
        {
          line = file.ReadLine();

          while (line != null)
          {
            // 13.54,2049,0,26,0,24,257,54,0.001194453

            string[] split = line.Split(',');

            // A row is stored only when it splits into at least eight fields. The first six are
            // kept as time, area and four modification values.
            if (split.Length >= 8)
            {
              // Field 2 goes to Deamidation1, field 3 to Deamidation2, field 4 to Succinimide1 and
              // field 5 to IsoAsp1. The chi-square column is not stored.
              var data = new DeamidationData();

              data.Time = Convert.ToDouble(split[0]);
              data.Area = Convert.ToDouble(split[1]);
              data.Deamidation1 = Convert.ToDouble(split[2]);
              data.Deamidation2 = Convert.ToDouble(split[3]);
              data.Succinimide1 = Convert.ToDouble(split[4]);
              data.IsoAsp1 = Convert.ToDouble(split[5]);

              DeamidationPeptideData.ListDeamidationData.Add(data);
            }
            line = file.ReadLine();
          }
        }

        line = file.ReadLine();
      }

      return DeamidationPeptideData;
    }

    /// <summary>
    /// Lines before a header starting with one of the two recognised prefixes are ignored. Once a
    /// header has been seen, each line with more than eleven comma-separated fields adds one
    /// DeamidationSummaryData left at its default values.
    /// </summary>
    protected List<DeamidationSummaryData> ParseDeamidationSummaryFileNewFormat(TextReader file)
    {
      var results = new List<DeamidationSummaryData>();

      bool haveHeaderLine = false;

      string line = file.ReadLine();

      while (line != null)
      {
        int startIndex = -1;

        if (line.StartsWith("Peptide,Modification,") || line.StartsWith("File Number,Id,Peptide,Sequence,Modification"))
        {
          haveHeaderLine = true;

          // Determine the location of the abundance column

          /*
          Sequence, Modification, Modification Site, Count, Start Time, 
          End Time, Abundance, Peak Width, Width Factor, Tailing Factor, 
          MS peak width,Base line,Chi-sq

          File Number, Id, Peptide, Sequence, Modification, 
          Retention Time(min), Modification Site, Abundance, 
          Peak Width, Width Factor, Tailing Factor, MS peak width, Base line, Chi-sq
          */

          var headerDesc = line.Split(',');

          for (int ii = 0; ii < headerDesc.Length; ++ii)
          {
            switch (headerDesc[ii])
            {
              case "File Number":
              case "Id":
              case "Peptide":
              case "Sequence":
              case "Modification":
              case "Retention Time(min)":
              case "Modification Site":
                break;

              case "Abundance":
                if (startIndex == -1)
                  startIndex = ii;
                break;

              case "Peak Width":
              case "Width Factor":
              case "Tailing Factor":
              case "MS peak width":
              case "Base line":
              case "Chi-sq":
                break;
            }
          }
        }
        else
        {
          if (haveHeaderLine)
          {
            // Split the line
            var strArray = line.Split(',');

            if (strArray.Length > 11)
            {
              var data = new DeamidationSummaryData();
              results.Add(data);
            }
          }
        }
        line = file.ReadLine();
      }

      return results;
    }

    /// <summary>
    /// Each line is classified only by field count. Twelve fields is an isomerization row with a
    /// Site column, eleven a deamidation row without it, and any other count is skipped.
    /// </summary>
    protected List<DeamidationSummaryData> ParseDeamidationSummaryFileOldFormat(TextReader file)
    {
      var results = new List<DeamidationSummaryData>();

      string line = file.ReadLine();

      while (line != null)
      {
        var strArray = line.Split(',');

        int numTokens = strArray.Length;

        if (numTokens == 12)  // Isomerization
        {
          var data = new DeamidationSummaryData();

          data.FileNumber = Convert.ToInt32(strArray[0]);
          data.IdNumber = Convert.ToInt32(strArray[1]);
          data.PeptideId = strArray[2];
          data.Sequence = strArray[3];
          // The Site column shifts each later column one place right compared with the
          // eleven-field form.
          data.Site = strArray[4];
          data.TotalArea = Convert.ToDouble(strArray[5]);
          data.DeamidationArea = Convert.ToDouble(strArray[6]);
          data.DeamidationPercent = Convert.ToDouble(strArray[7]);
          data.SuccinimideArea = Convert.ToDouble(strArray[8]);
          data.SuccinimidePercent = Convert.ToDouble(strArray[9]);
          data.IsoAspArea = Convert.ToDouble(strArray[10]);
          data.IsoAspPercent = Convert.ToDouble(strArray[11]);

          results.Add(data);
        }
        else if (numTokens == 11)  // Deamidation
        {
          var data = new DeamidationSummaryData();

          data.FileNumber = Convert.ToInt32(strArray[0]);
          data.IdNumber = Convert.ToInt32(strArray[1]);
          data.PeptideId = strArray[2];
          data.Sequence = strArray[3];
          data.TotalArea = Convert.ToDouble(strArray[4]);
          data.DeamidationArea = Convert.ToDouble(strArray[5]);
          data.DeamidationPercent = Convert.ToDouble(strArray[6]);
          data.SuccinimideArea = Convert.ToDouble(strArray[7]);
          data.SuccinimidePercent = Convert.ToDouble(strArray[8]);
          data.IsoAspArea = Convert.ToDouble(strArray[9]);
          data.IsoAspPercent = Convert.ToDouble(strArray[10]);

          results.Add(data);
        }

        line = file.ReadLine();
      }

      return results;
    }

    /// <summary>
    /// Applies the same rules as ReadFastaDatabase to in-memory text, but leaves Filename unset.
    /// Splitting on both CR and LF produces empty pieces between them, which the blank-line check
    /// drops, so CRLF, LF and CR endings all work.
    /// </summary>
    protected Database ParseFastaDatabase(String contents)
    {
      int count = 0;
      String sequence = null;

      if (String.IsNullOrEmpty(contents))
        return new Database();

      var database = new Database();

      String[] lines = contents.Split("\r\n".ToCharArray());

      for (int ii = 0; ii < lines.Length; ++ii)
      {
        string str = lines[ii];

        // Ignore lines with no content and comment lines
        if (String.IsNullOrEmpty(str) || str.StartsWith("#"))
          continue;


        if (str.StartsWith(">"))
        {
          count++;

          database.Contents += str + "\r\n";

          database.Descriptions.Add(str.TrimStart('>'));

          if (sequence != null)
          {
            database.Sequences.Add(sequence);

            sequence = null;
          }
        }
        else
        {
          sequence += str;	// concatenate the sequence entries

          database.Contents += str + "\r\n";
        }
      }

      if (sequence != null)
      {
        // Sequence text with no header gets an empty description, so Descriptions[0] exists
        // alongside Sequences[0], and counts as one entry.
        if ((database.Descriptions.Count == 0) && (database.Sequences.Count == 0))
        {
          database.Descriptions.Add("");
          count++;
        }

        database.Sequences.Add(sequence);
      }

      database.NumberEntries = count;

      return database;
    }

    /// <summary>
    /// Stamps the name with the current local time by delegating to the three-argument overload.
    /// </summary>
    protected String TimeStampFileName(string originalFilename, string subName)
    {
      DateTime dateTime = DateTime.Now;

      return TimeStampFileName(originalFilename, subName, dateTime);
    }

    /// <summary>
    /// Appends primary, and also secondary when it is positive. For example, ("pep", 3, 0) gives
    /// "pep_3" and ("pep", 3, 2) gives "pep_3_2".
    /// </summary>
    protected String UpdateTag(string tag, int primary, int secondary)
    {
      if (secondary > 0)
      {
        int secondaryComponent = secondary;
        int primaryComponent = primary;

        return tag + "_" + primaryComponent.ToString() + "_" + secondaryComponent.ToString();
      }

      int primaryComponent2 = primary;

      return tag + "_" + primaryComponent2.ToString();
    }

    /// <summary>
    /// Standard dispose pattern: releases the native document and tells the GC no finalizer call is
    /// needed.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);

      System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only the disposing path calls DestroyDocument, so a call with false releases nothing in this
    /// method.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        DestroyDocument();
      }
    }
  }
}
