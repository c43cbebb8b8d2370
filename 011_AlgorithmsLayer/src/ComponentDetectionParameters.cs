/*
 * Holds, as one serializable bundle, every setting a component-detection run is configured with:
 * the processing mode, the sample and sequence types, report and export switches with their output
 * file names, input file lists, and nested settings objects for peak detection, peptide
 * identification, the two enzyme types, result filtering and disulfide search. The constructor
 * gives every field a value, so no getter returns null unless a caller first assigns null through
 * a setter. Every property passes straight through to its field with no validation. The list and
 * nested-object getters return the stored instance itself, so edits made through them change this
 * object's state directly.
 */
using System;
using System.Collections.Generic;

namespace AlgorithmsLayer  
{
    /// <summary>
    /// The attribute lets the .NET runtime serializer write the private fields below. Serializing
    /// an instance fails unless every object reachable from these fields is also of a serializable
    /// type.
    /// </summary>
    [Serializable]
	public class ComponentDetectionParameters      
	{
        private MassAnalyzerFileProcessingType _fileProcessingType;
        private MassAnalyzerProcessingType _processingType;
        private MassAnalyzerSampleType _sampleType;
        /// <summary>
        /// Uses the same enum as _sampleType but is a separate field, so the two can hold different
        /// values.
        /// </summary>
        private MassAnalyzerSampleType _sequenceType;
        /// <summary>
        /// No range is enforced by this class: any float, including a negative value or NaN, is
        /// stored as given.
        /// </summary>
        private float _reportMinimumConfidence;
        /// <summary>
        /// Starts at 0 and is never checked here, so a caller can store a negative count.
        /// </summary>
        private int _numberChains;
        private bool _createCoverageReport;
        private bool _createIonListFile;
        private bool _createMgfFile;
        private bool _createPmfFile;
        private bool _createSummaryReport;
        /// <summary>
        /// Backs the DoNotReportResults property, which has a different name from this field.
        /// </summary>
        private bool _dontReportResults;
        /// <summary>
        /// The only bool in this class that starts out true.
        /// </summary>
        private bool _useBlankNameCheck;
        private string _experimentName;
        private string _experimentDescription;
        private string _folder;
        private string _outputCoverageReportFilename;
        private string _outputIonListFilename;
        private string _outputMgfFilename;
        private string _outputPmfFilename;
        private string _outputSummaryReportFilename;
        private string _pmfFile;
        private string _protein;
        private string _rawFile;
        private string _resultFile;
        private string _selectedFilter;
        private string _statusMessage;
        private string _targetedDatabase;
        private DisulfideSearchParameters _disulfideSearchParameters;
        private PeakDetection _peakDetection;
        private PeptideIdentification _peptideIdentification;
        private Nuclease _nuclease;
        private Protease _protease;
        private ResultsFilter _resultsFilter;
        private TargetedDatabaseMode _targetedMode;
        /// <summary>
        /// These two file lists are kept apart from the Filename and UvFilename held in each
        /// SampleInformation of _samples, and nothing in this class keeps them in step.
        /// </summary>
        private List<string> _files;
        private List<string> _uvfiles;
        private List<SampleInformation> _samples;
        private List<Modification> _modifications;
        private List<TargetedIdentification> _targetedIdentifications;

        /// <summary>
        /// Gives every string field the empty string rather than null, and creates fresh nested
        /// objects and empty lists. Each instance therefore owns its own sub-objects, and no two
        /// new instances share state.
        /// </summary>
        public ComponentDetectionParameters()
        {
            _fileProcessingType = MassAnalyzerFileProcessingType.CompareFiles;
            _processingType = MassAnalyzerProcessingType.AllIons;
            _sampleType = MassAnalyzerSampleType.Peptide;
            _sequenceType = MassAnalyzerSampleType.Peptide;
            _reportMinimumConfidence = 0.0F;
            _createCoverageReport = false;
            _createIonListFile = false;
            _createMgfFile = false;
            _createPmfFile = false;
            _createSummaryReport = false;
            _dontReportResults = false;
            _experimentName = "";
            _experimentDescription = "";
            _folder = "";
            _numberChains = 0;
            _outputCoverageReportFilename = "";
            _outputIonListFilename = "";
            _outputMgfFilename = "";
            _outputPmfFilename = "";
            _outputSummaryReportFilename = "";
            _pmfFile = "";
            _protein = "";
            _rawFile = "";
            _resultFile = "";
            _selectedFilter = "";
            _statusMessage = "";
            _targetedDatabase = "";
            // Targeting starts as None, and _targetedDatabase is likewise the empty string.
            _targetedMode = TargetedDatabaseMode.None;
            _useBlankNameCheck = true;
            // Each nested settings object is built with its own parameterless constructor, so its
            // starting values come from that type, not from here.
            _disulfideSearchParameters = new DisulfideSearchParameters();
            _peakDetection = new PeakDetection();
            _peptideIdentification = new PeptideIdentification();
            _nuclease = new Nuclease();
            _protease = new Protease();
            _resultsFilter = new ResultsFilter();
            _samples = new List<SampleInformation>();
            _modifications = new List<Modification>();
            _targetedIdentifications = new List<TargetedIdentification>();
            _files = new List<string>();
            _uvfiles = new List<string>();
        }

        public MassAnalyzerFileProcessingType FileProcessingType
        {
            get {return _fileProcessingType;}
            set {_fileProcessingType = value;}
        }

        public MassAnalyzerProcessingType ProcessingType
        {
            get {return _processingType;}
            set {_processingType = value;}
        }

        public MassAnalyzerSampleType SampleType
        {
            get {return _sampleType;}
            set {_sampleType = value;}
        }

