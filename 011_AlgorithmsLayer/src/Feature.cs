/*
 * Holds one detected or identified feature as a flat set of values. Feature adds scan, timing,
 * scoring, sequence and protein fields to the mass, charge and intensity values it inherits from
 * PeakBase. Each property is a direct get/set over one private field, with no validation and no
 * link between related values, so later readers see exactly what a caller wrote. ParsedSequence is
 * the single derived member: it reads the stored sequence and strips spaces on every access. The
 * class has no constructor and no methods, so its state is whatever callers assign after creation.
 */
namespace AlgorithmsLayer
{
    /// <summary>
    /// Marked [Serializable], so formatter-based serialization writes the private fields here and
    /// in PeakBase by name; renaming or retyping a field changes what stored data can be read back.
    /// With no constructor, numeric fields start at 0, string fields at null, and the two enum
    /// fields at the value 0, whether or not that is a named member.
    /// </summary>
    [global::System.Serializable]
    public class Feature : PeakBase
    {
        /// <summary>
        /// The double fields below hold peak-detection, timing and scoring values; none is computed
        /// inside this class, they are only stored.
        /// </summary>
        private double _mzTriggeringPeakDetection;

        private double _xicRangeTolerance;

        private double _signalToNoiseRatio;

        private double _noise;

        private double _peakWidth;

        private double _score;

        /// <summary>
        /// _startTime and _endTime are independent; nothing here requires StartTime to be at or
        /// below EndTime, and TimeShift is not applied to either of them.
        /// </summary>
        private double _startTime;

        private double _endTime;

        private double _timeShift;

        private double _struturalResolution;

        private double _externalScore;

        /// <summary>
        /// The scan fields are plain ints too: NumberOfScans is not recomputed from StartScan and
        /// EndScan, so changing one leaves the others as they were.
        /// </summary>
        private int _scanNumber;

        private int _numberOfScans;

        private int _startScan;

        private int _endScan;

        private int _index;

        private int _chainId;

        private int _sourceId;

        private int _digestPosition;

        private int _groupNumber;

        /// <summary>
        /// _ionsMatched and _ionsTotal are stored separately; no ratio is formed and nothing checks
        /// that matched is at or below total.
        /// </summary>
        private int _ionsMatched;

        private int _ionsTotal;

        private int _isomerCount;

        private int _isomerGroup;

        /// <summary>
        /// _missedCleavages is exposed through the property MissCleavages, not through a property
        /// named after the field.
        /// </summary>
        private int _missedCleavages;

        private int _ms2Id;

        private int _proteinCount;

        private int _repeatCount;

        private int _sequenceLength;

        private int _sequenceStartPosition;

        private int _sequenceEndPosition;

        private PeakIntegrationType _integrationType;

        /// <summary>
        /// Reference-typed fields from here on start as null, not as empty strings, because no
        /// constructor sets them.
        /// </summary>
        private string _comment;

        private string _id;

        private string _modification;

        private string _peptideId;

        private string _position;

        private string _proteinId;

        /// <summary>
        /// _proteins backs the ProteinsList property; it is a single string, so any separation
        /// between several proteins lives in its text, not in a collection.
        /// </summary>
        private string _proteins;

        private string _scanFilter;

        /// <summary>
        /// _sequence is the only field with a derived reader: both Sequence and ParsedSequence read
        /// it.
        /// </summary>
        private string _sequence;

        private string _sequenceVariant;

        private string _site;

        private string _tag;

        private string _topPeptideId;

        private IdentificationType _idType;

        public double MzTriggeringPeakDetection
        {
            get
            {
                return this._mzTriggeringPeakDetection;
            }
            set
            {
                this._mzTriggeringPeakDetection = value;
            }
        }

        public double Noise
        {
            get
            {
                return this._noise;
            }
            set
            {
                this._noise = value;
            }
        }

