/*
 * Holds plain, mutable data records that pass between the algorithm layer and its callers:
 * peptide, target-range, protein, spectrum and spectrum-prediction parameters, plus modification,
 * residue and peptide records. Apart from constructors that set defaults, the logic here is small.
 * ModificationComparer orders ModificationInfo objects by Position, and PeptideBaseUnit builds up
 * modification text by concatenation. PeptideInfo owns a list of ModificationInfo records that
 * such a comparer can sort, and SpectrumPredictionParameters extends InstrumentParameters and can
 * copy its instrument settings from an existing instance. No setter here validates or clamps its
 * value, and no type keeps static state, so each value is whatever was last written.
 */
using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;
using BrimerelFisher.CommonCore.Data.Business;
using BrimerelFisher.CommonCore.Data;
using BrimerelFisher.CommonCore.Data.Interfaces;
using BrimerelFisher.PepFindAlg.ProteinDigester;
using BrimerelFisher.CommonCore.MassSpecPlot;

namespace AlgorithmsLayer
{
    /// <summary>
    /// Mass and charge description of one peptide. Both masses and the charge start at zero and the
    /// peptide text starts empty, so a fresh instance never returns a null Peptide.
    /// </summary>
    [Serializable]
    public class PeptideParameters
    {
        public PeptideParameters()
        {
            _averageMass = 0.0;
            _monoisotopicMass = 0.0;
            _charge = 0;
            _peptide = "";
        }


        public double AverageMass
        {
            get { return (_averageMass); }
            set { _averageMass = value; }
        }

        public double MonoisotopicMass
        {
            get { return (_monoisotopicMass); }
            set { _monoisotopicMass = value; }
        }

        public int Charge
        {
            get { return (_charge); }
            set { _charge = value; }
        }

        public string Peptide
        {
            get { return (_peptide); }
            set { _peptide = value; }
        }



        /// <summary>
        /// Because the class is marked [Serializable], these private fields, not the properties,
        /// are what runtime serialization writes and reads back.
        /// </summary>
        private double _averageMass;
        private double _monoisotopicMass;
        private int _charge;
        private string _peptide;
    }



    //------------------------------------------------------------------------------
    [Serializable]
    public class PeptideTargetParameters
    {
        /// <summary>
        /// All bounds start at zero, so LowMass equals HighMass and LowCharge equals HighCharge
        /// until they are set. Nothing here checks that a low bound is not above its high bound, or
        /// that NumberIsotopes is positive.
        /// </summary>
        public PeptideTargetParameters()
        {
            _lowMass = 0.0;
            _highMass = 0.0;
            _lowCharge = 0;
            _highCharge = 0;
            _numberIsotopes = 0;
        }

        public double LowMass
        {
            get { return (_lowMass); }
            set { _lowMass = value; }
        }

        public double HighMass
        {
            get { return (_highMass); }
            set { _highMass = value; }
        }

        public int LowCharge
        {
            get { return (_lowCharge); }
            set { _lowCharge = value; }
        }

        public int HighCharge
        {
            get { return (_highCharge); }
            set { _highCharge = value; }
        }

        public int NumberIsotopes
        {
            get { return (_numberIsotopes); }
            set { _numberIsotopes = value; }
        }


        private double _lowMass;
        private double _highMass;
        private int _lowCharge;
        private int _highCharge;
        private int _numberIsotopes;
    }

    //------------------------------------------------------------------------------
    [Serializable]
    public class ProteinPropertiesParameters
    {
        /// <summary>
        /// The protease starts as a new Protease rather than null, the sample type as Peptide, and
        /// both strings empty. _massAccuracy is not assigned here and keeps the float default of 0.
        /// </summary>
        public ProteinPropertiesParameters()
        {
            _fastaName = "";
            _protein = "";
            _protease = new Protease();
            _sampleType = MassAnalyzerSampleType.Peptide;
        }


        public float MassAccuracy
        {
            get { return (_massAccuracy); }
            set { _massAccuracy = value; }
        }

        public string Protein
        {
            get { return (_protein); }
            set { _protein = value; }
        }

        public string FastaName
        {
            get { return (_fastaName); }
            set { _fastaName = value; }
        }

