/*
 * Carries the settings for peptide identification: mass accuracy, a peptide mass limit, a minimum
 * confidence, a modification mass window and count, four feature flags, and the glycosylation,
 * MS/MS identification and substitution choices. The constructor gives every field a fixed
 * default. After that, each property stores whatever a caller assigns, without validation and
 * without cross-checks between related values.
 */
namespace AlgorithmsLayer
{
    [global::System.Serializable]
    public class PeptideIdentification : ItemIdentifier
    {
        /// <summary>
        /// The three float limits are mass accuracy, maximum peptide mass and minimum confidence;
        /// the modification mass bounds that follow are ints, not floats.
        /// </summary>
        private float _massAccuracy;

        private float _maximumPeptideMass;

        private float _minimumConfidence;

        /// <summary>
        /// _minimumModificationMass and _maximumModificationMass form a window that defaults to
        /// -129 through 162, crossing zero; nothing checks that the minimum stays at or below the
        /// maximum.
        /// </summary>
        private int _maximumModificationMass;

        private int _minimumModificationMass;

        /// <summary>
        /// _maximumModificationsPerPeptide is a count that defaults to 1, independent of the mass
        /// window.
        /// </summary>
        private int _maximumModificationsPerPeptide;

        private bool _doCrosslinks;

        private bool _doDeamidationQuantitation;

        private bool _doResidueDeletion;

        private bool _doSequenceStatistics;

        /// <summary>
        /// The type and field names keep the spelling Gylcosylation as they stand, and code that
        /// refers to them must match it.
        /// </summary>
        private GylcosylationType _gylcosylationType;

        private MsMsIdentificationType _msmsIdentificationType;

        private SubstitutionTypes _substitutionTypes;

        public float MassAccuracy
        {
            get
            {
                return this._massAccuracy;
            }
            set
            {
                this._massAccuracy = value;
            }
        }

        public float MaximumPeptideMass
        {
            get
            {
                return this._maximumPeptideMass;
            }
            set
            {
                this._maximumPeptideMass = value;
            }
        }

        public float MinimumConfidence
        {
            get
            {
                return this._minimumConfidence;
            }
            set
            {
                this._minimumConfidence = value;
            }
        }

        public int MaximumModificationMass
        {
            get
            {
                return this._maximumModificationMass;
            }
            set
            {
                this._maximumModificationMass = value;
            }
        }

        public int MinimumModificationMass
        {
            get
            {
                return this._minimumModificationMass;
            }
            set
            {
                this._minimumModificationMass = value;
            }
        }

        public int MaximumModificationsPerPeptide
        {
            get
            {
                return this._maximumModificationsPerPeptide;
            }
            set
            {
                this._maximumModificationsPerPeptide = value;
            }
        }

        /// <summary>
        /// The four Do flags use MarshalAs U1, so each crosses an interop boundary as a single
        /// byte.
        /// </summary>
        public bool DoCrosslinks
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return this._doCrosslinks;
            }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                this._doCrosslinks = value;
            }
        }

        public bool DoDeamidationQuantitation
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return this._doDeamidationQuantitation;
            }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                this._doDeamidationQuantitation = value;
            }
        }

        public bool DoResidueDeletion
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return this._doResidueDeletion;
            }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                this._doResidueDeletion = value;
            }
        }

        /// <summary>
        /// DoSequenceCoverageStatistics reads and writes _doSequenceStatistics; it is the only flag
        /// whose default is true.
        /// </summary>
        public bool DoSequenceCoverageStatistics
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return this._doSequenceStatistics;
            }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                this._doSequenceStatistics = value;
            }
        }

        public GylcosylationType Gylcosylation
        {
            get
            {
                return this._gylcosylationType;
            }
            set
            {
                this._gylcosylationType = value;
            }
        }

        public MsMsIdentificationType MsMsIdentification
        {
            get
            {
                return this._msmsIdentificationType;
            }
            set
            {
                this._msmsIdentificationType = value;
            }
        }

        public SubstitutionTypes Substitution
        {
            get
            {
                return this._substitutionTypes;
            }
            set
            {
                this._substitutionTypes = value;
            }
        }

        /// <summary>
        /// Defaults: mass accuracy 250, maximum peptide mass 9000, minimum confidence 0.8, and at
        /// most one modification per peptide. Crosslinks, deamidation quantitation and residue
        /// deletion start off.
        /// </summary>
        public PeptideIdentification()
        {
            this._massAccuracy = 250f;
            this._maximumPeptideMass = 9000f;
            this._minimumConfidence = 0.8f;
            this._maximumModificationMass = 162;
            this._minimumModificationMass = -129;
            this._maximumModificationsPerPeptide = 1;
            // The enum defaults are set explicitly to GlycosylationCHO, AllMsMS and None, so they
            // do not rely on each enum's zero value.
            this._gylcosylationType = GylcosylationType.GlycosylationCHO;
            this._msmsIdentificationType = MsMsIdentificationType.AllMsMS;
            this._substitutionTypes = SubstitutionTypes.None;
            this._doCrosslinks = false;
            this._doDeamidationQuantitation = false;
            this._doResidueDeletion = false;
            this._doSequenceStatistics = true;
        }
    }
}
