/*
 * Carries the settings for a fragment coverage report: residues per row, a selected peptide
 * number, an individual-ions flag, and the fragment type, resolution type and ions-used choices,
 * with defaults set in the constructor.
 */
namespace AlgorithmsLayer
{
    [global::System.Serializable]
    public class FragmentCoverageReportParameters : ItemIdentifier
    {
        private int _residuesPerRow;

        private int _selectedPeptideNumber;

        private bool _useIndividualIons;

        private IonsUsed _ionsUsed;

        private FragmentType _fragmentType;

        private ResolutionType _resolutionType;

        public int ResiduesPerRow
        {
            get
            {
                return this._residuesPerRow;
            }
            set
            {
                this._residuesPerRow = value;
            }
        }

        public int SelectedPeptideNumber
        {
            get
            {
                return this._selectedPeptideNumber;
            }
            set
            {
                this._selectedPeptideNumber = value;
            }
        }

        /// <summary>
        /// The MarshalAs U1 attributes make this bool cross an interop boundary as a single byte,
        /// where 0 is false and any nonzero value is true.
        /// </summary>
        public bool UseIndividualIons
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return this._useIndividualIons;
            }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                this._useIndividualIons = value;
            }
        }

        public FragmentType SelectedFragmentType
        {
            get
            {
                return this._fragmentType;
            }
            set
            {
                this._fragmentType = value;
            }
        }

        public IonsUsed SelectedIons
        {
            get
            {
                return this._ionsUsed;
            }
            set
            {
                this._ionsUsed = value;
            }
        }

        public ResolutionType SelectedResolutionType
        {
            get
            {
                return this._resolutionType;
            }
            set
            {
                this._resolutionType = value;
            }
        }

        /// <summary>
        /// Defaults: ResiduesPerRow is -1 rather than 0, the selected peptide number is 0,
        /// individual ions are off, and both the fragment type and the resolution type are
        /// Automatic.
        /// </summary>
        public FragmentCoverageReportParameters()
        {
            this._residuesPerRow = -1;
            this._selectedPeptideNumber = 0;
            this._useIndividualIons = false;
            this._fragmentType = FragmentType.Automatic;
            this._resolutionType = ResolutionType.Automatic;
            // The IonsUsed object is stored in the field first and then configured through
            // SetIonsUsed with an automatic fragment type and the peptide sample type.
            IonsUsed signal = new IonsUsed();
            this._ionsUsed = signal;
            signal.SetIonsUsed(FragmentType.Automatic, MassAnalyzerSampleType.Peptide);
        }
    }
}
