namespace Mivotor.Torrerix.Symbols.Implementation
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using Mivotor.Torrerix.Symbols.Implementation.Properties;

    /// <summary>
    /// Makes the client's number types from a property of the symbol-table XML the driver posts: Type "double" (or
    /// "float") gives a <see cref="ClientTypeDouble"/>, any other number type a <see cref="ClientTypeInt"/>. The
    /// driver writes its named and legal values as an Enums attribute, one "value name" per line (a legal value
    /// has no name); they are read as the Enum-Value and Value-Set entries Deserialize takes.
    /// </summary>
    public static class ClientType
    {
        public static Type CreateNumeric(XmlNode node)
        {
            string type = SerializationHelper.GetStringAttribute(node, XmlAttr.Type) ?? string.Empty;
            Type result = string.Equals(type, "double", StringComparison.OrdinalIgnoreCase) || type == XmlAttrVal.Float
                ? (Type)new ClientTypeDouble() : new ClientTypeInt();
            result.Deserialize(WithEnumEntries(node));
            return result;
        }

        private static XmlNode WithEnumEntries(XmlNode node)
        {
            string enums = SerializationHelper.GetStringAttribute(node, "Enums");
            if (enums == null)
                return node;
            XmlNode copy = node.CloneNode(true);
            foreach (string line in enums.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line => line.Trim()).Where(line => line.Length > 0))
            {
                string[] valueAndName = line.Split(new[] { ' ' }, 2);
                XmlElement entry = copy.OwnerDocument.CreateElement(valueAndName.Length == 2 ? XmlTag.EnumValue : XmlTag.ValueSet);
                entry.SetAttribute(XmlAttr.Value, valueAndName[0]);
                if (valueAndName.Length == 2)
                    entry.SetAttribute(XmlAttr.EnumValueName, valueAndName[1].Trim());
                copy.AppendChild(entry);
            }
            return copy;
        }

        /// <summary>Reads a number in the current culture or the invariant one (as the method stores it).</summary>
        internal static bool TryReadNumber(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        internal static string WithoutUnit(string text, string unit)
        {
            return !string.IsNullOrEmpty(unit) && text.EndsWith(unit, StringComparison.Ordinal) ? text.Substring(0, text.Length - unit.Length).Trim() : text;
        }
    }

    /// <summary>A double type on the client: a value is a number or a named value, within the limits.</summary>
    public sealed class ClientTypeDouble : TypeDouble
    {
        public override double? Parse(string parseString, SymbolParseFlags flags)
        {
            double? result;
            string errorMessage;
            if (!TryParse(parseString, out result, flags, out errorMessage))
                throw new Exception(errorMessage);
            return result;
        }

        /// <summary>Empty text is no value (refused unless AllowEmpty); a name of a named value gives its value; the
        /// unit may follow the number.</summary>
        public override bool TryParse(string parseString, out double? result, SymbolParseFlags flags, out string errorMessage)
        {
            result = null;
            errorMessage = string.Empty;
            string text = (parseString ?? string.Empty).Trim();
            INamedDouble named = NamedValues.Find(text);
            double value;
            if (text.Length == 0)
                errorMessage = (flags & SymbolParseFlags.AllowEmpty) == 0 ? Resources.EmptyFieldNotAllowed : string.Empty;
            else if (named != null)
                result = named.Value;
            else if (!ClientType.TryReadNumber(ClientType.WithoutUnit(text, Unit), out value))
                errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ValueNoNumber, text);
            else if (CheckLimits(value, out errorMessage))
                result = value;
            FireParseEvent(errorMessage.Length == 0 ? new SymbolEventArgs() : new SymbolEventArgs(errorMessage));
            return errorMessage.Length == 0;
        }

        /// <summary>The name of a named value, else the number with the type's digits (invariant, as the method stores it).</summary>
        public override string ToString(double value)
        {
            INamedDouble named = NamedValues.Find(value);
            return named != null ? named.Name : value.ToString("F" + Digits.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        /// <summary>A named or legal value passes; any other must lie within the limits, and is refused where only those values are allowed.</summary>
        public override bool CheckLimits(double value, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (NamedValues.Find(value) != null || LegalValues.Contains(value))
                return true;
            if (EnforceLegalValues)
                errorMessage = Resources.ValueNotLegal;
            else if (Minimum.HasValue && value < Minimum.Value || Maximum.HasValue && value > Maximum.Value)
                errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ValueOutOfRange, ToString());
            return errorMessage.Length == 0;
        }
    }

    /// <summary>An int type on the client: a value is a whole number or a named value, within the limits.</summary>
    public sealed class ClientTypeInt : TypeInt
    {
        public override int? Parse(string parseString, SymbolParseFlags flags)
        {
            int? result;
            string errorMessage;
            if (!TryParse(parseString, out result, flags, out errorMessage))
                throw new Exception(errorMessage);
            return result;
        }

        /// <summary>As <see cref="ClientTypeDouble.TryParse"/>; the number must be whole.</summary>
        public override bool TryParse(string parseString, out int? result, SymbolParseFlags flags, out string errorMessage)
        {
            result = null;
            errorMessage = string.Empty;
            string text = (parseString ?? string.Empty).Trim();
            INamedInt named = NamedValues.Find(text);
            double value;
            if (text.Length == 0)
                errorMessage = (flags & SymbolParseFlags.AllowEmpty) == 0 ? Resources.EmptyFieldNotAllowed : string.Empty;
            else if (named != null)
                result = named.Value;
            else if (!ClientType.TryReadNumber(ClientType.WithoutUnit(text, Unit), out value))
                errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ValueNoNumber, text);
            else if (value != Math.Round(value) || value < int.MinValue || value > int.MaxValue)
                errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ValueNoWholeNumber, text);
            else if (CheckLimits((int)value, out errorMessage))
                result = (int)value;
            FireParseEvent(errorMessage.Length == 0 ? new SymbolEventArgs() : new SymbolEventArgs(errorMessage));
            return errorMessage.Length == 0;
        }

        public override string ToString(int value)
        {
            INamedInt named = NamedValues.Find(value);
            return named != null ? named.Name : value.ToString(CultureInfo.InvariantCulture);
        }

        public override bool CheckLimits(int value, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (NamedValues.Find(value) != null || LegalValues.Contains(value))
                return true;
            if (EnforceLegalValues)
                errorMessage = Resources.ValueNotLegal;
            else if (Minimum.HasValue && value < Minimum.Value || Maximum.HasValue && value > Maximum.Value)
                errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ValueOutOfRange, ToString());
            return errorMessage.Length == 0;
        }
    }
}