        public Protease SelectedProtease
        {
            get { return (_protease); }
            set { _protease = value; }
        }

        public MassAnalyzerSampleType SampleType
        {
            get { return (_sampleType); }
            set { _sampleType = value; }
        }


        private float _massAccuracy;

        private string _protein;

        private string _fastaName;

        private Protease _protease;

        private MassAnalyzerSampleType _sampleType;
    }



    //------------------------------------------------------------------------------
    [Serializable]
    public class SpectralData
    {
        /// <summary>
        /// Every number starts at zero, both strings start empty and the spectrum type starts as
        /// Full. Scan and Labels get new objects, so a caller can read the scan or add labels
        /// without a null check.
        /// </summary>
        public SpectralData()
        {
            _charge = 0;
            _peptideMass = 0.0;
            _precursorMass = 0.0;
            _pValue = 0.0;
            _scanFilter = "";
            _score = 0.0;
            _sequence = "";
            _signalToNoise = 0;
            _totalIonCurrent = 0.0;
            _scan = new GraphicsScan(1);
            _spectrumType = SpectrumType.Full;
            _labels = new List<MSPeak>();
        }


        public double PeptideMass
        {
            get { return (_peptideMass); }
            set { _peptideMass = value; }
        }

        public double PrecursorMass
        {
            get { return (_precursorMass); }
            set { _precursorMass = value; }
        }

        public double PValue
        {
            get { return (_pValue); }
            set { _pValue = value; }
        }

        public double Score
        {
            get { return (_score); }
            set { _score = value; }
        }

        public double TotalIonCurrent
        {
            get { return (_totalIonCurrent); }
            set { _totalIonCurrent = value; }
        }

        public int Charge
        {
            get { return (_charge); }
            set { _charge = value; }
        }

        public int SignalToNoise
        {
            get { return (_signalToNoise); }
            set { _signalToNoise = value; }
        }

        public GraphicsScan Scan
        {
            get { return (_scan); }
            set { _scan = value; }
        }

        public SpectrumType SelectedSpectrumType
        {
            get { return (_spectrumType); }
            set { _spectrumType = value; }
        }


        public string Sequence
        {
            get { return (_sequence); }
            set { _sequence = value; }
        }

        public string ScanFilter
        {
            get { return (_scanFilter); }
            set { _scanFilter = value; }
        }

        /// <summary>
        /// The setter swaps the list reference itself, so a caller still holding the previous list
        /// no longer sees changes made through Labels, and assigning null makes Labels return null.
        /// </summary>
        public List<MSPeak> Labels
        {
            get { return (_labels); }
            set { _labels = value; }
        }


        private int _charge;
        private double _peptideMass;
        private double _precursorMass;
        private double _pValue;
        private string _scanFilter;
        private double _score;
        private string _sequence;
        private int _signalToNoise;
        private double _totalIonCurrent;
        private GraphicsScan _scan;
        private SpectrumType _spectrumType;
        private List<MSPeak> _labels;
    }




    //------------------------------------------------------------------------------
    [Serializable]
    public class SpectrumPredictionParameters : InstrumentParameters
    {
        /// <summary>
        /// Builds prediction parameters from existing instrument settings. With no explicit base
        /// call, the parameterless InstrumentParameters constructor runs first, and the six listed
        /// settings are then copied over its defaults. Any other base state keeps those defaults,
        /// and a null argument throws NullReferenceException on the first copy.
        /// </summary>
        public SpectrumPredictionParameters(InstrumentParameters parameters)
        {
            CollisionEnergy = parameters.CollisionEnergy;
            IsolationWidth = parameters.IsolationWidth;
            ReactionTime = parameters.ReactionTime;
            Resolution = parameters.Resolution;
            SelectedFragmentType = parameters.SelectedFragmentType;
            SelectedInstrumentModel = parameters.SelectedInstrumentModel;

            _ionsUsed = new IonsUsed();
            _ionsUsed.SetIonsUsed(FragmentType.Automatic, _selectedSampleType);
            _charge = 0;
            // The default mass window here is 100 to 3000, while the parameterless constructor
            // uses 100 to 2000, so the starting window depends on which constructor built the
            // object.
            _lowMass = 100;
            _highMass = 3000;
            _peptideMass = 0;
            _precursorMass = 0.0;
            _tolerance = 10;
            _id = "";
            _peptide = "";
            _selectedFileNumber = 0;
            // SelectedIndex starts at -1 here; the parameterless constructor leaves it at the int
            // default of 0.
            _selectedIndex = -1;
            _selectedPeptideNumber = 0;
            _useCustomSequence = false;
            _useIndividualIons = false;
            _selectedSampleType = MassAnalyzerSampleType.Peptide;
            _spectralPredictionMethod = SpectralPredictionMethod.Kinetic;
        }


