using System;
using System.Globalization;
using System.Xml;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// A generic implementation of the spectrum meta data interface.
    /// </summary>
    [CLSCompliant(true)]
    public class SpectrumMetaDataGeneric : ISpectrumMetaData
    {
        // Member properties.
        private readonly SpectrumMetaDataType m_type;
        /// <summary>
        /// Not readonly because SetFullName assigns it after construction has begun; it is never
        /// changed after the constructor returns.
        /// </summary>
        private string m_name;
        private readonly string m_shortName, m_value, m_digits, m_unit;

        /// <summary>
        /// Constructs meta data from special values
        /// </summary>
        /// <param name="shortName">A OS short name. See <see cref="SpectrumMetaDataSpecialValues"/></param>
        /// <param name="value">The actual value.</param>
        public SpectrumMetaDataGeneric(SpectrumMetaDataSpecialValues shortName, string value)
        {
            // Special-value entries are always of String type, so Value(0) returns the text
            // without appending a unit.
            m_type = SpectrumMetaDataType.String;
            // The enum member name becomes the short name, and SetFullName copies it into the full
            // name as well.
            m_shortName = shortName.ToString();
            SetFullName(m_shortName);
            m_value = value;
            m_digits = string.Empty;
            m_unit = string.Empty;
        }

        /// <summary>
        /// Constructs meta data from a shortname, a name and a string value.
        /// </summary>
        /// <param name="shortName">A short name.</param>
        /// <param name="name">A name.</param>
        /// <param name="value">The actual value.</param>
        public SpectrumMetaDataGeneric(string shortName, string name, string value)
        {
            // The string-keyed constructors require a short name because IsSameMetaDataAs and the
            // XML output identify an entry by it; a null or empty short name throws.
            if (string.IsNullOrEmpty(shortName))
            {
                throw new Exception(
                    "One must specify a short name for a spectrum meta data object");
            }
            m_type = SpectrumMetaDataType.String;
            m_shortName = shortName;
            // A null or empty name falls back to the short name.
            SetFullName(name);
            m_value = value;
            m_digits = string.Empty;
            m_unit = string.Empty;
        }

        /// <summary>
        /// Constructs meta data from special values 
        /// </summary>
        /// <param name="shortName">A OS short name. See <see cref="SpectrumMetaDataSpecialValues"/></param>
        /// <param name="value">The actual value.</param>
        public SpectrumMetaDataGeneric(SpectrumMetaDataSpecialValues shortName, int value)
            : this(shortName, Convert.ToDouble(value), 0)
        {
        }

        /// <summary>
        /// Constructs meta data from special values 
        /// </summary>
        /// <param name="shortName">A OS short name. See <see cref="SpectrumMetaDataSpecialValues"/></param>
        /// <param name="value">The actual value.</param>
        /// <param name="digits">Number of digits to use.</param>
        public SpectrumMetaDataGeneric(SpectrumMetaDataSpecialValues shortName, double value,
            int digits)
            : this(shortName, value, digits, string.Empty)
        {
        }

        /// <summary>
        /// Constructs meta data from special values 
        /// </summary>
        /// <param name="shortName">A OS short name. See <see cref="SpectrumMetaDataSpecialValues"/></param>
        /// <param name="value">The actual value.</param>
        /// <param name="digits">Number of digits to use.</param>
        /// <param name="unit">A unit string.</param>
        public SpectrumMetaDataGeneric(SpectrumMetaDataSpecialValues shortName, double value,
            int digits, string unit)
        {
            // Double entries keep their value only as text that has already been rounded; the
            // original double cannot be recovered afterwards.
            m_type = SpectrumMetaDataType.Double;
            m_shortName = shortName.ToString();
            SetFullName(m_shortName);
            // The digit count is stored as text so that ToXml can write it straight into the
            // Digits attribute.
            m_digits = Convert.ToString(digits);
            // For example, digits 3 gives "{0:f3}", which turns 254.0 into "254.000"; digits 0
            // rounds to a whole number.
            string format = "{0:f" + m_digits + "}";
            // Invariant culture always writes a dot as the decimal separator, whatever the machine
            // locale.
            m_value = string.Format(CultureInfo.InvariantCulture, format, value);
            m_unit = unit;
        }

        /// <summary>
        /// Constructs meta data from a shortname, a name and a int value.
        /// </summary>
        /// <param name="shortName">A short name.</param>
        /// <param name="name">A name.</param>
        /// <param name="value">The actual value.</param>
        public SpectrumMetaDataGeneric(string shortName, string name, int value)
            : this(shortName, name, Convert.ToDouble(value), 0)
        {
        }

        /// <summary>
        /// Constructs meta data from a shortname, a name and a double value.
        /// </summary>
        /// <param name="shortName">A short name.</param>
        /// <param name="name">A name.</param>
        /// <param name="value">The actual value.</param>
        /// <param name="digits">Number of digits to use.</param>
        public SpectrumMetaDataGeneric(string shortName, string name, double value, int digits)
            : this(shortName, name, value, digits, string.Empty)
        {
        }

        /// <summary>
        /// Constructs meta data from a shortname, a name and a double value.
        /// </summary>
        /// <param name="shortName">A short name.</param>
        /// <param name="name">A name.</param>
        /// <param name="value">The actual value.</param>
        /// <param name="digits">Number of digits to use.</param>
        /// <param name="unit">A unit string.</param>
        public SpectrumMetaDataGeneric(string shortName, string name, double value, int digits,
            string unit)
        {
            // This constructor does not check shortName, unlike the string-valued one, so a null
            // or empty short name is accepted here.
            m_type = SpectrumMetaDataType.Double;
            m_shortName = shortName;
            SetFullName(name);
            // For example, digits 2 with value 1.005 gives "{0:f2}" and the result is stored as
            // text in invariant culture.
            m_digits = Convert.ToString(digits);
            string format = "{0:f" + m_digits + "}";
            m_value = string.Format(CultureInfo.InvariantCulture, format, value);
            m_unit = unit;
        }

        // Initializes the full name.
        private void SetFullName(string name)
        {
            // If the name is null or empty, the full name becomes the short name, so m_shortName
            // must be assigned before this call.
            if (!string.IsNullOrEmpty(name))
            {
                m_name = name;
                return;
            }
            m_name = m_shortName;
        }

        #region member functions

        /// <summary>
        /// Gets the type of the data hold by mediator.
        /// </summary>
        /// <value>The type of the data hold by mediator.</value>
        public SpectrumMetaDataType MetaDataType
        {
            get { return m_type; }
        }

        /// <summary>
        /// Gets the number of meta data entries that is hold by this interface.
        /// </summary>
        /// <value>The number of meta data entries that is hold by this interface.</value>
        public int NumberOfEntries
        {
            // Each instance holds exactly one entry, so only index 0 returns data from the indexed
            // accessors.
            get { return 1; }
        }

        /// <summary>
        /// Returns the short name/identifier of the meta data hold by this interface.
        /// </summary>
        /// <value>The name of the short.</value>
        public string ShortName(int idx)
        {
            // Any index other than 0 returns an empty string rather than throwing.
            if (idx == 0)
                return m_shortName;
            return string.Empty;
        }

        /// <summary>
        /// Returns the full name of the meta data hold by this interface.
        /// </summary>
        /// <value>The meta data full name.</value>
        public string Name(int idx)
        {
            if (idx == 0)
                return m_name;
            return string.Empty;
        }

        /// <summary>
        /// Returns the value of the meta data hold by this interface as a human readable string.
        /// </summary>
        /// <value>The value.</value>
        public string Value(int idx)
        {
            if (idx == 0)
            {
                if (m_type == SpectrumMetaDataType.String)
                    return m_value;
                // For a Double entry with an empty unit, the result still ends in a space, for
                // example "254.000 ".
                return m_value + " " + m_unit;
            }
            return string.Empty;
        }

        /// <summary>
        /// Checks if the given meta data object holds the same as this object.
        /// </summary>
        /// <value>True if the given meta data object holds the same dara as this object.</value>
        public bool IsSameMetaDataAs(ISpectrumMetaData metaData)
        {
            // Only other SpectrumMetaDataGeneric instances can match; other ISpectrumMetaData
            // implementations always compare as different.
            if (metaData is SpectrumMetaDataGeneric == false)
                return false;

            // Note that currently we return true, if this or the passed meta data fit.
            // The case applies that m_shortName == m_name and then meta data consists of single 
            // entry... 
            return (metaData.ShortName(0).Equals(m_shortName,
                                                 StringComparison.OrdinalIgnoreCase) ||
                    metaData.Name(0).Equals(m_name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns this meta data as xml. 
        /// </summary>
        /// <value>A xml representation of the data to be stored in the data file.</value>
        public string ToXml
        {
            get
            {
                // A fresh document is used only to create nodes; only the element's own markup is
                // returned.
                XmlDocument doc = new XmlDocument();
                XmlNode main = doc.CreateElement("SpectrumMetaDataEntry");
                // The attribute order written here is ShortName, Name, Type, Value, Digits, Unit.
                // Digits is empty for String entries.
                XmlAttribute attr = doc.CreateAttribute("ShortName");
                attr.InnerText = m_shortName;
                main.Attributes.Append(attr);
                attr = doc.CreateAttribute("Name");
                attr.InnerText = m_name;
                main.Attributes.Append(attr);
                attr = doc.CreateAttribute("Type");
                attr.InnerText = m_type.ToString();
                main.Attributes.Append(attr);
                attr = doc.CreateAttribute("Value");
                attr.InnerText = m_value;
                main.Attributes.Append(attr);
                attr = doc.CreateAttribute("Digits");
                attr.InnerText = m_digits;
                main.Attributes.Append(attr);
                attr = doc.CreateAttribute("Unit");
                attr.InnerText = m_unit;
                main.Attributes.Append(attr);
                doc.AppendChild(main);
                // Special characters in the values are escaped as XML attribute text by OuterXml.
                return main.OuterXml;
            }
        }

        #endregion
    }
}