        public double XicRangeTolerance
        {
            get
            {
                return this._xicRangeTolerance;
            }
            set
            {
                this._xicRangeTolerance = value;
            }
        }

        public double SignalToNoiseRatio
        {
            get
            {
                return this._signalToNoiseRatio;
            }
            set
            {
                this._signalToNoiseRatio = value;
            }
        }

        public double PeakWidth
        {
            get
            {
                return this._peakWidth;
            }
            set
            {
                this._peakWidth = value;
            }
        }

        public double Score
        {
            get
            {
                return this._score;
            }
            set
            {
                this._score = value;
            }
        }

        public double StartTime
        {
            get
            {
                return this._startTime;
            }
            set
            {
                this._startTime = value;
            }
        }

        public double EndTime
        {
            get
            {
                return this._endTime;
            }
            set
            {
                this._endTime = value;
            }
        }

        public double TimeShift
        {
            get
            {
                return this._timeShift;
            }
            set
            {
                this._timeShift = value;
            }
        }

        /// <summary>
        /// The property keeps the spelling StruturalResolution, matching its backing field; code
        /// that refers to it must use that spelling.
        /// </summary>
        public double StruturalResolution
        {
            get
            {
                return this._struturalResolution;
            }
            set
            {
                this._struturalResolution = value;
            }
        }

        public double ExternalScore
        {
            get
            {
                return this._externalScore;
            }
            set
            {
                this._externalScore = value;
            }
        }

        public int NumberOfScans
        {
            get
            {
                return this._numberOfScans;
            }
            set
            {
                this._numberOfScans = value;
            }
        }

        /// <summary>
        /// ScanNumber is a single scan value stored beside StartScan and EndScan; it is not checked
        /// to fall between them.
        /// </summary>
        public int ScanNumber
        {
            get
            {
                return this._scanNumber;
            }
            set
            {
                this._scanNumber = value;
            }
        }

        public int StartScan
        {
            get
            {
                return this._startScan;
            }
            set
            {
                this._startScan = value;
            }
        }

        public int EndScan
        {
            get
            {
                return this._endScan;
            }
            set
            {
                this._endScan = value;
            }
        }

        public int Index
        {
            get
            {
                return this._index;
            }
            set
            {
                this._index = value;
            }
        }

        public int ChainId
        {
            get
            {
                return this._chainId;
            }
            set
            {
                this._chainId = value;
            }
        }

        public int SourceId
        {
            get
            {
                return this._sourceId;
            }
            set
            {
                this._sourceId = value;
            }
        }

        public int MS2Id
        {
            get
            {
                return this._ms2Id;
            }
            set
            {
                this._ms2Id = value;
            }
        }

        public int DigestPosition
        {
            get
            {
                return this._digestPosition;
            }
            set
            {
                this._digestPosition = value;
            }
        }

        public int GroupNumber
        {
            get
            {
                return this._groupNumber;
            }
            set
            {
                this._groupNumber = value;
            }
        }

        public int IonsMatched
        {
            get
            {
                return this._ionsMatched;
            }
            set
            {
                this._ionsMatched = value;
            }
        }

        public int IonsTotal
        {
            get
            {
                return this._ionsTotal;
            }
            set
            {
                this._ionsTotal = value;
            }
        }

        public int IsomerCount
        {
            get
            {
                return this._isomerCount;
            }
            set
            {
                this._isomerCount = value;
            }
        }

        public int IsomerGroup
        {
            get
            {
                return this._isomerGroup;
            }
            set
            {
                this._isomerGroup = value;
            }
        }

        /// <summary>
        /// MissCleavages reads and writes _missedCleavages; the differing names matter when
        /// searching for uses of either.
        /// </summary>
        public int MissCleavages
        {
            get
            {
                return this._missedCleavages;
            }
            set
            {
                this._missedCleavages = value;
            }
        }