        /// <summary>
        /// Sets only the mass window, charge, masses, tolerance, peptide, sample type, prediction
        /// method and ion selection. By language default, Id stays null, SelectedIndex and the file
        /// and peptide numbers stay 0, and both Use flags stay false.
        /// </summary>
        public SpectrumPredictionParameters() : base()
        {
            _charge = 0;
            _lowMass = 100;
            _highMass = 2000;
            _peptideMass = 0;
            _precursorMass = 0.0;
            _tolerance = 10;
            _peptide = "";
            _selectedSampleType = MassAnalyzerSampleType.Peptide;
            _spectralPredictionMethod = SpectralPredictionMethod.Kinetic;
            // The ion selection is configured after _selectedSampleType has been set to Peptide,
            // so SetIonsUsed receives Peptide together with the Automatic fragment type.
            _ionsUsed = new IonsUsed();
            _ionsUsed.SetIonsUsed(FragmentType.Automatic, _selectedSampleType);
        }


        public double PrecursorMass
        {
            get { return (_precursorMass); }
            set { _precursorMass = value; }
        }


        public double Tolerance
        {
            get { return (_tolerance); }
            set { _tolerance = value; }
        }

        public float LowMass
        {
            get { return (_lowMass); }
            set { _lowMass = value; }
        }

        public float HighMass
        {
            get { return (_highMass); }
            set { _highMass = value; }
        }

        public float PeptideMass
        {
            get { return (_peptideMass); }
            set { _peptideMass = value; }
        }

        public int Charge
        {
            get { return (_charge); }
            set { _charge = value; }
        }

        public int SelectedFileNumber
        {
            get { return (_selectedFileNumber); }
            set { _selectedFileNumber = value; }
        }

        public int SelectedIndex
        {
            get { return (_selectedIndex); }
            set { _selectedIndex = value; }
        }

        public int SelectedPeptideNumber
        {
            get { return (_selectedPeptideNumber); }
            set { _selectedPeptideNumber = value; }
        }

        public bool UseCustomSequence
        {
            get { return (_useCustomSequence); }
            set { _useCustomSequence = value; }
        }

        public bool UseIndividualIons
        {
            get { return (_useIndividualIons); }
            set { _useIndividualIons = value; }
        }



        public string Id
        {
            get { return (_id); }
            set { _id = value; }
        }

        public string Peptide
        {
            get { return (_peptide); }
            set { _peptide = value; }
        }


        /// <summary>
        /// Assigning SelectedIons replaces the whole IonsUsed object rather than reconfiguring the
        /// existing one, so earlier references to it go stale.
        /// </summary>
        public IonsUsed SelectedIons
        {
            get { return (_ionsUsed); }
            set { _ionsUsed = value; }
        }

        public MassAnalyzerSampleType SelectedSampleType
        {
            get { return (_selectedSampleType); }
            set { _selectedSampleType = value; }
        }

        public SpectralPredictionMethod SelectedSpectralPredictionMethod
        {
            get { return (_spectralPredictionMethod); }
            set { _spectralPredictionMethod = value; }
        }



        private double _precursorMass;
        private double _tolerance;
        private float _lowMass;
        private float _highMass;
        private float _peptideMass;
        private string _id;
        private string _peptide;
        private int _charge;
        private int _selectedFileNumber;
        private int _selectedIndex;
        private int _selectedPeptideNumber;
        private bool _useCustomSequence;
        private bool _useIndividualIons;
        private IonsUsed _ionsUsed;
        private MassAnalyzerSampleType _selectedSampleType;
        private SpectralPredictionMethod _spectralPredictionMethod;
    }



