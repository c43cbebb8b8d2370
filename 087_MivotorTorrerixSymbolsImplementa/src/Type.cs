/*
 * Defines the deserialization contract for the symbol classes and the abstract base for symbol
 * types. Type reads from the Type attribute whether a symbol is restricted to named values. It
 * gives subclasses a parse notification event and helpers that throw for members that cannot be
 * changed here. The subclasses shown override Deserialize and call this base first.
 */
namespace Mivotor.Torrerix.Symbols.Implementation
{
    using System;
    using System.Xml;

    public interface ISerializableSymbol
    {
        void Deserialize(XmlNode node);
    }

    /// <summary>
    /// Implements the IType interface.
    /// </summary>
    public abstract class Type : IType, ISerializableSymbol
    {
        private bool _namedValuesOnly;

        /// <summary>
        /// TypeString raises this through FireParseEvent after each parse, whether it succeeds or
        /// fails.
        /// </summary>
        public event SymbolEventHandler OnValueParse;

        public bool NamedValuesOnly
        {
            get
            {
                return _namedValuesOnly;
            }
            // Read-only in practice: setting the value always throws through
            // OperationNotAvailable.
            set
            {
                OperationNotAvailable();
            }
        }

        public abstract System.Type DataType { get; }
        public abstract int DataTypeSize { get; }

        public virtual void Deserialize(XmlNode node)
        {
            string typeAttr;
            // A missing Type attribute yields "", so the comparison below is false. The comparison
            // is ordinal, so only exactly "enum" restricts the type to named values.
            SerializationHelper.GetStringAttribute(node, XmlAttr.Type, out typeAttr);

            // if the XmlAttr.Type is XmlAttrVal.Enum - we are restricted to named values only
            _namedValuesOnly = (typeAttr.Equals(XmlAttrVal.Enum, StringComparison.Ordinal));
        }

        protected static void OperationNotAvailable()
        {
            throw new System.Exception("This operation is not available in client context.");
        }

        protected static void PropertyNotAvailable()
        {
            throw new System.Exception("This property is not available in client context.");
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void FireParseEvent(SymbolEventArgs args)
        {
            if (OnValueParse != null)
            {
                OnValueParse(this, args);
            }
        }
    }
}
