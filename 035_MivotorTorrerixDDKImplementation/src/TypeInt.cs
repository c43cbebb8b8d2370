/*
 * Describes an integer type for a property or parameter: optional minimum and maximum, a unit,
 * named values and an optional list of legal values. Submit writes these as XML attributes onto a
 * symbol-table node. UpdateType builds a standalone UpdateType document for a property or a
 * command parameter, writes it to the reply FIFO and logs it. Missing limits are written as
 * int.MaxValue, and enforced legal values make the type named-values-only on submit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Implementation;
using Mivotor.Torrerix.DDK.Implementation.Properties;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// The int type of a property or parameter, as DDK.CreateInt makes it; written into the symbol table the way
    /// TypeDouble writes a double type, without digits.
    /// </summary>
    public class TypeInt : Type, ITypeInt
    {
        /// <summary>
        /// A null limit means none, and SubmitMinMax writes s_internalInvalidValue in its place.
        /// </summary>
        int? m_min;
        int? m_max;
        string m_unit;
        /// <summary>
        /// May be null. It restricts the type only together with m_enforceLegalValues, through
        /// SubmitNamedValuesOnly.
        /// </summary>
        int[] m_legalValues;
        bool m_enforceLegalValues;
        readonly NamedIntList m_namedValues = new NamedIntList();

        /// <summary>
        /// Stands in for a missing value or limit, as double.MaxValue does for TypeDouble.
        /// </summary>
        internal static readonly int s_internalInvalidValue = int.MaxValue;

        /// <summary>
        /// Only the limits are set here, and the unit and legal values start null until assigned.
        /// </summary>
        internal TypeInt(int? min, int? max, DDK myDDK)
            : base(typeof(int), myDDK)
        {
            m_min = min;
            m_max = max;
        }

        public override int DataTypeSize
        {
            // Fixed at 4 bytes, the size of a 32-bit int.
            get { return 4; }
        }

        public int? Minimum
        {
            get { return m_min; }
            set { m_min = value; }
        }

        public int? Maximum
        {
            get { return m_max; }
            set { m_max = value; }
        }

        public string Unit
        {
            get { return m_unit; }
            set { m_unit = value; }
        }

        public INamedIntList NamedValues
        {
            get { return m_namedValues; }
        }

        public int[] LegalValues
        {
            get { return m_legalValues; }
            set { m_legalValues = value; }
        }

        public bool EnforceLegalValues
        {
            get { return m_enforceLegalValues; }
            set { m_enforceLegalValues = value; }
        }

        /// <summary>
        /// An int type made by the DDK is never the bool kind.
        /// </summary>
        public bool Boolean
        {
            get { return false; }
        }

        /// <summary>
        /// As for TypeDouble: in the developer environment a name that reads as another number is refused.
        /// </summary>
        public INamedInt AddNamedValue(string name, int value)
        {
            int parsedValue;
            // For example, ("5", 7) throws in the developer environment, while ("5", 5) and
            // ("Low", 7) are accepted; outside that environment all three are accepted.
            if (int.TryParse(name, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedValue)
                && parsedValue != value
                && m_ddk.IsInDeveloperEnvironment)
            {
                throw new Exception("You may not use the AddNamedValue function to implicitly map numeric values to different values.");
            }
            NamedInt namedValue = new NamedInt(name, value);
            m_namedValues.Add(namedValue);
            return namedValue;
        }

        public bool CheckLimits(int value, out string errorMessage)
        {
            throw new Exception(Resources.ServerContextOperationNotAvailable);
        }

        public int? Parse(string parseString, SymbolParseFlags flags)
        {
            throw new Exception(Resources.No_Server_Implementation);
        }

        public string ToString(int value)
        {
            throw new Exception(Resources.No_Server_Implementation);
        }

        public bool TryParse(string parseString, out int? result, SymbolParseFlags flags, out string errorMessage)
        {
            throw new Exception(Resources.No_Server_Implementation);
        }

        internal override string xmlTypeString
        {
            get { return "int"; }
        }

        #region Internal methods

        /// <summary>
        /// Writes the base type's content first, then the Min, Max, Enums and Unit attributes onto
        /// parentNode.
        /// </summary>
        internal override void Submit(XmlDocument doc, XmlNode parentNode)
        {
            SubmitNamedValuesOnly(doc, parentNode);
            SubmitMinMax(doc, parentNode);
            SubmitDiscreteValues(doc, parentNode);
            SubmitUnit(doc, parentNode);
        }

        void SubmitNamedValuesOnly(XmlDocument doc, XmlNode parentNode)
        {
            // NamedValuesOnly is forced on only for base.Submit and then restored, so enforcing
            // legal values changes what is written without changing the type's own setting.
            bool initial = NamedValuesOnly;
            if (m_enforceLegalValues && (m_legalValues != null))
            {
                NamedValuesOnly = true;
            }
            base.Submit(doc, parentNode);
            NamedValuesOnly = initial;
        }

        void SubmitMinMax(XmlDocument doc, XmlNode parentNode)
        {
            XmlAttribute minAttribute = doc.CreateAttribute("Min");
            // For example, Minimum 0 with no Maximum gives Min="0" and Max="2147483647".
            minAttribute.InnerText = (m_min ?? s_internalInvalidValue).ToString(CultureInfo.InvariantCulture);
            parentNode.Attributes.Append(minAttribute);

            XmlAttribute maxAttribute = doc.CreateAttribute("Max");
            maxAttribute.InnerText = (m_max ?? s_internalInvalidValue).ToString(CultureInfo.InvariantCulture);
            parentNode.Attributes.Append(maxAttribute);
        }

        /// <summary>
        /// Named values and legal values, sorted by value, one "value name\n" line each (a legal value without a
        /// name has an empty name); a legal value that is also named appears once.
        /// </summary>
        void SubmitDiscreteValues(XmlDocument doc, XmlNode parentNode)
        {
            // Named values keep their insertion order, and the combined list is sorted only when
            // legal values exist. For example, named {2 High, 1 Low} with legal {1, 3} gives "1
            // Low\n2 High\n3 \n".
            var values = new List<INamedInt>(m_namedValues);
            if (m_legalValues != null)
            {
                foreach (int legalValue in m_legalValues)
                {
                    if (!values.Exists(named => named.Value == legalValue))
                        values.Add(new NamedInt(string.Empty, legalValue));
                }
                values.Sort((first, second) => first.Value.CompareTo(second.Value));
            }

            // With nothing to list, no Enums attribute is written.
            if (values.Count > 0)
            {
                string text = "";
                foreach (INamedInt value in values)
                    text += value.Value.ToString(CultureInfo.InvariantCulture) + " " + value.Name + "\n";

                XmlAttribute enumsAttribute = doc.CreateAttribute("Enums");
                enumsAttribute.InnerText = text;
                parentNode.Attributes.Append(enumsAttribute);
            }
        }

        void SubmitUnit(XmlDocument doc, XmlNode parentNode)
        {
            XmlAttribute unitAttribute = doc.CreateAttribute("Unit");
            unitAttribute.InnerText = Unit;
            parentNode.Attributes.Append(unitAttribute);
        }

        /// <summary>
        /// Used only by SubmitUpdate, so only the update document gets a Type attribute from here.
        /// </summary>
        void SubmitType(XmlDocument doc, XmlNode parentNode)
        {
            XmlAttribute typeAttribute = doc.CreateAttribute("Type");
            typeAttribute.InnerText = xmlTypeString;
            parentNode.Attributes.Append(typeAttribute);
        }

        XmlDocument CreateUpdateType()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateElement("UpdateType"));
            return xmlDoc;
        }

        /// <summary>
        /// Puts all attributes on the UpdateType root element, in the same order as Submit and with
        /// Type last.
        /// </summary>
        void SubmitUpdate(XmlDocument xmlDoc)
        {
            XmlNode updateType = xmlDoc.DocumentElement;
            SubmitNamedValuesOnly(xmlDoc, updateType);
            SubmitMinMax(xmlDoc, updateType);
            SubmitDiscreteValues(xmlDoc, updateType);
            SubmitUnit(xmlDoc, updateType);
            SubmitType(xmlDoc, updateType);
        }

        /// <summary>
        /// Sends the changed type of a submitted property to the host, as TypeDouble.UpdateType does.
        /// </summary>
        internal void UpdateType(IProperty property)
        {
            XmlDocument xmlDoc = CreateUpdateType();
            SubmitUpdate(xmlDoc);
            // The property is addressed by its device index and offset, and the XML goes both
            // inside the FIFO element and alongside it.
            FifoElement el = FifoElement.CreateUpdatePropertyType(property.Device.Index, property.Offset, xmlDoc.InnerXml);
            MyDDKImpl.WriteToReplyFifo(el, xmlDoc.InnerXml, property.Device.Index);

            MyDDKImpl.LoggerImpl.LogDDKMessage(LogLevel.Verbose, "DDK:Symbols",
                "Property " + property.Name + " type has been updated to " + xmlDoc.InnerXml, false);
        }

        internal void UpdateType(IParameter parameter)
        {
            XmlDocument xmlDoc = CreateUpdateType();
            // The parameter must be owned by a command whose owner is a device; otherwise a cast
            // gives null and the member access below throws.
            ICommand command = parameter.Owner as ICommand;
            IDevice device = command.Owner as IDevice;

            // CommandName and ParameterName are appended before SubmitUpdate adds the type
            // attributes, so they come first on the root.
            XmlAttribute commandName = xmlDoc.CreateAttribute("CommandName");
            commandName.InnerText = command.Name;
            xmlDoc.DocumentElement.Attributes.Append(commandName);

            XmlAttribute parameterName = xmlDoc.CreateAttribute("ParameterName");
            parameterName.InnerText = parameter.Name;
            xmlDoc.DocumentElement.Attributes.Append(parameterName);

            SubmitUpdate(xmlDoc);
            FifoElement el = FifoElement.CreateUpdateParameterType(device.Index, xmlDoc.InnerXml);
            MyDDKImpl.WriteToReplyFifo(el, xmlDoc.InnerXml, device.Index);

            MyDDKImpl.LoggerImpl.LogDDKMessage(LogLevel.Verbose, "DDK:Symbols",
                "Parameter " + parameter.Name + " type has been updated to " + xmlDoc.InnerXml, false);
        }

        #endregion Internal methods
    }
}
