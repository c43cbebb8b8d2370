/*
 * Names the XML element tags, attribute names and Type attribute values used when symbols are
 * read. The Type value checks compare ordinally against these strings, so case matters.
 */
namespace Mivotor.Torrerix.Symbols.Implementation
{
    using System;

    public class XmlTag
    {
        public const string Device = "Device";
        public const string Struct = "Struct";
        public const string SymbolTable = "Symbols";
        public const string Property = "Property";
        /// <summary>
        /// The named value lists and value sets select "Value-Set" and "Enum-Value" by literal
        /// rather than through these constants, so renaming one here does not change what they
        /// read.
        /// </summary>
        public const string ValueSet = "Value-Set";
        public const string EnumValue = "Enum-Value";
        public const string Parameter = "Parameter";
        public const string Command = "Command";
        public const string Attribute = "Attribute";
    }

    public class XmlAttr
    {
        public const string Min = "Min";
        public const string Max = "Max";
        public const string Unit = "Unit";
        /// <summary>
        /// Several constants share one string: Name and EnumValueName are both Name, and Value,
        /// EnumValueValue, ValueSetValue and AttributeValue are all Value. Each refers to that
        /// attribute on whichever element is being read.
        /// </summary>
        public const string Name = "Name";
        public const string ReadOnly = "Read-Only";
        public const string Value = "Value";
        /// <summary>
        /// Type and TypeInt read this attribute to set the named-values-only and bool flags;
        /// AttributeType holds the same string.
        /// </summary>
        public const string Type = "Type";
        public const string Gradient = "Gradient";
        public const string Description = "Description";
        public const string EnumValueName = "Name";
        public const string EnumValueValue = "Value";
        public const string ValueSetValue = "Value";
        public const string Optional = "Optional";
        public const string DefaultGet = "RDefault";
        public const string DefaultSet = "LDefault";
        public const string ByName = "ByName";
        public const string AttributeCategory = "Category";
        public const string AttributeType = "Type";
        public const string AttributeFlags = "Flags";
        public const string AttributeValue = "Value";
        public const string AttributeElement = "Element";
    }

    public class XmlAttrVal
    {
        public const string Float = "float";
        public const string Bool = "bool";
        /// <summary>
        /// Matched ordinally against the Type attribute, so Enum or ENUM does not restrict a type
        /// to named values.
        /// </summary>
        public const string Enum = "enum";
        public const string Int = "int";
        public const string String = "string";
        public const string AdChannel = "ad-channel";
        public const string AdChannel3D = "3d-channel";
        public const string General = "general";
        public const string AttributeSmall = "small";
        public const string AttributeShort = "short";
        public const string AttributeInt = "long";
        public const string AttributeFloat = "float";
        public const string AttributeString = "string";
        public const string AttributeSmallArray = "smallArray";
        public const string AttributeShortArray = "shortArray";
        public const string AttributeIntArray = "longArray";
        public const string AttributeFloatArray = "floatArray";
        public const string AttributeDoubleArray = "doubleArray";
        public const string AttributeStringArray = "stringArray";
    }
}