        public MassAnalyzerSampleType SequenceType
        {
            get {return _sequenceType;}
            set {_sequenceType = value;}
        }

        /// <summary>
        /// The setter stores the value unchanged, and nothing here compares it with the thresholds
        /// held in SelectedResultsFilter.
        /// </summary>
        public float ReportMinimumConfidence
        {
            get {return _reportMinimumConfidence;}
            set {_reportMinimumConfidence = value;}
        }

        public int NumberChains
        {
            get {return _numberChains;}
            set {_numberChains = value;}
        }
        
        public bool CreateCoverageReport
        {
            get {return _createCoverageReport;}
            set {_createCoverageReport = value;}
        }

        public bool CreateIonListFile
        {
            get {return _createIonListFile;}
            set {_createIonListFile = value;}
        }

        public bool CreateMgfFile
        {
            get {return _createMgfFile;}
            set {_createMgfFile = value;}
        }

        public bool CreatePmfFile
        {
            get {return _createPmfFile;}
            set {_createPmfFile = value;}
        }

        public bool CreateSummaryReport
        {
            get {return _createSummaryReport;}
            set {_createSummaryReport = value;}
        }

        public bool DoNotReportResults
        {
            get { return _dontReportResults; }
            set { _dontReportResults = value; }
        }

        public bool UseBlankNameCheck
        {
            get {return _useBlankNameCheck;}
            set {_useBlankNameCheck = value;}
        }

        public string ExperimentName
        {
            get {return _experimentName;}  
            set {_experimentName = value;}
        }

        public string ExperimentDescription
        {
            get {return _experimentDescription;}  
            set {_experimentDescription = value;}
        }

        public string Folder
        {
            get {return _folder;}  
            set {_folder = value;}
        }

        public string OutputCoverageReportFilename
        {
            get {return _outputCoverageReportFilename;}
            set {_outputCoverageReportFilename = value;}
        }

        public string OutputIonListFilename
        {
            get {return _outputIonListFilename;}
            set {_outputIonListFilename = value;}
        }

        public string OutputMgfFilename
        {
            get {return _outputMgfFilename;}
            set {_outputMgfFilename = value;}
        }

        public string OutputPmfFilename
        {
            get {return _outputPmfFilename;}
            set {_outputPmfFilename = value;}
        }

        public string OutputSummaryReportFilename
        {
            get {return _outputSummaryReportFilename;}
            set {_outputSummaryReportFilename = value;}
        }

        public string Protein
        {
            get {return _protein;}
            set {_protein = value;}
        }

        public string PmfFile
        {
            get {return _pmfFile;}
            set {_pmfFile = value;}
        }

        public string RawFile
        {
            get {return _rawFile;}
            set {_rawFile = value;}
        }

        public string ResultFile
        {
            get {return _resultFile;}
            set {_resultFile = value;}
        }

        /// <summary>
        /// Reads and writes _selectedFilter. The property name carries "Scan" and the field name
        /// does not.
        /// </summary>
        public string SelectedScanFilter
        {
            get {return _selectedFilter;}
            set {_selectedFilter = value;}
        }

        public string StatusMessage
        {
            get {return _statusMessage;}
            set {_statusMessage = value;}
        }

        public string TargetedDatabase
        {
            get {return _targetedDatabase;}
            set {_targetedDatabase = value;}
        }

        /// <summary>
        /// Returns the live list, not a copy, so adding to it changes this object's input files.
        /// The setter keeps the caller's reference, so later changes the caller makes to that list
        /// also show up here. Assigning null makes the getter return null.
        /// </summary>
        public List<string> Files
        {
            get {return _files;}
            set {_files = value;}
        }

        public List<string> UvFiles
        {
            get {return _uvfiles;}
            set {_uvfiles = value;}
        }

        /// <summary>
        /// The getter returns the stored instance, so setting its members in place edits these
        /// parameters. Assigning a new object drops the one built by the constructor.
        /// </summary>
        public DisulfideSearchParameters SelectedDisulfideSearchParameters
        {
            get {return _disulfideSearchParameters;}
            set {_disulfideSearchParameters = value;}
        }

        public PeakDetection SelectedPeakDetection
        {
            get {return _peakDetection;}
            set {_peakDetection = value;}
        }

        public PeptideIdentification SelectedPeptideIdentification
        {
            get {return _peptideIdentification;}
            set {_peptideIdentification = value;}
        }

        public Nuclease SelectedNuclease
        {
            get {return _nuclease;}
            set {_nuclease = value;}
        }

        public Protease SelectedProtease
        {
            get {return _protease;}
            set {_protease = value;}
        }

        public ResultsFilter SelectedResultsFilter
        {
            get {return _resultsFilter;}
            set {_resultsFilter = value;}
        }

        public TargetedDatabaseMode TargetedMode
        {
            get {return _targetedMode;}
            set {_targetedMode = value;}
        }

        /// <summary>
        /// A null assignment is stored unchanged; only the constructor guarantees a non-null list.
        /// As with Files, the getter gives out the live list.
        /// </summary>
        public List<SampleInformation> SelectedSamples
        {
            get {return _samples;}
            set {_samples = value;}
        }

        public List<Modification> SelectedModifications
        {
            get {return _modifications;}
            set {_modifications = value;}
        }

        /// <summary>
        /// Starts as an empty list that is independent of TargetedMode and TargetedDatabase;
        /// nothing here requires entries to be present when a mode other than None is chosen.
        /// </summary>
        public List<TargetedIdentification> TargetedIdentifications
        {
            get {return _targetedIdentifications;}
            set {_targetedIdentifications = value;}
        }
    }
}