    //------------------------------------------------------------------------------
    public class ModificationInfo
    {
        /// <summary>
        /// Full constructor: every field except NumberAcetylated comes from the arguments, and
        /// NumberAcetylated starts at 0 in every overload of this class. The MarshalAs attributes
        /// fix the interop form: a char crosses as a 2-byte unsigned value and a bool as a single
        /// byte rather than the default 4-byte BOOL.
        /// </summary>
        public ModificationInfo(string name, string alternateName, string formula, double mass 
                                      , int position, [MarshalAs(UnmanagedType.U2)] char aminoAcid, [MarshalAs(UnmanagedType.U1)] bool staticMod)
        {
            _alternateName = alternateName;
            _formula = formula;
            _name = name;
            _mass = mass;
            _numberAcetylated = 0;
            _position = position;
            _aminoAcid = aminoAcid;
            _staticModification = staticMod;
        }

        /// <summary>
        /// Same as the full constructor except that StaticModification is always false, whatever
        /// the position.
        /// </summary>
        public ModificationInfo(string name, string alternateName, string formula, double mass
                                      , int position, [MarshalAs(UnmanagedType.U2)] char aminoAcid)
        {
            _alternateName = alternateName;
            _formula = formula;
            _name = name;
            _mass = mass;
            _numberAcetylated = 0;
            _position = position;
            _aminoAcid = aminoAcid;
            _staticModification = false;
        }




        /// <summary>
        /// Overloads that take no position or residue set Position to 0, AminoAcid to the null
        /// character and StaticModification to false.
        /// </summary>
        public ModificationInfo(string name,  string alternateName, string formula, double mass)
        {
            _alternateName = alternateName;
            _formula = formula;
            _name = name;
            _mass = mass;
            _numberAcetylated = 0;
            _position = 0;
            _aminoAcid = '\0';
            _staticModification = false;
        }






        /// <summary>
        /// Formula is set to an empty string here rather than left null.
        /// </summary>
        public ModificationInfo(string name, string alternateName, double mass)
        {
            _alternateName = alternateName;
            _formula = "";
            _name = name;
            _mass = mass;
            _numberAcetylated = 0;
            _position = 0;
            _aminoAcid = '\0';
            _staticModification = false;
        }


        /// <summary>
        /// Mass is left at 0.0 even though a formula is supplied, because nothing in this class
        /// computes a mass from a formula.
        /// </summary>
        public ModificationInfo(string name, string alternateName, string formula)
        {
            _alternateName = alternateName;
            _formula = formula;
            _name = name;
            _mass = 0.0;
            _numberAcetylated = 0;
            _position = 0;
            _aminoAcid = '\0';
            _staticModification = false;
        }


        /// <summary>
        /// StaticModification is derived from the position: position 3 gives true, while 0 or any
        /// negative position gives false.
        /// </summary>
        public ModificationInfo(string name, double mass, int position, [MarshalAs(UnmanagedType.U2)] char aminoAcid)
        {
            _alternateName = "";
            _formula = "";
            _name = name;
            _mass = mass;
            _numberAcetylated = 0;
            _position = position;
            _aminoAcid = aminoAcid;
            _staticModification = (position > 0);
        }





        /// <summary>
        /// Residue-only overload: mass and position stay 0, and the static flag comes straight from
        /// the argument.
        /// </summary>
        public ModificationInfo(string name, [MarshalAs(UnmanagedType.U2)] char aminoAcid, [MarshalAs(UnmanagedType.U1)] bool staticMod)
        {
            _alternateName = "";
            _formula = "";
            _name = name;
            _mass = 0.0;
            _numberAcetylated = 0;
            _position = 0;
            _aminoAcid = aminoAcid;
            _staticModification = staticMod;
        }



