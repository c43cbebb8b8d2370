namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// The Parameter class.
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// Constructor for the Parameter. 
        /// </summary>
        public Parameter()
        {
            _name = string.Empty;
            _value = string.Empty;
            _group = string.Empty;
            _label = string.Empty;
            _alias = string.Empty;
        }

        /// <summary>
        /// Constructor for Parameter. Initializes name, value, group and label members.
        /// </summary>
        /// <param name="name">The parameter name.</param>
        /// <param name="value">The parameter value.</param>
        /// <param name="group">The parameter group.</param>
        /// <param name="label">The parameter label.</param>
        /// <param name="alias">The parameter alias.</param>
        public Parameter( string name, string value, string group, string label, string alias)
        {
            // Null or whitespace inputs become empty strings, so every field is non-null from
            // construction onward.
            _name = !string.IsNullOrWhiteSpace(name) ? name : string.Empty;
            _value = !string.IsNullOrWhiteSpace(value) ? value : string.Empty;
            _group = !string.IsNullOrWhiteSpace(group) ? group : string.Empty;
            _label = !string.IsNullOrWhiteSpace(label) ? label : string.Empty;
            _alias = !string.IsNullOrWhiteSpace(alias) ? alias : string.Empty;
        }

        private string _name;
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return _name; }
            set
            {
                // The setters ignore null but keep whitespace, unlike the constructor, which turns
                // whitespace into an empty string.
                if (value != null)
                {
                    _name = value;
                }
            }
        }

        private string _value;
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value
        {
            get { return _value; }
            set
            {
                if (value != null)
                {
                    _value = value;
                }
            }
        }

        private string _group;
        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>
        /// The group.
        /// </value>
        public string Group
        {
            get { return _group; }
            set
            {
                if (value != null)
                {
                    _group = value;
                }
            }
        }

        private string _label;
        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label
        {
            get { return _label; }
            set
            {
                if (value != null)
                {
                    _label = value;
                }
            }
        }

        private string _alias;
        /// <summary>
        /// Gets or sets the alias.
        /// </summary>
        /// <value>
        /// The alias.
        /// </value>
        public string Alias
        {
            get { return _alias; }
            set
            {
                if (value != null)
                {
                    _alias = value;
                }
            }
        }
    }
}
