/*
 * Holds the enzyme digestion settings: alkylation type, disulfide bond state, enzyme specificity,
 * enzyme name, and C-terminal and N-terminal specificity strings, with defaults set in the
 * constructor.
 */
namespace AlgorithmsLayer
{
    [global::System.Serializable]
    public class Protease
    {
        private AlkylationType _alkylation;

        private DisulfideBondType _disulfideBonds;

        private EnzymeSpecificityType _enzymeSpecificity;

        private string _enzymeName;

        /// <summary>
        /// _specificityC and _specificityN are plain strings; this class neither parses nor
        /// validates them.
        /// </summary>
        private string _specificityC;

        private string _specificityN;

        public AlkylationType Alkylation
        {
            get
            {
                return this._alkylation;
            }
            set
            {
                this._alkylation = value;
            }
        }

        public DisulfideBondType DisulfideBonds
        {
            get
            {
                return this._disulfideBonds;
            }
            set
            {
                this._disulfideBonds = value;
            }
        }

        public EnzymeSpecificityType EnzymeSpecificity
        {
            get
            {
                return this._enzymeSpecificity;
            }
            set
            {
                this._enzymeSpecificity = value;
            }
        }

        public string EnzymeName
        {
            get
            {
                return this._enzymeName;
            }
            set
            {
                this._enzymeName = value;
            }
        }

        public string SpecificityCTerm
        {
            get
            {
                return this._specificityC;
            }
            set
            {
                this._specificityC = value;
            }
        }

        public string SpecificityNTerm
        {
            get
            {
                return this._specificityN;
            }
            set
            {
                this._specificityN = value;
            }
        }

        /// <summary>
        /// Defaults are no alkylation, reduced disulfide bonds and high enzyme specificity. The
        /// name and both specificity strings start empty rather than null, so they can be read
        /// before they are set.
        /// </summary>
        public Protease()
        {
            this._alkylation = AlkylationType.None;
            this._disulfideBonds = DisulfideBondType.Reduced;
            this._enzymeName = "";
            this._enzymeSpecificity = EnzymeSpecificityType.High;
            this._specificityC = "";
            this._specificityN = "";
        }
    }
}