        /// <summary>
        /// StaticModification follows position &gt; 0, as in the residue overload. With an int
        /// literal such as new ModificationInfo("X", 16), C# picks this overload over (name,
        /// double), so 16 becomes a position (static true, mass 0). Pass 16.0 to set a mass
        /// instead.
        /// </summary>
        public ModificationInfo(string name, int position)
        {
            _alternateName = "";
            _formula = "";
            _name = name;
            _mass = 0.0;
            _numberAcetylated = 0;
            _position = position;
            _aminoAcid = '\0';
            _staticModification = (position > 0);
        }



        public ModificationInfo(string name, string alternateName)
        {
            _alternateName = alternateName;
            _formula = "";
            _name = name;
            _mass = 0.0;
            _numberAcetylated = 0;
            _position = 0;
            _aminoAcid = '\0';
            _staticModification = false;
        }



        /// <summary>
        /// Only the name and mass are set. A double argument binds here, but an int literal binds
        /// to the (name, position) overload.
        /// </summary>
        public ModificationInfo(string name, double mass)
        {
            _alternateName = "";
            _formula = "";
            _name = name;
            _mass = mass;
            _numberAcetylated = 0;
            _position = 0;
            _aminoAcid = '\0';
            _staticModification = false;
        }



        /// <summary>
        /// Name only: text fields are empty, numbers are zero, the residue is the null character
        /// and the modification is not static.
        /// </summary>
        public ModificationInfo(string name)
        {
            _alternateName = "";
            _formula = "";
            _name = name;
            _mass = 0.0;
            _numberAcetylated = 0;
            _position = 0;
            _aminoAcid = '\0';
            _staticModification = false;
        }



        /// <summary>
        /// The accessor attributes repeat the 2-byte unsigned char marshaling used by the
        /// constructors, so the residue crosses interop in the same form both ways.
        /// </summary>
        public char AminoAcid
        {
            [return: MarshalAs(UnmanagedType.U2)]
            get 	{ return(_aminoAcid); }
            [param: MarshalAs(UnmanagedType.U2)]
            set 	{ _aminoAcid = value; }
        }




        public double Mass
        {
            get 	{ return(_mass); }
            set 	{ _mass = value; }
        }




        public int NumberAcetylated
        {
            get 	{ return(_numberAcetylated); }
            set 	{ _numberAcetylated = value; }
        }



        public int Position
        {
            get 	{ return(_position); }
            set 	{ _position = value; }
        }




        /// <summary>
        /// A single-byte bool form on both accessors, matching the constructor parameters.
        /// </summary>
        public bool StaticModification
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get 	{ return(_staticModification); }
            [param: MarshalAs(UnmanagedType.U1)]
            set 	{ _staticModification = value; }
       }




        public string AlternateName
        {
            get 	{ return(_alternateName); }
            set 	{ _alternateName = value; }
        }

        public string Formula
        {
            get 	{ return(_formula); }
            set 	{ _formula = value; }
        }

        public string Name
        {
            get 	{ return(_name); }
            set 	{ _name = value; }
        }




