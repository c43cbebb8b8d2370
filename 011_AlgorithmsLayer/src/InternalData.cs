/*
 * Holds settings and results as plain serializable objects. Each property just reads and writes
 * one private field, with no checks on range, null or consistency between values. The containers
 * nest: DeamidationResults holds lists of DeamidationPeptideData and DeamidationSummaryData, each
 * DeamidationPeptideData holds a list of DeamidationData, and DigestParameters holds a list of
 * Modification objects, so serializing an outer object carries the whole graph. Constructors only
 * set defaults, and classes without one start with zeros and null strings. The only input
 * processing is the three-argument ExternalIdentification constructor, which drops a too-short
 * modification text and strips quotes from the name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace AlgorithmsLayer
{
    /// <summary>
    /// One modification entry, the element type of DigestParameters.Modifications. Being
    /// [Serializable] lets it travel inside a serialized DigestParameters, since runtime
    /// serialization needs every field's type to be serializable.
    /// </summary>
    [Serializable]
    public class Modification
    {
        private double _mass;
        private int _glycanGroup;
        private int _numberNAc;
        private int _position;
        private int _proteinNumber;
        private short _type;
        private string _cvTerm;
        private string _formula;
        private string _name;
        private string _residues;

        /// <summary>
        /// Sets a full set of defaults, so a new instance has no null strings and a known Position.
        /// </summary>
        public Modification()
        {
            _mass = 0.0;
            _glycanGroup = 0;
            _numberNAc = 0;
            // Position is the only number that starts away from 0. At -1, a fresh instance can be
            // told apart from one whose Position was explicitly set to 0.
            _position = -1;
            _proteinNumber = 0;
            _type = 0;
            // Strings start as empty text rather than null, so readers can take Length or
            // concatenate without a null check. This holds only until a caller assigns null
            // through a setter, which nothing blocks.
            _cvTerm = "";
            _formula = "";
            _name = "";
            _residues = "";
        }

        public double Mass
        {
            get { return (_mass); }
            set { _mass = value; }
        }

        public int GlycanGroup
        {
            get { return (_glycanGroup); }
            set { _glycanGroup = value; }
        }

        public int NumberNAc
        {
            get { return (_numberNAc); }
            set { _numberNAc = value; }
        }

        public int Position
        {
            get { return (_position); }
            set { _position = value; }
        }

        public int ProteinNumber
        {
            get { return (_proteinNumber); }
            set { _proteinNumber = value; }
        }

        public short Type
        {
            get { return (_type); }
            set { _type = value; }
        }

        public string CvTerm
        {
            get { return (_cvTerm); }
            set { _cvTerm = value; }
        }

        public string Formula
        {
            get { return (_formula); }
            set { _formula = value; }
        }

        public string Name
        {
            get { return (_name); }
            set { _name = value; }
        }

        public string Residues
        {
            get { return (_residues); }
            set { _residues = value; }
        }
    }

    /// <summary>
    /// Has no constructor, so Label and Tag stay null and X, Y, Value and Index stay 0 until
    /// assigned. Code that reads Label or Tag must allow for null.
    /// </summary>
    [Serializable]
    public class ChromatogramLabel
    {
        private float _x;
        private float _y;
        private float _value;
        private int _index;
        private string _label;
        private string _tag;

        public float X
        {
            get { return (_x); }
            set { _x = value; }
        }
        public float Y
        {
            get { return (_y); }
            set { _y = value; }
        }
        public float Value
        {
            get { return (_value); }
            set { _value = value; }
        }
        public int Index
        {
            get { return (_index); }
            set { _index = value; }
        }
        public string Label
        {
            get { return (_label); }
            set { _label = value; }
        }
        public string Tag
        {
            get { return (_tag); }
            set { _tag = value; }
        }
    }

    /// <summary>
    /// Holds one component's masses, timing, intensity, charge and adduct. Nothing checks that
    /// StartTime is no later than EndTime, or that RetentionTime lies between them.
    /// </summary>
    [Serializable]
    public class InclusionExclusionComponent
    {
        private double _area;
        private double _averageMass;
        private double _mass;
        private double _monoisotopicMass;
        private double _intensity;
        private float _retentionTime;
        private float _startTime;
        private float _endTime;
        private int _charge;
        private string _adduct;

        // Constructors

        public InclusionExclusionComponent()
        {
            // Every field is set explicitly, even though the zeros match the runtime defaults.
            // Only _adduct ends up different from a bare field, holding "" instead of null.
            _area = 0.0;
            _averageMass = 0.0;
            _charge = 0;
            _mass = 0.0;
            _monoisotopicMass = 0.0;
            _intensity = 0.0;
            // The integer literal 0 converts implicitly to float for the three time fields.
            _retentionTime = 0;
            _startTime = 0;
            _endTime = 0;
            _adduct = "";
        }

        public double Area
        {
            get { return (_area); }
            set { _area = value; }
        }
        public double AverageMass
        {
            get { return (_averageMass); }
            set { _averageMass = value; }
        }
        public double Mass
        {
            get { return (_monoisotopicMass); }
            set { _monoisotopicMass = value; }
        }
        public double MonoisotopicMass
        {
            get { return (_mass); }
            set { _mass = value; }
        }
        public double Intensity
        {
            get { return (_intensity); }
            set { _intensity = value; }
        }
        public float RetentionTime
        {
            get { return (_retentionTime); }
            set { _retentionTime = value; }
        }
        public float StartTime
        {
            get { return (_startTime); }
            set { _startTime = value; }
        }
        public float EndTime
        {
            get { return (_endTime); }
            set { _endTime = value; }
        }
        /// <summary>
        /// Charge is a plain int with no sign or range check, and 0 is the starting value.
        /// </summary>
        public int Charge
        {
            get { return (_charge); }
            set { _charge = value; }
        }
        public string Adduct
        {
            get { return (_adduct); }
            set { _adduct = value; }
        }
    }

    /// <summary>
    /// Has no constructor, so ProteinName is null and every number is 0 until set. Coverage, Area
    /// and Abundance are stored as given and are not derived from one another here.
    /// </summary>
    [Serializable]
    public class CoverageData
    {
        private double _abundance;
        private double _area;
        private double _coverage;
        private int _numberMSPeaks;
        private int _proteinId;
        private string _proteinName;

        public double Abundance
        {
            get { return (_abundance); }
            set { _abundance = value; }
        }
        public double Area
        {
            get { return (_area); }
            set { _area = value; }
        }
        public double Coverage
        {
            get { return (_coverage); }
            set { _coverage = value; }
        }
        public int NumberMSPeaks
        {
            get { return (_numberMSPeaks); }
            set { _numberMSPeaks = value; }
        }
        public int ProteinId
        {
            get { return (_proteinId); }
            set { _proteinId = value; }
        }
        public string ProteinName
        {
            get { return (_proteinName); }
            set { _proteinName = value; }
        }
    }

    /// <summary>
    /// One row of time, area and four numeric values. DeamidationPeptideData collects these rows in
    /// ListDeamidationData. With no constructor, every field starts at 0.
    /// </summary>
    [Serializable]
    public class DeamidationData
    {
        private double _time, _area;
        private double _deamidation1;
        private double _deamidation2;
        private double _succinimide1;
        private double _isoasp1;

        public double Time
        {
            get { return (_time); }
            set { _time = value; }
        }
        public double Area
        {
            get { return (_area); }
            set { _area = value; }
        }
        public double Deamidation1
        {
            get { return (_deamidation1); }
            set { _deamidation1 = value; }
        }
        public double Deamidation2
        {
            get { return (_deamidation2); }
            set { _deamidation2 = value; }
        }
        public double Succinimide1
        {
            get { return (_succinimide1); }
            set { _succinimide1 = value; }
        }
        public double IsoAsp1
        {
            get { return (_isoasp1); }
            set { _isoasp1 = value; }
        }
    }

    /// <summary>
    /// Both strings start empty rather than null. Nothing here validates them or combines them into
    /// a path.
    /// </summary>
    [Serializable]
    public class DeamidationParameters
    {
        private string _experimentName;
        private string _folder;

        // Constructors

        public DeamidationParameters()
        {
            _experimentName = "";
            _folder = "";
        }
        public string ExperimentName
        {
            get { return (_experimentName); }
            set { _experimentName = value; }
        }
        public string Folder
        {
            get { return (_folder); }
            set { _folder = value; }
        }
    }

    /// <summary>
    /// Holds per-peptide fit values together with lists of abundances, relative abundances,
    /// retention times and DeamidationData rows.
    /// </summary>
    [Serializable]
    public class DeamidationPeptideData
    {
        private double _peakWidth, _widthFactor, _peakTailing, _tailingFactor;
        private double _massShift, _peakWidthMs, _baseline, _chiSquare;

        private int _charge, _numberDeamidation, _numberSuccinmide, _numberIsoAsp;

        private string _peptideId;

        private List<DeamidationData> _listDeamidationData;
        /// <summary>
        /// Nothing in this class keeps the three double lists the same length or aligned by index.
        /// Any pairing of an abundance with a retention time is up to the code that fills them.
        /// </summary>
        private List<double> _listAbundances, _listRelativeAbundances, _listRetentionTimes;

        public DeamidationPeptideData()
        {
            // All four lists are created empty, so callers can Add without a null check. A
            // capacity of 0 allocates no storage until the first Add. PeptideId is left out and
            // stays null, and every number stays 0.
            _listDeamidationData = new List<DeamidationData>(0);
            _listAbundances = new List<double>(0);
            _listRelativeAbundances = new List<double>(0);
            _listRetentionTimes = new List<double>(0);
        }

        public double PeakWidth
        {
            get { return (_peakWidth); }
            set { _peakWidth = value; }
        }
        public double WidthFactor
        {
            get { return (_widthFactor); }
            set { _widthFactor = value; }
        }
        public double PeakTailing
        {
            get { return (_peakTailing); }
            set { _peakTailing = value; }
        }
        public double TailingFactor
        {
            get { return (_tailingFactor); }
            set { _tailingFactor = value; }
        }
        public double MassShift
        {
            get { return (_massShift); }
            set { _massShift = value; }
        }
        public double PeakWidthMs
        {
            get { return (_peakWidthMs); }
            set { _peakWidthMs = value; }
        }
        public double Baseline
        {
            get { return (_baseline); }
            set { _baseline = value; }
        }
        public double ChiSquare
        {
            get { return (_chiSquare); }
            set { _chiSquare = value; }
        }

        public int Charge
        {
            get { return (_charge); }
            set { _charge = value; }
        }
        public int NumberDeamidation
        {
            get { return (_numberDeamidation); }
            set { _numberDeamidation = value; }
        }
        public int NumberSuccinmide
        {
            get { return (_numberSuccinmide); }
            set { _numberSuccinmide = value; }
        }
        public int NumberIsoAsp
        {
            get { return (_numberIsoAsp); }
            set { _numberIsoAsp = value; }
        }
        public string PeptideId
        {
            get { return (_peptideId); }
            set { _peptideId = value; }
        }

        /// <summary>
        /// The getter returns the stored list itself, so Add or Clear on the result changes this
        /// object. The setter replaces the list and also accepts null, which would undo the
        /// empty-list guarantee from the constructor.
        /// </summary>
        public List<double> Abundances
        {
            get { return (_listAbundances); }
            set { _listAbundances = value; }
        }
        public List<double> RelativeAbundances
        {
            get { return (_listRelativeAbundances); }
            set { _listRelativeAbundances = value; }
        }
        public List<double> RetentionTimes
        {
            get { return (_listRetentionTimes); }
            set { _listRetentionTimes = value; }
        }
        /// <summary>
        /// Same by-reference access as the other list properties. Each element is a DeamidationData
        /// row that can be changed in place.
        /// </summary>
        public List<DeamidationData> ListDeamidationData
        {
            get { return (_listDeamidationData); }
            set { _listDeamidationData = value; }
        }
    }

    /// <summary>
    /// Summary row per peptide and file. The constructor gives the four strings empty values and
    /// the abundance list an empty list, while the areas, percentages, fit values and identifiers
    /// start at 0.
    /// </summary>
    [Serializable]
    public class DeamidationSummaryData
    {
        private double _retentionTime;
        private double _peakWidth;
        private double _widthFactor;
        private double _peakTailing;
        private double _totalArea;
        private double _deamidationArea;
        private double _deamidationPercent;
        private double _succinimideArea;
        private double _succinimidePercent;
        private double _isoaspArea;
        private double _isoaspPercent;
        private double _chiSquare;

        private int _fileNumber;
        private int _idNumber;

        private string _modification;
        private string _peptideId;
        private string _sequence;
        private string _site;

        private List<double> _listAbundances;

        public DeamidationSummaryData()
        {
            _listAbundances = new List<double>(0);

            _modification = "";
            _peptideId = "";
            _sequence = "";
            _site = "";
        }

        public double RetentionTime
        {
            get { return (_retentionTime); }
            set { _retentionTime = value; }
        }
        public double PeakWidth
        {
            get { return (_peakWidth); }
            set { _peakWidth = value; }
        }
        public double WidthFactor
        {
            get { return (_widthFactor); }
            set { _widthFactor = value; }
        }
        public double PeakTailing
        {
            get { return (_peakTailing); }
            set { _peakTailing = value; }
        }
        public double ChiSquare
        {
            get { return (_chiSquare); }
            set { _chiSquare = value; }
        }
        public double TotalArea
        {
            get { return (_totalArea); }
            set { _totalArea = value; }
        }
        public double DeamidationArea
        {
            get { return (_deamidationArea); }
            set { _deamidationArea = value; }
        }
        /// <summary>
        /// Stored on its own: setting DeamidationArea or TotalArea does not recompute this value,
        /// so keeping the two consistent is left to whoever fills the object.
        /// </summary>
        public double DeamidationPercent
        {
            get { return (_deamidationPercent); }
            set { _deamidationPercent = value; }
        }
        public double SuccinimideArea
        {
            get { return (_succinimideArea); }
            set { _succinimideArea = value; }
        }
        public double SuccinimidePercent
        {
            get { return (_succinimidePercent); }
            set { _succinimidePercent = value; }
        }
        public double IsoAspArea
        {
            get { return (_isoaspArea); }
            set { _isoaspArea = value; }
        }
        public double IsoAspPercent
        {
            get { return (_isoaspPercent); }
            set { _isoaspPercent = value; }
        }

        /// <summary>
        /// FileNumber and IdNumber are plain ints starting at 0. Nothing here ties them to an index
        /// in DeamidationResults.ListRawFiles.
        /// </summary>
        public int FileNumber
        {
            get { return (_fileNumber); }
            set { _fileNumber = value; }
        }
        public int IdNumber
        {
            get { return (_idNumber); }
            set { _idNumber = value; }
        }

        public string Modification
        {
            get { return (_modification); }
            set { _modification = value; }
        }
        public string PeptideId
        {
            get { return (_peptideId); }
            set { _peptideId = value; }
        }
        public string Sequence
        {
            get { return (_sequence); }
            set { _sequence = value; }
        }
        public string Site
        {
            get { return (_site); }
            set { _site = value; }
        }

        public List<double> Abundances
        {
            get { return (_listAbundances); }
            set { _listAbundances = value; }
        }
    }

    /// <summary>
    /// Top-level result container. DeamidationPeptideData, DeamidationSummaryData and
    /// DeamidationData all carry [Serializable], so serializing this object takes the whole nested
    /// graph with it.
    /// </summary>
    [Serializable]
    public class DeamidationResults
    {
        private List<DeamidationPeptideData> _listDeamidationPeptideData;
        private List<DeamidationSummaryData> _listDeamidationSummaryData;
        /// <summary>
        /// The two file-name lists are independent of the data lists. Nothing links a file entry to
        /// a data entry by count or index.
        /// </summary>
        private List<string> _listRawFiles;
        private List<string> _listSummaryFiles;

        public DeamidationResults()
        {
            // All four lists start empty, so a new result can be filled by Add alone.
            _listDeamidationPeptideData = new List<DeamidationPeptideData>(0);
            _listDeamidationSummaryData = new List<DeamidationSummaryData>(0);
            _listRawFiles = new List<string>(0);
            _listSummaryFiles = new List<string>(0);
        }

        public List<DeamidationPeptideData> ListDeamidationPeptideData
        {
            get { return (_listDeamidationPeptideData); }
            set { _listDeamidationPeptideData = value; }
        }
        public List<DeamidationSummaryData> ListDeamidationSummaryData
        {
            get { return (_listDeamidationSummaryData); }
            set { _listDeamidationSummaryData = value; }
        }
        public List<string> ListRawFiles
        {
            get { return (_listRawFiles); }
            set { _listRawFiles = value; }
        }
        public List<string> ListSummaryFiles
        {
            get { return (_listSummaryFiles); }
            set { _listSummaryFiles = value; }
        }
    }

    /// <summary>
    /// Collects every setting for a digest: mass and length windows, missed cleavages,
    /// cleavage-site strings, enzyme choices, sequence sources, aliases, modifications and an
    /// eight-slot string array.
    /// </summary>
    [Serializable]
    public class DigestParameters
    {
        private double _minimumMass;
        private double _maximumMass;

        private int _numberMissedCleavages;
        private int _minimumLength;
        private int _maximumLength;

        private bool _cleaveBeforeSites;
        /// <summary>
        /// The field and property names keep the spelling IsOligoNulceotide. Serialized data and
        /// callers refer to that exact name.
        /// </summary>
        private bool _isOligoNulceotide;

        private string _cleavageSites;
        private string _cleavageNoSites;
        private string _enzyme;
        private string _fastaName;
        private string _name;
        private string _sequence;
        private string _sequencesStream;
        private string _tag;

        private DigestAlgorithm _selectedAlgorithm;
        private EnzymeSelectivityType _selectedEnzymeSelectivity;
        private EnzymeSpecificityType _selectedEnzymeSpecifity;
        private PhosphateType _selectedPhosphateType;

        private List<string> _listAliases;
        private List<Modification> _listModifications;

        /// <summary>
        /// The array is created with eight slots in the constructor, but the RnaSites setter can
        /// replace it with one of any length, or with null.
        /// </summary>
        private string[] _rnaSites;

        // Constructors

        public DigestParameters()
        {
            // The default mass window runs from 100.0 to 4000.0. Nothing checks that MinimumMass
            // stays below MaximumMass, so a setter can invert the window.
            _minimumMass = 100.0;
            _maximumMass = 4000.0;
            // The length window starts at 1 to 100, with one missed cleavage. None of the three is
            // checked for negatives or for minimum above maximum.
            _minimumLength = 1;
            _maximumLength = 100;
            _numberMissedCleavages = 1;
            _cleaveBeforeSites = false;
            _isOligoNulceotide = false;
            // Every string starts as empty text, so none of them is null on a fresh instance.
            _cleavageSites = "";
            _cleavageNoSites = "";
            _enzyme = "";
            _fastaName = "";
            _name = "";
            _sequence = "";
            _sequencesStream = "";
            _tag = "";
            // Each enum gets an explicit default rather than its zero value, so these four choices
            // are set even if the caller assigns nothing.
            _selectedAlgorithm = DigestAlgorithm.MassAnalyzer;
            _selectedEnzymeSelectivity = EnzymeSelectivityType.FullEnzyme;
            _selectedEnzymeSpecifity = EnzymeSpecificityType.High;
            _selectedPhosphateType = PhosphateType.None;

            // _listAliases uses the parameterless List constructor while _listModifications passes
            // capacity 0. Both start with no elements.
            _listAliases = new List<string>();
            _listModifications = new List<Modification>(0);

            // Creates eight slots that each hold null until assigned. Callers that loop over
            // RnaSites must skip or handle null entries.
            _rnaSites = new string[8];
        }

        //  Properties

        public double MinimumMass
        {
            get { return (_minimumMass);}
            set { _minimumMass = value; } 
        }

        public double MaximumMass
        {
            get { return (_maximumMass); }
            set { _maximumMass = value; }
        }
        public int MinimumLength
        {
            get { return (_minimumLength); }
            set { _minimumLength = value; }
        }
        public int MaximumLength
        {
            get { return (_maximumLength); }
            set { _maximumLength = value; }
        }
        /// <summary>
        /// The property name MissedCleavagesSites differs from its field _numberMissedCleavages.
        /// Serialization uses the field name, while code uses the property name.
        /// </summary>
        public int MissedCleavagesSites
        {
            get { return (_numberMissedCleavages); }
            set { _numberMissedCleavages = value; }
        }
        /// <summary>
        /// The [return: MarshalAs(UnmanagedType.U1)] attribute makes the getter hand its bool to
        /// unmanaged callers as one byte, instead of the default four-byte Win32 BOOL. The setter
        /// carries no attribute, so only the returned value's size is fixed here.
        /// </summary>
        public bool CleaveBeforeSites
        {
            [return: MarshalAs(UnmanagedType.U1)] get { return (_cleaveBeforeSites); }
            set { _cleaveBeforeSites = value; }
        }
        public bool IsOligoNulceotide
        {
            [return: MarshalAs(UnmanagedType.U1)] get { return (_isOligoNulceotide); } 
            set { _isOligoNulceotide = value; } 
        }
        public string CleavageSites
        { 
            get { return (_cleavageSites); } 
            set { _cleavageSites = value; } 
        } 
        public string CleavageNoSites
        { 
            get { return (_cleavageNoSites); } 
            set { _cleavageNoSites = value; } 
        } 
        public string Enzyme    
        { 
            get { return (_enzyme); } 
            set { _enzyme = value; } 
        }
        public string FastaName
        {
            get { return (_fastaName); }
            set { _fastaName = value; }
        }
        public string Name
        {
            get { return (_name); }
            set { _name = value; }
        }
        public string Sequence
        {
            get { return (_sequence); }
            set { _sequence = value; }
        }
        public string SequencesStream
        {
            get { return (_sequencesStream); }
            set { _sequencesStream = value; }
        }
        public string Tag
        {
            get { return (_tag); }
            set { _tag = value; }
        }

        /// <summary>
        /// SelectedAlgorithm starts as DigestAlgorithm.MassAnalyzer. Any enum value can be stored,
        /// including an integer cast that matches no named member.
        /// </summary>
        public DigestAlgorithm SelectedAlgorithm    
        {  
            get { return (_selectedAlgorithm); } 
            set { _selectedAlgorithm = value; } 
        } 
        public EnzymeSelectivityType SelectedEnzymeSelectivity 
        { 
            get { return (_selectedEnzymeSelectivity); } 
            set { _selectedEnzymeSelectivity = value; } 
        } 
        public EnzymeSpecificityType SelectedEnzymeSpecificity 
        { 
            get { return (_selectedEnzymeSpecifity); } 
            set { _selectedEnzymeSpecifity = value; } 
        } 
        public PhosphateType SelectedPosphateType   
        { 
            get { return (_selectedPhosphateType); } 
            set { _selectedPhosphateType = value; } 
        }

        /// <summary>
        /// Aliases and Modifications return the stored lists themselves. Additions through the
        /// getter change this object, and the setters accept null.
        /// </summary>
        public List<string> Aliases
        {
            get { return (_listAliases); }
            set { _listAliases = value; }
        }
        public List<Modification> Modifications
        {
            get { return (_listModifications); }
            set { _listModifications = value; }
        }

        /// <summary>
        /// Returns the array itself, not a copy, so writing RnaSites[i] changes this object
        /// directly. With the default eight slots, any index from 0 through 7 is valid.
        /// </summary>
        public string[] RnaSites
        {
            get { return (_rnaSites); }
            set { _rnaSites = value; }
        }
    }

    /// <summary>
    /// Limits and switches for a disulfide search. The three limits start at 1, 2048 and 1, both
    /// flags start false, and ReducedRawfile starts empty. None of the limits is checked against
    /// zero or a negative value.
    /// </summary>
    [Serializable]
    public class DisulfideSearchParameters
    {
        private int _maximumNumberOfDisulfideBonds;
        private int _maximumNumberOfHits;
        private int _maximumNumberOfProteins;

        private bool _allowFreeCysteines;
        private bool _identifyDisulfideBonds;

        private string _reducedRawfile;

        // Constructor

        public DisulfideSearchParameters()
        {
            _maximumNumberOfDisulfideBonds = 1;
            _maximumNumberOfHits = 2048;
            _maximumNumberOfProteins = 1;
            _allowFreeCysteines = false;
            _identifyDisulfideBonds = false;
            _reducedRawfile = "";
        }

        // Properties

        public int MaximumNumberOfDisulfideBonds
        {
            get { return (_maximumNumberOfDisulfideBonds); } 
            set { _maximumNumberOfDisulfideBonds = value; }
        }
        public int MaximumNumberOfHits
        {
            get { return (_maximumNumberOfHits); }  
            set { _maximumNumberOfHits = value; }
        }
        public int MaximumNumberOfProteins
        {
            get { return (_maximumNumberOfProteins); }  
            set { _maximumNumberOfProteins = value; }
        }

        /// <summary>
        /// Both getters return a one-byte bool to unmanaged callers through MarshalAs U1, matching
        /// the other bool getters in this document.
        /// </summary>
        public bool AllowFreeCysteines
        {
            [return: MarshalAs(UnmanagedType.U1)] get { return (_allowFreeCysteines); } 
            set { _allowFreeCysteines = value; } 
        }
        public bool IdentifyDisulfideBonds
        {
            [return: MarshalAs(UnmanagedType.U1)] get { return (_identifyDisulfideBonds); } 
            set { _identifyDisulfideBonds = value; } 
        }

        public string ReducedRawfile
        { 
            get { return (_reducedRawfile); }
            set { _reducedRawfile = value; }
        }
    }

    /// <summary>
    /// The three fields are public and also wrapped by properties, so code can write _mass,
    /// _residue or _name directly and the properties read the same storage. Both routes stay
    /// interchangeable.
    /// </summary>
    [Serializable]
    public class DeNovoAminoAcids
    {
        public double _mass;
        public char _residue;
        public string _name;

        public DeNovoAminoAcids()
        {
            _mass = 0.0;
            // Residue starts as the char with code 0, so an unset residue can be told apart from
            // any letter by comparing with '\0'.
            _residue = '\0';
            _name = "";
        }

        public double Mass
        { 
            get { return (_mass); }
            set { _mass = value; }
        }
        /// <summary>
        /// MarshalAs(UnmanagedType.U2) returns the char to unmanaged callers as a two-byte unsigned
        /// value, which is the size of one UTF-16 code unit.
        /// </summary>
        public char Residue
        {
            [return: MarshalAs(UnmanagedType.U2)] get { return (_residue); }
            set { _residue = value; }
        }
        public string Name 
        { 
            get { return (_name); }
            set { _name = value; }
        }
    }

    /// <summary>
    /// One identification read from outside input: peptide text, modification text, protein name,
    /// scores, counts and flanking residues.
    /// </summary>
    [Serializable]
    public class ExternalIdentification
    {
        private double _eValue;
        private double _mascotScore;
        private double _mass;
        private double _score;

        private int _idNumber;
        private int _proteinCount;
        private int _proteinNumber;
        private bool _decoyMatch;

        private string _modification;
        private string _modificationField;
        private string _peptide;
        private string _peptideId;
        private string _preAminoAcid;
        private string _postAminoAcid;
        private string _name;

        // __ctors__
        public ExternalIdentification(string peptide, string name, string modification)
        {
            // The modification and name arguments must not be null, since Length and TrimStart are
            // called on them directly and would throw NullReferenceException. The peptide argument
            // is stored as given, null included. Scores, counts and the other strings start at 0
            // or empty, as in the parameterless constructor.
            _eValue = 0.0;
            _mascotScore = 0.0;
            _mass = 0.0;
            _score = 0.0;
            _idNumber = 0;
            _proteinCount = 0;
            _proteinNumber = 0;
            _decoyMatch = false;
            // Text of zero or one character is replaced by "". For example, a one-letter value
            // like M becomes empty while a two-character value like M1 is kept unchanged.
            _modification = (modification.Length > 1 ? modification : "");
            _modificationField = "";
            _peptide = peptide;
            _peptideId = "";
            _preAminoAcid = "";
            _postAminoAcid = "";

            // TrimStart and TrimEnd remove every leading and every trailing double-quote character
            // but leave inner ones. A name wrapped as "P1" or ""P1"" becomes P1, while a quote in
            // the middle of the text stays.
            _name = name;
            _name = _name.TrimStart(new char[] { '"' });
            _name = _name.TrimEnd(new char[] { '"' });
        }

        /// <summary>
        /// Leaves every string empty, Peptide and Name included. This differs from the
        /// three-argument constructor, which keeps the peptide and a trimmed name.
        /// </summary>
        public ExternalIdentification()
        {
            _eValue = 0.0;
            _mascotScore = 0.0;
            _mass = 0.0;
            _score = 0.0;
            _idNumber = 0;
            _proteinCount = 0;
            _proteinNumber = 0;
            _decoyMatch = false;
            _modification = "";
            _modificationField = "";
            _peptide = "";
            _peptideId = "";
            _preAminoAcid = "";
            _postAminoAcid = "";
            _name = "";
        }

        // __properties__

        public double EValue
        {
            get { return (_eValue); }
            set { _eValue = value; }
        }
        public double MascotScore
        {
            get { return (_mascotScore); }
            set { _mascotScore = value; }
        }
        public double Mass
        {
            get { return (_mass); }
            set { _mass = value; }
        }
        public double Score
        {  
            get { return (_score); }
            set { _score = value; }
        }

        public int IdNumber
        {
            get { return (_idNumber); }
            set { _idNumber = value; }
        }
        public int ProteinCount
        {
            get { return (_proteinCount); }
            set { _proteinCount = value; }
        }
        public int ProteinNumber
        {
            get { return (_proteinNumber); }
            set { _proteinNumber = value; }
        }
        /// <summary>
        /// DecoyMatch starts false in both constructors. Its getter returns a single byte to
        /// unmanaged callers through MarshalAs U1.
        /// </summary>
        public bool DecoyMatch
        {
            [return: MarshalAs(UnmanagedType.U1)] 
            get { return (_decoyMatch); }
            set { _decoyMatch = value; }
        }

        public string Modification
        {
            get { return (_modification); }
            set { _modification = value; }
        }
        /// <summary>
        /// Backed by _modificationField, which is separate from _modification. Neither constructor
        /// fills it, so it stays empty until a caller sets it, and setting Modification leaves it
        /// unchanged.
        /// </summary>
        public string OriginalModificationField
        {
            get { return (_modificationField); }
            set { _modificationField = value; } 
        }
        public string Peptide
        {
            get { return (_peptide); }
            set { _peptide = value; }
        }
        public string PeptideId
        {
            get { return (_peptideId); }
            set { _peptideId = value; }
        }
        /// <summary>
        /// PreAminoAcid and PostAminoAcid are strings, not chars, so they can hold any length. Both
        /// start empty.
        /// </summary>
        public string PreAminoAcid
        {
            get { return (_preAminoAcid); }
            set { _preAminoAcid = value; }
        }
        public string PostAminoAcid
        {
            get { return (_postAminoAcid); }
            set { _postAminoAcid = value; }
        }
        public string Name
        {
            get { return (_name); }
            set { _name = value; }
        }
    }

    /// <summary>
    /// Per-file processing settings with many numeric defaults, flags, an instrument model, a
    /// sample type, a file name and a list of files.
    /// </summary>
    [Serializable]
    public class FileInformation
    {
        private double _startTime;
        private double _endTime;
        private float _massAccuracy;
        private float _massTolerance;
        private float _maximumMass;
        private float _maximumPeakWidth;
        private float _msNoise;
        private float _msSignalThreshold;
        private float _resolutionFullScan;
        private float _resolutionCid;
        private float _resolutionEtd;
        private float _resolutionHcd;
        private float _typicalPeakWidth;
        private float _beginningPeakWidth;
        private float _endingPeakWidth;
        private float _maximumRtShift;

        private bool _containsAnalogData;
        private bool _processFiltersSeparately;
        private bool _rawFileInitialized;
        private bool _useOldPeakWidthMethod;

        private InstrumentModel _instrumentModel;
        private MassAnalyzerSampleType _sampleType;

        private string _filename;

        /// <summary>
        /// Never assigned in the constructor, so Files is null on a new instance. This is unlike
        /// the other classes in this document, whose lists start empty. Callers must assign a list
        /// before using Add.
        /// </summary>
        private List<string> _files;

        // __ctors__

        public FileInformation()
        {
            // StartTime and EndTime both start at 0.0 and are double, while the other measurements
            // here are float.
            _startTime = 0.0;
            _endTime = 0.0;
            // Mass accuracy starts at 5.0, tolerance at 0.3 and the mass ceiling at 30000.0. The
            // values are stored as given, and nothing relates them to each other or to
            // DigestParameters' mass window.
            _massAccuracy = 5.0f;
            _massTolerance = 0.3f;
            _maximumMass = 30000.0f;
            _maximumPeakWidth = 1.0f;
            _maximumRtShift = 0.5f;
            _msNoise = 1000.0f;
            _msSignalThreshold = 20.0f;
            // All four resolution values start at 0. Nothing in this class fills them later.
            _resolutionFullScan = 0.0f;
            _resolutionCid = 0.0f;
            _resolutionEtd = 0.0f;
            _resolutionHcd = 0.0f;
            // All three peak-width values start at 0.2, below the MaxPeakWidth default of 1.0.
            // Nothing enforces that ordering after a setter is used.
            _typicalPeakWidth = 0.2f;
            _beginningPeakWidth = 0.2f;
            _endingPeakWidth = 0.2f;

            _containsAnalogData = false;
            _processFiltersSeparately = false; 
            // RawFileInitialized starts false and changes only through its setter. This class
            // never sets it by itself.
            _rawFileInitialized = false;
            _useOldPeakWidthMethod = false;

            // Defaults to InstrumentModel.LTQIonTrap and MassAnalyzerSampleType.Peptide. Both can
            // be replaced with any enum value through the setters.
            _instrumentModel = InstrumentModel.LTQIonTrap;
            _sampleType = MassAnalyzerSampleType.Peptide;

            _filename = "";
        }

        // __properties__

        public double StartTime
        { 
            get { return (_startTime); }
            set { _startTime = value; }
        }
        public double EndTime   
        {
            get { return (_endTime); }
            set { _endTime = value; }
        }
        public float MsNoise    
        { 
            get { return (_msNoise); }
            set { _msNoise = value; }
        } 
        public float MsSignalThreshold    
        {
            get { return (_msSignalThreshold); }
            set { _msSignalThreshold = value; }
        }
        /// <summary>
        /// The property is named MaxPeakWidth over the field _maximumPeakWidth, and MaxRTShift
        /// likewise reads _maximumRtShift. Code uses the short names and serialization uses the
        /// field names.
        /// </summary>
        public float MaxPeakWidth   
        { 
            get { return (_maximumPeakWidth); }
            set { _maximumPeakWidth = value; }
        }
        public float ResolutionFullScan   
        {
            get { return (_resolutionFullScan); }
            set { _resolutionFullScan = value; }
        }
        public float ResolutionCid    
        { 
            get { return (_resolutionCid); }
            set { _resolutionCid = value; }
        }
        public float ResolutionEtd    
        { 
            get { return (_resolutionEtd); }
            set { _resolutionEtd = value; }
        }
        public float ResolutionHcd    
        { 
            get { return (_resolutionHcd); }
            set { _resolutionHcd = value; }
        }
        public float TypicalPeakWidth   
        {
            get { return (_typicalPeakWidth); }
            set { _typicalPeakWidth = value; }
        }
        public float BeginningPeakWidth   
        {
            get { return (_beginningPeakWidth); }
            set { _beginningPeakWidth = value; }
        }
        public float EndingPeakWidth   
        {
            get { return (_endingPeakWidth); }
            set { _endingPeakWidth = value; }
        }
        public float MaxRTShift   
        {
            get { return (_maximumRtShift); }
            set { _maximumRtShift = value; }
        }
        public float MassAccuracy    
        {
            get { return (_massAccuracy); }
            set { _massAccuracy = value; }
        }
        public float MassTolerance    
        {
            get { return (_massTolerance); }
            set { _massTolerance = value; }
        }
        public float MaximumMass    
        {
            get { return (_maximumMass); }
            set { _maximumMass = value; }
        }

        /// <summary>
        /// The attribute sits on the line above the get accessor and still applies only to the
        /// getter's returned value, marshaling it as one byte.
        /// </summary>
        public bool ContainsAnalogData  
        { 
            [return: MarshalAs(UnmanagedType.U1)] 
            get { return (_containsAnalogData); }
            set { _containsAnalogData = value; }
        }
        public bool ProcessFiltersSeparately    
        {
            [return: MarshalAs(UnmanagedType.U1)] get { return (_processFiltersSeparately); }
            set { _processFiltersSeparately = value; }
        }
        public bool UseOldPeakWidthMethod   
        { 
            [return: MarshalAs(UnmanagedType.U1)] get { return (_useOldPeakWidthMethod); }
            set { _useOldPeakWidthMethod = value; }
        }
        public bool RawFileInitialized    
        {
            [return: MarshalAs(UnmanagedType.U1)] get { return (_rawFileInitialized); } 
            set { _rawFileInitialized = value; }
        }

        public MassAnalyzerSampleType SampleType    
        { 
            get { return (_sampleType); } 
            set { _sampleType = value; } 
        }

        public InstrumentModel SelectedInstrumentModel    
        { 
            get { return (_instrumentModel); }
            set { _instrumentModel = value; }
        }

        /// <summary>
        /// Returns whatever list was last assigned, which is null until then. The setter stores the
        /// caller's list by reference.
        /// </summary>
        public List<string> Files   
        { 
            get { return (_files); }
            set { _files = value; }
        }
        /// <summary>
        /// Starts empty and is not linked to the Files list. Setting one leaves the other
        /// unchanged.
        /// </summary>
        public string Filename      
        { 
            get { return (_filename); }
            set { _filename = value; }
        }
    }
}
