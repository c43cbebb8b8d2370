/*
 * String symbol type whose parse helpers trim input and reject an empty result unless the
 * AllowEmpty flag is set. Both helpers raise the parse event whether they succeed or fail. Its
 * Length, also reported as DataTypeSize, comes from the length of the Value attribute at
 * deserialization.
 */
namespace Mivotor.Torrerix.Symbols.Implementation
{
    using System;
    using System.Xml;
    using Mivotor.Torrerix.Symbols.Implementation.Properties;

    public class TypeString : Type, ITypeString
    {
        /// <summary>
        /// Public and writable; InvalidValue reads through it, so any change here shows up there.
        /// </summary>
        public static string INVALID_VALUE = String.Empty;
        private int _length;

        public static string InvalidValue
        {
            get { return INVALID_VALUE; }
        }

        #region ITypeString Members

        public int Length
        {
            get
            {
                return (_length);
            }
        }

        /// <summary>
        /// Input "  abc " returns "abc". Whitespace-only input with AllowEmpty clear raises the
        /// event with the message and then throws. parseString must not be null.
        /// </summary>
        public string Parse(string parseString, SymbolParseFlags flags)
        {
            string result = parseString.Trim();

            if (String.IsNullOrEmpty(result) && (flags & SymbolParseFlags.AllowEmpty) == 0)
            {
                FireParseEvent(new SymbolEventArgs(Resources.EmptyFieldNotAllowed));
                throw new Exception(Resources.EmptyFieldNotAllowed);
            }
            else
            {
                FireParseEvent(new SymbolEventArgs());
                return (result);
            }
        }

        /// <summary>
        /// Same rules as Parse, but failure is reported through the return value and errorMessage.
        /// result holds the trimmed text in both cases.
        /// </summary>
        public bool TryParse(string parseString, out string result, SymbolParseFlags flags, out string errorMessage)
        {
            errorMessage = "";
            result = parseString;
            result = result.Trim();

            if (String.IsNullOrEmpty(result) && (flags & SymbolParseFlags.AllowEmpty) == 0)
            {
                errorMessage = Resources.EmptyFieldNotAllowed;
                FireParseEvent(new SymbolEventArgs(errorMessage));
                return (false);
            }
            FireParseEvent(new SymbolEventArgs());
            return (true);
        }

        #endregion

        public override System.Type DataType
        {
            get
            {
                return (typeof(string));
            }
        }

        public override int DataTypeSize
        {
            get
            {
                return (_length);
            }
        }

        public override void Deserialize(XmlNode node)
        {
            base.Deserialize(node);
            string propertyValue;
            SerializationHelper.GetStringAttribute(node, XmlAttr.Value, out propertyValue);
            // A missing Value attribute gives "", so Length is 0; a Value of "abcd" gives 4.
            _length = propertyValue.Length;
        }
    }
}
