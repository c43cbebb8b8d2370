namespace Mivotor.Corona.Config
{
    using System;

    #region Default

    /// <summary>
    /// One editable entry shown through PropertyRepository in a property grid. It holds the current
    /// value, a default used for reset and serialization, and the type name the descriptor
    /// resolves.
    /// </summary>
    public class PropertyData
    #endregion
    {
        #region Methods

        /// <summary>
        /// Constructor for a property data
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="type">Type of the property.</param>
        /// <param name="description">Description of the property.</param>
        /// <param name="defaultValue">Default value of the property.</param>
        /// <param name="readOnly">ReadOnly of the property.</param>
        /// <param name="userData">Optional user data for the property.</param>
        /// <param name="format">Optional format string for the property.</param>
        public PropertyData(string name, string type, string description, object defaultValue, bool readOnly, object userData, string format)
        {
            // All other constructors funnel into this one. Omitted description, default, user data
            // and format end up null, and readOnly ends up false.
            this.m_ReadOnly = readOnly;
            this.m_Name = name;
            this.m_Type = type;
            this.m_Description = description;
            this.m_DefaultValue = defaultValue;
            // The value starts out equal to the default, so a new property neither needs
            // serializing nor offers a reset.
            this.m_Value = defaultValue;
            this.m_UserData = userData;
            this.m_Format = format;
        }

        /// <summary>
        /// Constructor for a property data
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="type">Type of the property.</param>
        /// <param name="description">Description of the property.</param>
        /// <param name="defaultValue">Default value of the property.</param>
        /// <param name="readOnly">ReadOnly of the property.</param>
        /// <param name="userData">Optional user data for the property.</param>
        /// <param name="format">Optional format string for the property.</param>
        public PropertyData(string name, Type type, string description, object defaultValue, bool readOnly, object userData, string format)
            : this(name, type.AssemblyQualifiedName, description, defaultValue, readOnly, userData, format)
        {
        }

        /// <summary>
        /// Constructor for a property data
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="type">Type of the property.</param>
        public PropertyData(string name, string type)
            : this(name, type, null, null, false, null, null)
        {
        }

        /// <summary>
        /// Constructor for a property data
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="type">Type of the property.</param>
        public PropertyData(string name, Type type)
            : this(name, type.AssemblyQualifiedName, null, null, false, null, null)
        {
        }

        /// <summary>
        /// Constructor for a property data
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="type">Type of the property.</param>
        /// <param name="description">Description of the property.</param>
        public PropertyData(string name, string type, string description)
            : this(name, type, description, null, false, null, null)
        {
        }

        /// <summary>
        /// Constructor for a property data
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="type">Type of the property.</param>
        /// <param name="description">Description of the property.</param>
        public PropertyData(string name, Type type, string description)
            : this(name, type.AssemblyQualifiedName, description, null, false, null, null)
        {
        }

        /// <summary>
        /// Constructor for a property data
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="type">Type of the property.</param>
        /// <param name="description">Description of the property.</param>
        /// <param name="defaultValue">Default value of the property.</param>
        public PropertyData(string name, string type, string description, object defaultValue, bool readOnly)
            : this(name, type, description, defaultValue, readOnly, null, null)
        {
        }

        /// <summary>
        /// Constructor for a property data
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="type">Type of the property.</param>
        /// <param name="description">Description of the property.</param>
        /// <param name="defaultValue">Default value of the property.</param>
        public PropertyData(string name, Type type, string description, object defaultValue, bool readOnly)
            : this(name, type.AssemblyQualifiedName, description, defaultValue, readOnly, null, null)
        {
        }

        /// <summary>
        /// Constructor for a property data
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="type">Type of the property.</param>
        /// <param name="description">Description of the property.</param>
        /// <param name="defaultValue">Default value of the property.</param>
        public PropertyData(string name, Type type, string description, object defaultValue)
            : this(name, type.AssemblyQualifiedName, description, defaultValue, false, null, null)
        {
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets or sets attributes of the property.
        /// </summary>
        public Attribute[] Attributes
        {
            // Extra attributes are added after the description attribute and before the
            // ReadOnlyAttribute that the repository adds itself.
            get
            {
                return this.m_Attributes;
            }
            set
            {
                this.m_Attributes = value;
            }
        }

        /// <summary>
        /// Gets or sets the editable state of the property.
        /// </summary>
        public bool ReadOnly
        {
            // The repository turns this into a ReadOnlyAttribute. A read-only property named
            // "Type" is also shown through its localized resource text.
            get
            {
                return this.m_ReadOnly;
            }
            set
            {
                this.m_ReadOnly = value;
            }
        }

        /// <summary>
        /// Gets or sets user data of the property.
        /// </summary>
        public object UserData
        {
            get
            {
                return this.m_UserData;
            }
            set
            {
                this.m_UserData = value;
            }
        }

        /// <summary>
        /// Gets or sets default value of the property.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                return this.m_DefaultValue;
            }
            // Changing the default does not change Value. It only changes what reset restores and
            // what counts as modified.
            set
            {
                this.m_DefaultValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the property.
        /// </summary>
        public object Value
        {
            get
            {
                return this.m_Value;
            }
            set
            {
                this.m_Value = value;
            }
        }

        /// <summary>
        /// Gets or sets a description of the property.
        /// </summary>
        public string Description
        {
            get
            {
                return this.m_Description;
            }
            set
            {
                this.m_Description = value;
            }
        }

        /// <summary>
        /// Gets or sets name of the property.
        /// </summary>
        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                this.m_Name = value;
            }
        }

        /// <summary>
        /// Gets or sets type of the property.
        /// </summary>
        public string TypeName
        {
            // Must be resolvable by Type.GetType. Otherwise the descriptor's PropertyType is null.
            get
            {
                return this.m_Type;
            }
            set
            {
                this.m_Type = value;
            }
        }

        /// <summary>
        /// Gets or sets format string of the property.
        /// </summary>
        public string Format
        {
            get
            {
                return this.m_Format;
            }
            set
            {
                this.m_Format = value;
            }
        }

        #endregion Properties

        #region Fields

        /// <summary>
        /// Field to access the attributes
        /// </summary>
        private Attribute[] m_Attributes;

        /// <summary>
        /// Field to access the default value
        /// </summary>
        private object m_DefaultValue;

        /// <summary>
        /// Field to access the user data
        /// </summary>
        private object m_UserData;

        /// <summary>
        /// Field to access the description
        /// </summary>
        private string m_Description;

        /// <summary>
        /// Field to access the readonly state
        /// </summary>
        private bool m_ReadOnly;

        /// <summary>
        /// Field to access the name
        /// </summary>
        private string m_Name;

        /// <summary>
        /// Field to access the type
        /// </summary>
        private string m_Type;

        /// <summary>
        /// Field to access the value
        /// </summary>
        private object m_Value;

        /// <summary>
        /// Field to access the format
        /// </summary>
        private string m_Format;

        #endregion Fields
    }
}