        private string _alternateName;
        private string _formula;
        private string _name;
        private double _mass;
        private int _position;
        private int _numberAcetylated;
        private bool _staticModification;
        private char _aminoAcid;
    };




    //------------------------------------------------------------------------------
    public class ModificationComparer : System.Collections.Generic.IComparer<ModificationInfo>
    {
        /// <summary>
        /// Orders modifications by ascending Position, for use with sorting methods that take an
        /// IComparer. For x.Position 3 and y.Position 1 it returns 1, so the position 1 entry sorts
        /// first. Virtual, so a subclass can change the ordering.
        /// </summary>
        public virtual int Compare(ModificationInfo x, ModificationInfo y)
        {
            // A null on either side skips the position test and falls through to 0, so a null
            // compares as equal to any element.
            if ((x != null) && (y != null))
            {
                if (x.Position > y.Position)
                    return (1);
                else if (x.Position < y.Position)
                    return (-1);
            }
            // Equal positions also return 0. List<T>.Sort is not stable, so modifications that
            // share a position may come out in any relative order.
            return (0);
        }
    }






    //------------------------------------------------------------------------------
    public class PeptideBaseUnit
    {
        /// <summary>
        /// One residue plus the modification text attached to it. Passing null for modification
        /// stores null, but AddModification still works afterwards because C# string concatenation
        /// treats null as empty.
        /// </summary>
        public PeptideBaseUnit([MarshalAs(UnmanagedType.U2)] char aminoAcid, string modification)
        {
            _aminoAcid = aminoAcid;
            _modifications = modification;
        }



        public PeptideBaseUnit([MarshalAs(UnmanagedType.U2)] char aminoAcid)
        {
            _aminoAcid = aminoAcid;
            _modifications = "";
        }


        public PeptideBaseUnit()
        {
            _aminoAcid = '\0';
            _modifications = "";
        }



        /// <summary>
        /// Appends with no separator: starting from empty, adding "a" and then "b" gives "ab".
        /// Callers that later need to split the entries must supply their own delimiter.
        /// </summary>
        public void AddModification(string modification)
        {
            _modifications = _modifications + modification;
        }



        /// <summary>
        /// Returns the accumulated text, which is null only when the two-argument constructor
        /// received null and nothing has been appended since.
        /// </summary>
        public string Modifications()
        {
            return (_modifications);
        }

        /// <summary>
        /// The residue is returned with the same 2-byte unsigned marshaling used for the
        /// constructor parameter.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U2)]
        public char AminoAcid()
        {
            return (_aminoAcid);
        }




        private string _modifications;

        private char _aminoAcid;
    }





    //------------------------------------------------------------------------------
    public class PeptideInfo
    {
        /// <summary>
        /// Derives a new record from an existing one. Text, start and end times, charge, component
        /// id, protein id and the oligonucleotide flag are copied from info, while mass, retention
        /// time and isotope number come from the arguments. It reads info's private fields
        /// directly, so a null info throws on the first line.
        /// </summary>
        public PeptideInfo(PeptideInfo info, double mass, double time, int number)
        {
            _comment = info._comment;
            _formula = info._formula;
            _modification = info._modification;
            _neutralFormula = info._neutralFormula;
            _peptide = info._peptide;
            _sequence = info._sequence;
            _mass = mass;
            _retentionTime = time;
            _startTime = info._startTime;
            _endTime = info._endTime;
            _charge = info._charge;
            _componentId = info._componentId;
            _isotopeNumber = number;
            _proteinId = info._proteinId;
            _isOligoNucleotide = info._isOligoNucleotide;
        }







        /// <summary>
        /// Full constructor. The retention time is always set to 0 here, while start and end times
        /// come from the arguments. The isotope list starts empty.
        /// </summary>
        public PeptideInfo(string peptide, string sequence, string modification, string formula, string neutralFormula, double mass
            , double startTime, double endTime, int charge, int componentId, int isotopeNumber, int proteinId 
            , [MarshalAs(UnmanagedType.U1)] bool isOlogiNucleotide, string comment, List<ModificationInfo> listMods)
        {
            _listModifications = new List<ModificationInfo>();
            _listIsotopes = new List<double>();
            _comment = comment;
            _formula = formula;
            _modification = modification;
            _neutralFormula = neutralFormula;
            _peptide = peptide;
            _sequence = sequence;
            _mass = mass;
            _retentionTime = 0;
            _startTime = startTime;
            _endTime = endTime;
            _charge = charge;
            _componentId = componentId;
            _isotopeNumber = isotopeNumber;
            _proteinId = proteinId;
            _isOligoNucleotide = isOlogiNucleotide;
            // AddRange copies the references into this instance's own list, so later adds or
            // removes on the caller's list do not affect it, though the ModificationInfo objects
            // themselves are shared. A null listMods leaves an empty list.
            if (listMods != null)
                _listModifications.AddRange(listMods);
        }




        /// <summary>
        /// Takes the retention time from time, sets start and end times to 0, leaves comment,
        /// modification and neutral formula empty, and marks the record as not an oligonucleotide.
        /// </summary>
        public PeptideInfo(string peptide, string sequence, string formula, double mass, double time, int charge 
                   , int componentId, int isotopeNumber, int proteinId)
        {
            _listModifications = new List<ModificationInfo>();
            _listIsotopes = new List<double>();
            _comment = "";
            _formula = formula;
            _modification = "";
            _neutralFormula = "";
            _peptide = peptide;
            _sequence = sequence;
            _mass = mass;
            _retentionTime = time;
            _startTime = 0;
            _endTime = 0;
            _charge = charge;
            _componentId = componentId;
            _isotopeNumber = isotopeNumber;
            _proteinId = proteinId;
            _isOligoNucleotide = false;
        }



        /// <summary>
        /// Lightweight form: the mass and component id are 0, the isotope number is -1, and the id
        /// argument is stored as ProteinId.
        /// </summary>
        public PeptideInfo(string peptide, string sequence, double time, int charge, int id)
        {
            _listModifications = new List<ModificationInfo>();
            _listIsotopes = new List<double>();
            _comment = "";
            _formula = "";
            _modification = "";
            _neutralFormula = "";
            _peptide = peptide;
            _sequence = sequence;
            _mass = 0;
            _retentionTime = time;
            _startTime = 0;
            _endTime = 0;
            _charge = charge;
            _componentId = 0;
            _isotopeNumber = -1;
            _proteinId = id;
            _isOligoNucleotide = false;
        }




        /// <summary>
        /// Everything is empty or zero except the isotope number, which starts at -1 as in the
        /// five-argument constructor.
        /// </summary>
        public PeptideInfo()
        {
            _listModifications = new List<ModificationInfo>();
            _listIsotopes = new List<double>();
            _comment = "";
            _formula = "";
            _modification = "";
            _neutralFormula = "";
            _peptide = "";
            _sequence = "";
            _mass = 0;
            _retentionTime = 0;
            _startTime = 0;
            _endTime = 0;
            _charge = 0;
            _componentId = 0;
            _isotopeNumber = -1;
            _proteinId = 0;
            _isOligoNucleotide = false;
        }




        /// <summary>
        /// Both list properties return the live list, so callers can add to it in place. Setting
        /// them replaces the reference and may store null.
        /// </summary>
        public List<double> Isotopes 
        { 
            get { return (_listIsotopes); }
            set { _listIsotopes = value; }
        }



        public List<ModificationInfo> Modifications
        {
            get { return (_listModifications); }
            set { _listModifications = value; }
        }


        /// <summary>
        /// The scalar values are read through methods. Only charge and formula have setters
        /// (SetCharge, SetFormula), so every other scalar is fixed once the object is constructed.
        /// </summary>
        public string Comment()
        {
            return (_comment);
        }

        public string Formula()
        {
           return(_formula);
        }

        public string NeutralFormula()
        {
           return(_neutralFormula);
        }



        public string Peptide()
        {
            return (_peptide);
        }


        public string Sequence()
        {
            return (_sequence);
        }


        public string Modification()
        {
            return (_modification);
        }







        public double Mass()
        {
            return(_mass);
        }


        public double RetentionTime()
        {
            return(_retentionTime);
        }


        public double StartTime()
        {
            return(_startTime);
        }


        public double EndTime()
        {
           return(_endTime);
        }


        public int Charge()
        {
            return(_charge);
        }

        public int ComponentId()
        {
            return(_componentId);
        }


        public int IsotopeNumber()
        {
            return(_isotopeNumber);
        }


        public int ProteinId()
        {
            return(_proteinId);
        }



        /// <summary>
        /// Returned as a single byte across interop, matching the bool constructor parameter.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsOligoNucleotide()
        {
            return(_isOligoNucleotide);
        }



        /// <summary>
        /// The new charge is stored as given; zero or negative values are accepted without a check.
        /// </summary>
        public void SetCharge(int charge)
        {
            _charge = charge;
        }

        public void SetFormula(string formula)
        {
            _formula = formula;
        }







  
        private string _comment;
        private string _formula;
        private string _modification;
        private string _neutralFormula;
        private string _peptide;
        private string _sequence;

        private double _mass;
        private double _retentionTime;
        private double _startTime;
        private double _endTime;

        private int _charge;
        private int _componentId;
        private int _isotopeNumber;
        private int _proteinId;

        private bool _isOligoNucleotide;

        private List<double> _listIsotopes;
        private List<ModificationInfo> _listModifications;
    }

}
