using System.Xml;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.Implementation.Properties;

namespace Mivotor.Torrerix.DDK.Implementation 
{
    /// <summary>
    /// Common base class for all parameter and property internal type classes.
    /// Declares internal method <code>Submit()</code> and two abstract properties.
    /// </summary>
    public abstract class Type : IType
    {
        System.Type m_type;
        bool m_namedValuesOnly;
        bool m_stepTypeCompressor;
        protected DDK m_ddk;

        /// <summary>
        /// Value of the attribute <code>Type</code> of the <code>Parameter</code>
        /// or <code>Property</code> element.
        /// </summary>
        internal abstract string xmlTypeString { get; }

        public abstract int DataTypeSize { get; }

        /// <summary> 
        /// Parameter- and property types raise an event when their value is requested by added by Chromeleon DDK-applications. 
        /// Use this event to translate human-readable and localized names to corresponding values.
        /// </summary>
        public event SymbolEventHandler OnValueParse; //NOSONAR. Implicitly used by the DSGL parser.

        #region Constructors

        protected Type(System.Type type, DDK myDDK)
        {
            m_ddk = myDDK;
            m_type = type;
        }
        #endregion // Constructors

        #region InternalMethods

        /// <summary>
        /// Steps is -2 for named values only, -1 for step compression, and 0 otherwise;
        /// NamedValuesOnly wins when both are set.
        /// </summary>
        internal virtual void Submit(XmlDocument doc, XmlNode parentNode)
        {
            // Add the Steps attribute.
            XmlAttribute stepsAttribute = doc.CreateAttribute("Steps");

            if (m_namedValuesOnly)
            {
                stepsAttribute.InnerText = "-2";
            }
            else if (m_stepTypeCompressor)
            {
                stepsAttribute.InnerText = "-1";
            }
            else
            {
                stepsAttribute.InnerText = "0";
            }

            parentNode.Attributes.Append(stepsAttribute);
        }
        #endregion // InternalMethods

        #region Public properties
        internal bool StepTypeCompressor
        {
            get
            {
                return m_stepTypeCompressor;
            }
            // Can only be changed before submission starts; afterwards this throws.
            set
            {
                ThrowErrorIfSubmitted();
                m_stepTypeCompressor = value;
            }
        }

        /// <summary> 
        /// The type of the raw data value of the parameter or property as specified by the DDK device designer. 
        /// It may be bool for a parameter or property of type check box, double for a parameter or property of type scale, int32 for a parameter or property of type poplist.
        /// </summary>
        public System.Type DataType
        {
            get
            {
                return m_type;
            }
        }
        /// <summary> 
        /// If 'true', only numeric values whose logical names have been explicitly specified using method <see cref="ITypeDouble.AddNamedValue" /> are possible. By default, alias ranges are included. 
        /// If this property is set to 'false', for example, the DSGL string "500" would be parsed as "500 nm" if the corresponding alias had been specified and "Limit to aliases" is checked. 
        /// If the property is set to 'true', however, the string "500" is an invalid value.
        /// </summary>
        public bool NamedValuesOnly
        {
            get
            {
                return m_namedValuesOnly;
            }
            // Unlike StepTypeCompressor, this has no submission check, because
            // SubmitNamedValuesOnly changes it for a moment while writing.
            set
            {
                m_namedValuesOnly = value;
            }
        }
        /// <summary> 
        /// The DDK underlying the device. 
        /// </summary>
        internal DDK MyDDKImpl
        {
            get
            {
                return m_ddk;
            }
        }
        #endregion // Public properties

        #region Helper methods
        /// <summary>
        /// Symbols become fixed once the DDK has started submitting them.
        /// </summary>
        internal void ThrowErrorIfSubmitted()
        {
            if (MyDDKImpl.SubmitStarted)
            {
                throw new  System.AccessViolationException(Resources.Submitted_Symbol_Change_Error);
            }
        }
        #endregion // Helper methods
    }
}
