/*
 * Holds the range, precision, unit, legal values and named values of a double-typed parameter or
 * property and writes them out as XML attributes. Submit adds, in order, Steps (through the base
 * Type.Submit), Min, Max, Digits, Enums when there are values, and Unit to a given node. The two
 * UpdateType overloads write the same attributes plus Type into a fresh UpdateType element, send
 * its XML through the DDK's reply FIFO with the device index, and log it. The property setters
 * store values unchecked; named values are checked only in AddNamedValue and
 * ThrowIfDuplicateNamesExist. Parse, TryParse, ToString and CheckLimits throw here instead of
 * converting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Mivotor.Torrerix.Symbols;
using Mivotor.PhysicalUnits;
using Mivotor.Torrerix.Symbols.Implementation;
using Mivotor.Torrerix.DDK.Implementation.Properties;

namespace Mivotor.Torrerix.DDK.Implementation 
{
    public class TypeDouble : Type , ITypeDouble
    {
        /// <summary>
        /// A null limit is written by SubmitMinMax as InternalInvalidValue.
        /// </summary>
        double? m_min;
        double? m_max;
        string m_unit;
        double[] m_legalValues;
        bool m_enforceLegalValues;
        /// <summary>
        /// Serves both as the F format precision for Min, Max and Enums and as the rounding that
        /// spots duplicate legal values; Math.Round accepts only 0 to 15 digits.
        /// </summary>
        int m_digits;

        /// <summary>
        /// Written for a null Minimum or Maximum; formatting double.MaxValue with F gives a string
        /// of more than 300 digits.
        /// </summary>
        internal const double InternalInvalidValue = double.MaxValue;

        /// <summary>
        /// A double takes 8 bytes.
        /// </summary>
        public override int DataTypeSize
        {
            get { return 8; }
        }

        public double? Minimum
        {
            get { return m_min; }
            set { m_min = value; }
        }

        public double? Maximum
        {
            get { return m_max; }
            set { m_max = value; }
        }

        public string Unit
        {
            get { return m_unit; }
            set { m_unit = value; }
        }

        /// <summary>
        /// Returns the same list that AddNamedValue fills, not a copy.
        /// </summary>
        public INamedDoubleList NamedValues
        {
            get { return m_namedValues; }
        }

        public double[] LegalValues
        {
            get { return m_legalValues; }
            set { m_legalValues = value; }
        }

        public bool EnforceLegalValues
        {
            get { return m_enforceLegalValues; }
            set { m_enforceLegalValues = value; }
        }

        public int Digits
        {
            get { return m_digits; }
            set { m_digits = value; }
        }

        /// <summary>
        /// A name that parses as a number must map to that same number, checked only in the
        /// developer environment: ("500", 400) throws there, ("500", 500) and ("High", 5) pass.
        /// Duplicate names are not checked here.
        /// </summary>
        public INamedDouble AddNamedValue(string name, double value)
        {
            double parsedValue;
            if (double.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedValue)
                && parsedValue != value
                && m_ddk.IsInDeveloperEnvironment)
            {
                throw new Exception("You may not use the AddNamedValue function to implicitly map numeric values to different values.");
            }
            NamedDouble namedValue = new NamedDouble(name, value);
            m_namedValues.Add(namedValue);
            return namedValue;
        }

        /// <summary>
        /// These four members throw in this type rather than checking or converting values.
        /// </summary>
        public bool CheckLimits(double value, out string errorMessage)
        {
            throw new Exception(Resources.ServerContextOperationNotAvailable);
        }

        public double? Parse(string parseString, SymbolParseFlags flags)
        {
            throw new Exception(Resources.No_Server_Implementation);
        }

        public string ToString(double value)
        {
            throw new Exception(Resources.No_Server_Implementation);
        }

        public bool TryParse(string parseString, out double? result, SymbolParseFlags flags, out string errorMessage)
        {
            throw new Exception(Resources.No_Server_Implementation);
        }

        /// <summary>
        /// Created with the object and never replaced; NamedValues hands out this same instance.
        /// </summary>
        readonly NamedDoubleList m_namedValues = new NamedDoubleList();

        internal TypeDouble(double? min, double? max, int digits, DDK myDDK) : 
            base(typeof(double), myDDK)
        {
            m_min   = min;
            m_max   = max;
            m_digits = digits;
        }

        #region Internal methods

        internal void SubmitNamedValuesOnly(XmlDocument doc, 
            XmlNode parentNode)
        {
            //	The optional attribute xml element "NamedValuesOnly" should be added at the parent tree. It is added only when this mode is activated. 
            bool initial = NamedValuesOnly;
            // Enforced legal values force Steps to -2 for this one write; the flag goes back to
            // its earlier value afterwards, so NamedValuesOnly as seen by callers stays unchanged.
            if ( m_enforceLegalValues && (m_legalValues != null)  )
            {
               NamedValuesOnly = true;
            } 

            base.Submit(doc, parentNode);
            if (NamedValuesOnly != initial)
            {
                NamedValuesOnly = initial;
            }

        }

        internal void SubmitMinMax(XmlDocument doc, 
            XmlNode parentNode)
        {
            // With Digits 2, a Minimum of 0.5 is written as 0.50, and a null Maximum becomes the
            // long InternalInvalidValue string.
            string format = m_digits.ToString(CultureInfo.InvariantCulture);
            XmlAttribute MinAttribute = doc.CreateAttribute("Min");
            double val = (m_min ?? InternalInvalidValue);
            string min = val.ToString("F" + format, CultureInfo.InvariantCulture);
            MinAttribute.InnerText = min;
            parentNode.Attributes.Append(MinAttribute);

            XmlAttribute MaxAttribute = doc.CreateAttribute("Max");
            val = (m_max ?? InternalInvalidValue);
            string max = val.ToString("F" + format, CultureInfo.InvariantCulture);
            MaxAttribute.InnerText = max;
            parentNode.Attributes.Append(MaxAttribute);
        }

        internal void SubmitDigits(XmlDocument doc, XmlNode parentNode)
        {
            string format = m_digits.ToString(CultureInfo.InvariantCulture);

            XmlAttribute digitsAttribute = doc.CreateAttribute("Digits");
            digitsAttribute.InnerText = format;
            parentNode.Attributes.Append(digitsAttribute);
        }

        /// <summary>
        /// Without legal values the named values keep the order they were added in. With legal
        /// values they are sorted ascending by insertion, equal values staying in arrival order,
        /// and each legal value not already present after rounding to m_digits is added with an
        /// empty name. Example with Digits 1, named (5, "High") and legal {1, 5}: 1 is inserted
        /// before 5, and 5 is skipped as present.
        /// </summary>
        internal void SubmitDiscreteValues(XmlDocument doc, 
            XmlNode parentNode)
        {
            List<NamedDouble> values = new List<NamedDouble>();
            foreach (NamedDouble nv in m_namedValues)
            {
                if (m_legalValues == null)
                {
                    values.Add(nv);
                    continue;
                }

                int jj;
                for (jj = 0; jj < values.Count; jj++)
                {
                    if (nv.Value < values[jj].Value)
                    {
                        break;
                    }
                }

                values.Insert(jj, nv);
            }

            if (m_legalValues != null)
            {
                foreach (double d in LegalValues)
                {
                    // ignore those which already are in the list:
                    int jj;
                    for (jj = 0; jj < values.Count; jj++)
                    {
                        // A match marks jj as -1 so the insert below is skipped; because the list
                        // is ascending, the loop can stop at the first larger value.
                        if (Math.Round(d, m_digits) == 
                            Math.Round(values[jj].Value, m_digits))
                        {
                            jj = -1;
                            break;
                        }
                        if (d < values[jj].Value)
                        {
                            break;
                        }
                    }
                    if (jj >= 0)
                    {
                        values.Insert(jj, new NamedDouble(
                            string.Empty, d));
                    }
                }
            }

            if (values.Count > 0)
            {
                string format = m_digits.ToString(CultureInfo.InvariantCulture);
                string enumsText = "";
                foreach (NamedDouble nv in values)
                {
                    // Each entry becomes "value name" plus a newline, so the example above gives
                    // "1.0 \n5.0 High\n", with a trailing space after an unnamed value.
                    string part = nv.Value.ToString("F" + format,
                        CultureInfo.InvariantCulture) + " " + nv.Name + "\n";
                    enumsText += part;
                }

                XmlAttribute defaultAttribute = doc.CreateAttribute("Enums");
                defaultAttribute.InnerText = enumsText;
                parentNode.Attributes.Append(defaultAttribute);
            }
        }

        internal void SubmitUnit(XmlDocument doc, XmlNode parentNode)
        {
            XmlAttribute unitAttribute = doc.CreateAttribute("Unit");
            unitAttribute.InnerText = Unit;
            parentNode.Attributes.Append(unitAttribute);
        }

        internal void SubmitType(XmlDocument doc, XmlNode parentNode)
        {
            XmlAttribute typeAttribute = doc.CreateAttribute("Type");
            typeAttribute.InnerText = xmlTypeString;
            parentNode.Attributes.Append(typeAttribute);
        }

        /// <summary>
        /// The Type attribute is not written here; only UpdateType adds it through SubmitType.
        /// Steps comes first because SubmitNamedValuesOnly calls base.Submit.
        /// </summary>
        internal override void Submit(XmlDocument doc, XmlNode parentNode)
        {
            SubmitNamedValuesOnly(doc, parentNode);
            SubmitMinMax(doc, parentNode);
            SubmitDigits(doc, parentNode);
            SubmitDiscreteValues(doc, parentNode);
            SubmitUnit(doc, parentNode);
        }

        #endregion Internal methods

        /// <summary>
        /// Builds a standalone UpdateType element with the same attributes as Submit plus Type,
        /// wraps its XML in a FIFO element with the device index and the property offset, writes it
        /// to the reply FIFO and logs it at verbose level.
        /// </summary>
        internal void UpdateType(IProperty property)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode updatePropertyType = xmlDoc.CreateElement("UpdateType");
            
            xmlDoc.AppendChild(updatePropertyType);
            SubmitNamedValuesOnly(xmlDoc, updatePropertyType);
            SubmitMinMax(xmlDoc, updatePropertyType);
            SubmitDigits(xmlDoc, updatePropertyType);
            SubmitDiscreteValues(xmlDoc, updatePropertyType);
            SubmitUnit(xmlDoc, updatePropertyType);
            SubmitType(xmlDoc, updatePropertyType);
            FifoElement el =
                FifoElement.CreateUpdatePropertyType(
                property.Device.Index, property.Offset, xmlDoc.InnerXml);
            MyDDKImpl.WriteToReplyFifo(el, xmlDoc.InnerXml,
                property.Device.Index);

            MyDDKImpl.LoggerImpl.LogDDKMessage(LogLevel.Verbose, "DDK:Symbols",
                "Property " + property.Name + " type has been updated to " + xmlDoc.InnerXml,
                false);
        }

        /// <summary>
        /// Precondition: the parameter's Owner must be an ICommand whose Owner is an IDevice;
        /// otherwise the as casts return null and the next member access throws
        /// NullReferenceException. CommandName and ParameterName are added before the type
        /// attributes.
        /// </summary>
        internal void UpdateType(IParameter parameter)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode updatePropertyType = xmlDoc.CreateElement("UpdateType");

            xmlDoc.AppendChild(updatePropertyType);
            ICommand command = parameter.Owner as ICommand;
            IDevice device = command.Owner as IDevice;

            XmlAttribute xmlParameterName = xmlDoc.CreateAttribute("CommandName");
            xmlParameterName.InnerText = command.Name;
            updatePropertyType.Attributes.Append(xmlParameterName);

            XmlAttribute xmlCommandName = xmlDoc.CreateAttribute("ParameterName");
            xmlCommandName.InnerText = parameter.Name;
            updatePropertyType.Attributes.Append(xmlCommandName);


            SubmitNamedValuesOnly(xmlDoc, updatePropertyType);
            SubmitMinMax(xmlDoc, updatePropertyType);
            SubmitDigits(xmlDoc, updatePropertyType);
            SubmitDiscreteValues(xmlDoc, updatePropertyType);
            SubmitUnit(xmlDoc, updatePropertyType);
            SubmitType(xmlDoc, updatePropertyType);


            // Unlike the property overload, the FIFO element gets only the device index and the
            // XML, no offset.
            FifoElement el =
                FifoElement.CreateUpdateParameterType(device.Index, xmlDoc.InnerXml);
            MyDDKImpl.WriteToReplyFifo(el, xmlDoc.InnerXml, device.Index);

            MyDDKImpl.LoggerImpl.LogDDKMessage(LogLevel.Verbose, "DDK:Symbols",
                "Parameter " + parameter.Name + " type has been updated to " + xmlDoc.InnerXml,
                false);
        }

        internal override string xmlTypeString
        {
            get { return "double"; }
        }

        /// <summary>
        /// Compares every non-empty name with every other entry, case-sensitively under the
        /// invariant culture, and throws ArgumentException for the first repeated name: "Low",
        /// "High", "Low" throws naming "Low". Empty names may repeat freely.
        /// </summary>
        internal void ThrowIfDuplicateNamesExist()
{
            if ( (m_namedValues == null) || (m_namedValues.Count == 0) )
            {
                return;
            }
            for (int i = 0; i < m_namedValues.Count; i++)
            {
                if (!string.IsNullOrEmpty(m_namedValues[i].Name))
                {
                    for (int j = 0; j < m_namedValues.Count; j++)
                    {
                        if ((j != i) && (string.Compare(m_namedValues[i].Name,
                            m_namedValues[j].Name, StringComparison.InvariantCulture) == 0))
                        {
                            throw new ArgumentException(
                                string.Format(Resources.AddNamedValueKeyNotUniqueErr, m_namedValues[i].Name));
                        }
                    }
                }
            }
        }
    }
}