        public int ProteinCount
        {
            get
            {
                return this._proteinCount;
            }
            set
            {
                this._proteinCount = value;
            }
        }

        public int RepeatCount
        {
            get
            {
                return this._repeatCount;
            }
            set
            {
                this._repeatCount = value;
            }
        }

        /// <summary>
        /// SequenceLength is stored on its own and is not recomputed when Sequence is set, so it
        /// can differ from Sequence.Length or ParsedSequence.Length.
        /// </summary>
        public int SequenceLength
        {
            get
            {
                return this._sequenceLength;
            }
            set
            {
                this._sequenceLength = value;
            }
        }

        /// <summary>
        /// Start and end positions are plain ints, with no check that the start is at or below the
        /// end or that they agree with SequenceLength.
        /// </summary>
        public int SequenceStartPosition
        {
            get
            {
                return this._sequenceStartPosition;
            }
            set
            {
                this._sequenceStartPosition = value;
            }
        }

        public int SequenceEndPosition
        {
            get
            {
                return this._sequenceEndPosition;
            }
            set
            {
                this._sequenceEndPosition = value;
            }
        }

        public PeakIntegrationType IntegrationType
        {
            get
            {
                return this._integrationType;
            }
            set
            {
                this._integrationType = value;
            }
        }

        public string Comment
        {
            get
            {
                return this._comment;
            }
            set
            {
                this._comment = value;
            }
        }

        public string Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        public string Modification
        {
            get
            {
                return this._modification;
            }
            set
            {
                this._modification = value;
            }
        }

        public string PeptideId
        {
            get
            {
                return this._peptideId;
            }
            set
            {
                this._peptideId = value;
            }
        }

        public string Position
        {
            get
            {
                return this._position;
            }
            set
            {
                this._position = value;
            }
        }

        public string ProteinId
        {
            get
            {
                return this._proteinId;
            }
            set
            {
                this._proteinId = value;
            }
        }

        public string ProteinsList
        {
            get
            {
                return this._proteins;
            }
            set
            {
                this._proteins = value;
            }
        }

        /// <summary>
        /// Sequence returns the text exactly as stored, spaces included; ParsedSequence gives the
        /// form with spaces removed.
        /// </summary>
        public string Sequence
        {
            get
            {
                return this._sequence;
            }
            set
            {
                this._sequence = value;
            }
        }

        /// <summary>
        /// Computed on each read and read-only: it returns the stored sequence with every space
        /// character removed, so "PEP TIDE" becomes "PEPTIDE". Only the ordinary space is removed;
        /// tabs and other whitespace stay.
        /// </summary>
        public string ParsedSequence
        {
            get
            {
                // The null check keeps a null sequence from throwing on Replace; a null stored
                // value is returned as null.
                if (this._sequence != null)
                {
                    // Replace builds a new string and _sequence is left unchanged, so the spaced
                    // form stays available through Sequence.
                    return this._sequence.Replace(" ", "");
                }
                return this._sequence;
            }
        }

        public string SequenceVariant
        {
            get
            {
                return this._sequenceVariant;
            }
            set
            {
                this._sequenceVariant = value;
            }
        }

        public string ScanFilter
        {
            get
            {
                return this._scanFilter;
            }
            set
            {
                this._scanFilter = value;
            }
        }

        public string Site
        {
            get
            {
                return this._site;
            }
            set
            {
                this._site = value;
            }
        }

        public string Tag
        {
            get
            {
                return this._tag;
            }
            set
            {
                this._tag = value;
            }
        }

        public string TopPeptideId
        {
            get
            {
                return this._topPeptideId;
            }
            set
            {
                this._topPeptideId = value;
            }
        }

        /// <summary>
        /// IdType is not set anywhere in this class, so until assigned it reads as the enum value
        /// 0.
        /// </summary>
        public IdentificationType IdType
        {
            get
            {
                return this._idType;
            }
            set
            {
                this._idType = value;
            }
        }
    }
}
