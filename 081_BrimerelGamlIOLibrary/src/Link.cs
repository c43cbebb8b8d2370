namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// The Link class.
    /// </summary>
    public class Link
    {
        private string _name = string.Empty;
        private GamlLinksType _type;
        /// <summary>
        /// Constructor for Link. Name is set to empty and Type set to Meta data or PDA.
        /// </summary>
        public Link()
        {
            _name = string.Empty;
            _type = GamlLinksType.MsOrPda;
        }

        /// <summary>
        /// Constructor for Link. Name is set to the name and Type set to the type.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="type">The type.</param> 
        public Link(string name, GamlLinksType type = GamlLinksType.MsOrPda)
        {
            // A blank name leaves the name empty and the type at its default enum value instead of
            // the type that was passed in.
            if (!string.IsNullOrWhiteSpace(name))
            {
                _name = name;
                _type = type;
            }
        }

        /// <summary>
        /// Link name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // Null is ignored, so Name never becomes null; empty and whitespace values are
                // still accepted.
                if (value != null)
                {
                    _name = value;
                }
            }
        }
        /// <summary>
        /// Link type.
        /// </summary>
        public GamlLinksType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Determines the link type: Meta data/PDA, Raw or Fid based on the name.
        /// </summary>
        /// <returns></returns>
        public GamlLinksType DetermineLinkType()
        {
            if (!string.IsNullOrWhiteSpace(_name))
            {
                // Sets _type as well as returning it: a name equal to NmrFidLinkStr, ignoring
                // case, gives NmrFid, and any other name gives MsOrPda.
                return (_type = string.Compare(_name, Utils.NmrFidLinkStr, System.StringComparison.OrdinalIgnoreCase) == 0
                    ? GamlLinksType.NmrFid
                    : GamlLinksType.MsOrPda);
            }
            // A blank name resets the type to MsOrPda even if it was set explicitly.
            return _type = GamlLinksType.MsOrPda;
        }
    }
}
