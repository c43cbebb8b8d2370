/*
 * Turns object graphs into a namespaced XML document wrapped in a header element, and reads such
 * documents back into objects. On writing, WriteObject opens the header element, and
 * WriteXmlObject picks an element tag from the runtime type of each value, recursing into
 * dictionaries, lists and data contracts, whose member values come from
 * PalPlusDataContractReflector. On reading, ReadObject checks the header, and ReadXmlObject
 * dispatches on the element name, resolving any Type attribute through the alias map before
 * TypeHelper. A Key attribute on each nested element carries its dictionary key or member name,
 * and the header, tag and pattern constants must match on both sides. Gzip helpers with a 4-byte
 * length prefix are included as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.ParameterFramework;
using Telbezo.Palplus.Base.Units;
using NLog;

namespace Telbezo.Palplus.PalPlusApi.Serialization {
	public class PalPlusDataContractSerializer {
		#region Members...
		/// <summary>
		/// Used only for debug messages when a value falls back to XmlSerializer, or when that
		/// fallback throws.
		/// </summary>
		static readonly Logger logger = LogManager.GetLogger(typeof(PalPlusDataContractSerializer).FullName);

		/// <summary>
		/// Root element name that is written around every document and required on read; writer and
		/// reader must use the same name, or BeginReadXmlDocument throws.
		/// </summary>
		readonly string Header = "PalPlusDataContractSerializer";

		/// <summary>
		/// Per-instance map from Type attribute strings to types, checked before
		/// TypeHelper.GetType, so a document can be read into a type other than the one that was
		/// written.
		/// </summary>
		readonly Dictionary<string, Type> _typeAliases = new Dictionary<string, Type>();

		/// <summary>
		/// Holds one empty prefix/namespace pair, filled in the static constructor and passed to
		/// XmlSerializer.Serialize so that nested output does not get the default xsi/xsd
		/// declarations.
		/// </summary>
		internal static readonly XmlSerializerNamespaces NS = new XmlSerializerNamespaces();
		static readonly string NAMESPACE = "http://datacontract.example/pal3/v1/";

		/// <summary>
		/// Lets CreateDataContractObject call non-public parameterless constructors as well as
		/// public ones.
		/// </summary>
		const BindingFlags bindings = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		#region Tags
		/// <summary>
		/// TYPE and UNIT are attribute names; the other tags are element names that ReadXmlObject
		/// switches on, so renaming one stops documents written under the old name from being read.
		/// </summary>
		const string TYPE = "Type";
		const string UNIT = "Unit";
		const string NULL = "Null";
		const string QUANTITY = "Quantity";
		const string ACTIVITY = "Activity";
		const string DICTIONARY = "Dictionary";
		const string DATACONTRACT = "Contract";
		const string LIST = "List";
		const string PARAMETER = "Parameter";
		const string MACHINEDATA = "MData";
		const string MACHINEDATADESCRIPTION = "MDataDescription";
		const string MACHINEREFERENCE = "MReference";
		const string IXMLSERIALIZABLE = "IXmlObject";
		const string XMLSERIALIZER = "XmlObject";
		const string XDOCUMENT = "XDocument";
		const string URI = "Uri";
		const string ENUM = "Enum";
		const string BYTEARRAY = "ByteArray";
		const string GUID = "Guid";
		const string DATETIME = "Date";
		/// <summary>
		/// Used both for writing and for ParseExact on read, so the text must match this pattern
		/// exactly for a round trip to work.
		/// </summary>
		const string DATETIMEPattern = "yyyy-MM-dd'T'HH:mm:ss.fffffff'Z'zzz";
		#endregion
		#endregion

		static PalPlusDataContractSerializer() { NS.Add("", ""); }

		#region Constructors
		public PalPlusDataContractSerializer() : this(null) { }

		/// <summary>
		/// A null or empty name keeps the default header.
		/// </summary>
		public PalPlusDataContractSerializer(string headerName) {
			if(!string.IsNullOrEmpty(headerName))
				Header = headerName;
		}
		#endregion

		#region DeSerialize
		public object Deserialize(Stream aStream) { return ReadObject(aStream); }

		/// <summary>
		/// The finally block reads the header end tag and closes the reader, even when reading the
		/// value throws.
		/// </summary>
		public object ReadObject(Stream aStream) {
			XmlReader reader = null;
			try {
				reader = BeginReadXmlDocument(aStream, Header);
				return ReadXmlObject(reader);
			} finally {
				EndReadXmlDocument(reader);
			}
		}

		/// <summary>
		/// Casts the single root value; a value of another type throws InvalidCastException.
		/// </summary>
		public T ReadObject<T>(Stream aStream) { return (T)ReadObject(aStream); }

		/// <summary>
		/// IgnoreWhitespace drops the indentation written by BeginWriteXmlDocument, so the NodeType
		/// checks in the list and dictionary loops see only elements, comments and end tags.
		/// MoveToContent skips the declaration, and the final Read steps onto the first child,
		/// where ReadXmlObject expects to start.
		/// </summary>
		internal XmlReader BeginReadXmlDocument(Stream xmlStream, string headerElemenetName) {
			var settings = new XmlReaderSettings();
			settings.ConformanceLevel = ConformanceLevel.Auto;
			settings.IgnoreWhitespace = true;

			XmlReader reader = XmlReader.Create(xmlStream, settings);
			reader.MoveToContent();
			if(reader.Name != headerElemenetName)
				throw new XmlException("Invalid headerElemenetName");
			reader.Read();
			return reader;
		}

		/// <summary>
		/// Expects the reader to sit on the header end tag once the root value has been read.
		/// </summary>
		internal void EndReadXmlDocument(XmlReader reader) {
			try {
				reader.ReadEndElement();
			}
			finally {
				reader.Close();
			}
		}


		/// <summary>
		/// Mapping the same name again replaces the earlier type.
		/// </summary>
		public void MapContractAliasType(string contractedType, Type alisaType) {
			_typeAliases[contractedType] = alisaType;
		}

		/// <summary>
		/// Reads one value element at the current position. The Type attribute may list several
		/// comma-separated names, e.g. "System.String,System.Int32" gives gTypes [String, Int32]
		/// for a Dictionary&lt;string,int&gt;; a name that cannot be resolved leaves a null entry,
		/// which the cases below reject.
		/// </summary>
		public object ReadXmlObject(XmlReader reader) {
			var typeAttribute = reader.GetAttribute(TYPE);
			var currentNodeName = reader.Name;

			Type itemType = null;
			Type[] gTypes = null;
			if(!string.IsNullOrEmpty(typeAttribute)) {
				var types = typeAttribute.Split(',');
				gTypes = new Type[types.Length];

				for(int i = 0;i < types.Length;i++) {
					if(!string.IsNullOrEmpty(types[i])) {
						Type alisaType = null;
						if(_typeAliases.TryGetValue(types[i], out alisaType))
							gTypes[i] = alisaType;
						else
							gTypes[i] = TypeHelper.GetType(types[i]);
					}
				}
				// first type defines quantity, dictionary, ... value type
				itemType = gTypes[0];
			}

			switch(currentNodeName) {
				// A Null element is empty, so one Read moves past it.
				case NULL: {
					reader.Read();
					return null;
				}
				// Member values are collected into a string-keyed dictionary using the Member
				// attribute as key, then copied onto a fresh instance, which may be built through
				// a non-public constructor.
				case DATACONTRACT: {
					if(itemType == null || !itemType.IsDefined(typeof(DataContractAttribute), true))
						throw new XmlException(string.Format("Cannot find Datacontract Type [{0}] !", typeAttribute));

					var obj = CreateDataContractObject(itemType);
					var memberValues = new Dictionary<string, object>();
					ReadXmlDictionary(reader, memberValues, DATACONTRACT, "Member");
					PalPlusDataContractReflector.SetDataMemberValues(memberValues, obj);
					return obj;
				}
				// Generic dictionaries are rebuilt from their two Type names; a document without a
				// Type attribute gives a Dictionary<string, object>.
				case DICTIONARY: {
					IDictionary dictionary;
					if(gTypes != null) {
						if(gTypes.Any(gType => gType == null))
							throw new XmlException(string.Format("Cannot find Dictionary item Type [{0}] !", typeAttribute));
						dictionary = (IDictionary)CreateDataContractObject(typeof(Dictionary<,>).MakeGenericType(gTypes));
					} else
						dictionary = new Dictionary<string, object>();

					ReadXmlDictionary(reader, dictionary, null, null);
					return dictionary;
				}
				// An array is written with only its element type name, so it comes back here as a
				// List<T>, not an array; a list without a Type attribute becomes an ArrayList.
				case LIST: {
					IList list;
					if(gTypes != null) {
						if(gTypes.Any(gType => gType == null))
							throw new XmlException(string.Format("Cannot find List item Type [{0}] !", typeAttribute));
						list = (IList)CreateDataContractObject(typeof(List<>).MakeGenericType(gTypes));
					} else
						list = new ArrayList();

					ReadXmlList(reader, list, null);
					return list;
				}
				// Steps inside the wrapper before handing over to the parameter reader.
				case PARAMETER: {
					reader.Read();
					return ParameterDescriptionXmlSerializer.ReadXml(reader);
				}
				// These objects receive the reader on their wrapper element and read it through
				// their own ReadXml.
				case MACHINEDATA: {
					var obj = new MachineObjectData();
					((IXmlSerializable)obj).ReadXml(reader);
					return obj;
				}
				case MACHINEDATADESCRIPTION: {
					var obj = new MachineObjectDescriptionData();
					((IXmlSerializable)obj).ReadXml(reader);
					return obj;
				}
				case ACTIVITY: {
					var obj = new ActivityData();
					((IXmlSerializable)obj).ReadXml(reader);
					return obj;
				}
				case MACHINEREFERENCE: { return MachineObjectReference.FromXml(reader); }
				// e.g. <Quantity Unit="mm">12.5</Quantity> gives Quantity(12.5, "mm"); ReadString
				// stops on the end tag and the next Read moves past it.
				case QUANTITY: {
					reader.MoveToContent();
					var unit = reader.GetAttribute(UNIT);
					var valueUnit = Convert.ToDouble(reader.ReadString(), CultureInfo.InvariantCulture);
					reader.Read();
					return new Quantity(valueUnit, unit);
				}
				// Steps onto the child element that XmlSerializer wrote; the wrapper end tag is
				// left for the enclosing list or dictionary loop to consume.
				case XMLSERIALIZER: {
					if(itemType == null)
						throw new XmlException("Cannot find Type " + typeAttribute);
					reader.Read();
					return ReadXmlObjectUsingXmlSerializer(reader, itemType);
				}
				// The instance is created from the Type attribute and reads the wrapper element
				// through its own ReadXml.
				case IXMLSERIALIZABLE: {
					if(typeAttribute == null)
						throw new XmlException("Value Type Attribute missing");
					if(itemType == null || !typeof(IXmlSerializable).IsAssignableFrom(itemType))
						throw new XmlException("Cannot find Type " + typeAttribute);

					var obj = CreateDataContractObject(itemType);
					var serializabel = obj as IXmlSerializable;
					if(serializabel != null)
						serializabel.ReadXml(reader);
					return obj;
				}
				// XNode.ReadFrom consumes the whole wrapper; its first child becomes the root, and
				// an empty wrapper gives an empty XDocument.
				case XDOCUMENT: {
					var xnode = (XElement)XNode.ReadFrom(reader);
					var root = xnode.Elements().FirstOrDefault();
					return root != null ? new XDocument(root) : new XDocument();
				}
				// ReadString leaves the reader on the end tag, which the enclosing loop consumes.
				case DATETIME: { return DateTime.ParseExact(reader.ReadString(), DATETIMEPattern, CultureInfo.InvariantCulture); }
				case URI: { return new Uri(reader.ReadString()); }
				case BYTEARRAY: { return Convert.FromBase64String(reader.ReadString()); }
				case GUID: { return new Guid(reader.ReadString()); }
				// Parses the name case-insensitively against the type from the Type attribute.
				case ENUM: {
					var value = reader.ReadString();
					return Enum.Parse(itemType, value, true);
				}
				// if nothing matches try convertable...
				default: { return ReadXmlConvertableObject(reader, null); }
			}
		}

		/// <summary>
		/// Reads child elements until the end tag named dictionaryName is found. Each child needs a
		/// keyName attribute; for a generic dictionary whose key type is not string or object, the
		/// text is converted, e.g. key "42" for Dictionary&lt;int, ...&gt; becomes 42 through the
		/// TypeDescriptor converter. Contract members use this path with "Contract" and "Member".
		/// </summary>
		public void ReadXmlDictionary(XmlReader reader, IDictionary dictionary, string dictionaryName, string keyName) {
			if(string.IsNullOrEmpty(dictionaryName))
				dictionaryName = DICTIONARY;
			if(string.IsNullOrEmpty(keyName))
				keyName = "Key";

			reader.MoveToContent();
			if(reader.Name != dictionaryName)
				throw new XmlException("Invalid Dictionary XML");
			// <Dictionary/> adds nothing and only steps past the element.
			if(reader.IsEmptyElement) {
				reader.Read();
				return;
			}
			if(reader.NodeType == XmlNodeType.Element && reader.Name == dictionaryName)
				reader.Read();

			bool run = true;
			while(run) {
				if(reader.NodeType == XmlNodeType.Element) {
					reader.ReadAttributeValue();

					var key = reader.GetAttribute(keyName);
					if(string.IsNullOrEmpty(key))
						throw new XmlException("Dictionary Value Element has no Key defined");

					var value = ReadXmlObject(reader);
					object typedKey = key;
					var dictType = dictionary.GetType();
					if(dictType.IsGenericType) {
						var keyType = dictType.GetGenericArguments()[0];
						if(keyType != typeof(string) && keyType != typeof(object))
							typedKey = System.ComponentModel.TypeDescriptor.GetConverter(keyType).ConvertFromString(key);
					}
					// The indexer is used, so a key that appears twice keeps its last value.
					dictionary[typedKey] = value;

					// Value readers built on ReadString leave the reader on the child's end tag;
					// consuming it here lets the next pass see the next sibling, while the name
					// check keeps the dictionary's own end tag for the exit below.
					if(reader.Name != dictionaryName && reader.NodeType == XmlNodeType.EndElement)
						reader.ReadEndElement();
				} else if(reader.NodeType == XmlNodeType.Comment)
					reader.Read();

				// Consumes the dictionary's own end tag, so the caller continues after the whole
				// element.
				if(reader.Name == dictionaryName && reader.NodeType == XmlNodeType.EndElement) {
					reader.ReadEndElement();
					return;
				}
			}
		}

		/// <summary>
		/// Same loop as ReadXmlDictionary, but children carry no key and are appended in document
		/// order.
		/// </summary>
		internal void ReadXmlList(XmlReader reader, IList list, string listName) {
			if(string.IsNullOrEmpty(listName))
				listName = LIST;

			reader.MoveToContent();
			if(reader.Name != listName)
				throw new XmlException("Invalid List XML");
			if(reader.IsEmptyElement) {
				reader.Read();
				return;
			}
			if(reader.NodeType == XmlNodeType.Element && reader.Name == listName)
				reader.Read();

			while(true) {
				if(reader.NodeType == XmlNodeType.Element) {
					var value = ReadXmlObject(reader);
					list.Add(value);

					if(reader.Name != listName && reader.NodeType == XmlNodeType.EndElement)
						reader.ReadEndElement();
				} else if(reader.NodeType == XmlNodeType.Comment)
					reader.Read();

				if(reader.Name == listName && reader.NodeType == XmlNodeType.EndElement) {
					reader.ReadEndElement();
					return;
				}
			}
		}

		/// <summary>
		/// The serializer comes from XmlSerialization.GetXmlSerializer for the type named in the
		/// Type attribute.
		/// </summary>
		private object ReadXmlObjectUsingXmlSerializer(XmlReader reader, Type type) {
			var ser = XmlSerialization.GetXmlSerializer(type);
			return ser.Deserialize(reader);
		}

		private T ReadXmlConvertableObject<T>(XmlReader reader) { return (T)ReadXmlConvertableObject(reader, typeof(T)); }

		/// <summary>
		/// With no type given, the element name itself is parsed as a TypeCode, matching
		/// WriteXmlConvertableObject, which names the element after the TypeCode, e.g.
		/// &lt;Int32&gt;5&lt;/Int32&gt; gives TypeCode.Int32 and returns 5. Enum.Parse throws for a
		/// name that is not a TypeCode.
		/// </summary>
		private object ReadXmlConvertableObject(XmlReader reader, Type type) {
			TypeCode typeCode;
			var valueStr = reader.ReadString();

			if(type != null)
				typeCode = Type.GetTypeCode(type);
			else {
				var currentNodeName = reader.Name;
				reader.GetAttribute(TYPE);
				typeCode = (TypeCode)Enum.Parse(typeof(TypeCode), currentNodeName, true);
			}

			// The finally block consumes the end tag even when a conversion throws.
			try {
				switch(typeCode) {
					case TypeCode.Boolean:
						return Convert.ToBoolean(valueStr);
					case TypeCode.Byte:
						return Convert.ToByte(valueStr);
					case TypeCode.Char:
						return Convert.ToChar(valueStr);
					case TypeCode.DBNull:
						return null;
					case TypeCode.DateTime:
						return Convert.ToDateTime(valueStr);
					case TypeCode.Decimal:
						return Convert.ToDecimal(valueStr, CultureInfo.InvariantCulture);
					case TypeCode.Double:
						return Convert.ToDouble(valueStr, CultureInfo.InvariantCulture);
					case TypeCode.Empty:
						return null;
					case TypeCode.Int16:
						return Convert.ToInt16(valueStr);
					case TypeCode.Int32:
						return Convert.ToInt32(valueStr);
					case TypeCode.Int64:
						return Convert.ToInt64(valueStr);
					case TypeCode.Object:
						return valueStr;
					case TypeCode.SByte:
						return Convert.ToSByte(valueStr);
					case TypeCode.Single:
						return Convert.ToSingle(valueStr, CultureInfo.InvariantCulture);
					case TypeCode.String:
						return valueStr;
					case TypeCode.UInt16:
						return Convert.ToUInt16(valueStr);
					case TypeCode.UInt32:
						return Convert.ToUInt32(valueStr);
					case TypeCode.UInt64:
						return Convert.ToUInt64(valueStr);
					default:
						return null;
				}
			} finally {
				reader.ReadEndElement();
			}
		}
		#endregion

		#region Serialize
		/// <summary>
		/// Writes into memory, rewinds and loads the result, so the header element becomes the
		/// XDocument root.
		/// </summary>
		public XDocument WriteObjectAsXDocument(object obj) {
			using(var ms = new MemoryStream()) {
				WriteObject(ms, obj);
				var settings = new XmlReaderSettings();
				settings.ConformanceLevel = ConformanceLevel.Auto;
				settings.IgnoreWhitespace = true;
				ms.Seek(0, SeekOrigin.Begin);
				return XDocument.Load(XmlReader.Create(ms, settings));
			}
		}

		public void Serialize(Stream aStream, object obj) { WriteObject(aStream, obj); }

		/// <summary>
		/// The finally block closes the header element and the writer; with default settings
		/// XmlWriter does not close the caller's stream.
		/// </summary>
		public void WriteObject(Stream aStream, object obj) {
			XmlWriter writer = null;
			try {
				writer = BeginWriteXmlDocument(aStream, Header);
				WriteXmlObject(writer, obj);
			} finally {
				EndWriteXmlDocument(writer);
			}
		}

		/// <summary>
		/// The header opens the namespace that the nested elements reuse; WriteStartDocument writes
		/// the XML declaration first.
		/// </summary>
		internal XmlWriter BeginWriteXmlDocument(Stream xmlStream, string headerElemenetName) {
			var settings = new XmlWriterSettings();
			settings.ConformanceLevel = ConformanceLevel.Auto;
			settings.Indent = true;
			var writer = XmlWriter.Create(xmlStream, settings);
			writer.WriteStartDocument(); // xml Version etc...
			writer.WriteStartElement(headerElemenetName, NAMESPACE);
			return writer;
		}

		internal void EndWriteXmlDocument(XmlWriter writer) {
			try {
				writer.WriteEndElement();
				writer.WriteEndDocument();
			} finally {
				writer.Close();
			}
		}

		void WriteXmlConvertableObject(XmlWriter writer, object value, string key) {
			WriteXmlConvertableObject(writer, value, value.GetType(), key, null);
		}

		/// <summary>
		/// The Type attribute holds the FullName, which is resolved on read through the aliases or
		/// TypeHelper.
		/// </summary>
		void WriteXmlObjectUsingXmlSerializer(XmlWriter writer, object value, string key, string keyName) {
			if(keyName == null)
				keyName = "Key";
			writer.WriteStartElement(XMLSERIALIZER, NAMESPACE);
			if(key != null)
				writer.WriteAttributeString(keyName, key);
			writer.WriteAttributeString(TYPE, value.GetType().FullName);
			XmlSerialization.GetXmlSerializer(value.GetType()).Serialize(writer, value, NS);
			writer.WriteEndElement();
		}

		/// <summary>
		/// TypeCode.Object, such as a class without a data contract, goes to XmlSerializer; every
		/// other value becomes an element named after its TypeCode, e.g. 1.5 becomes
		/// &lt;Double&gt;1.5&lt;/Double&gt; in invariant culture.
		/// </summary>
		void WriteXmlConvertableObject(XmlWriter writer, object value, Type type, string key, string keyName) {
			if(keyName == null)
				keyName = "Key";

			var typeCode = Type.GetTypeCode(type);
			if(typeCode == TypeCode.Object) {
				logger.Debug("WriteXmlConvertableObject try using XmlObjectSerializer " + type.Name);
				WriteXmlObjectUsingXmlSerializer(writer, value, key, keyName);
				return;
			}
			writer.WriteStartElement(typeCode.ToString(), NAMESPACE);
			if(key != null)
				writer.WriteAttributeString(keyName, key);
			writer.WriteString(Convert.ToString(value, CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}

		internal void WriteXmlObject(XmlWriter writer, object value) { WriteXmlObject(writer, value, null, null); }

		/// <summary>
		/// The order of type checks decides the tag: the machine, activity and parameter types come
		/// before IXmlSerializable, while Enum, DateTime and byte[] come before IConvertible and
		/// IList, which they also match. keyName defaults to "Key"; contracts pass "Member".
		/// </summary>
		internal void WriteXmlObject(XmlWriter writer, object value, string key, string keyName) {
			if(keyName == null)
				keyName = "Key";

			// A null value is kept as an empty Null element with its key, so the entry still
			// exists after reading.
			if(value == null) {
				writer.WriteStartElement(NULL, NAMESPACE);
				if(key != null)
					writer.WriteAttributeString(keyName, key);
				writer.WriteEndElement();
				return;
			}

			if(key == null && value == null)
				throw new ArgumentNullException("value");

			// Stores the unit symbol as an attribute and the value as invariant text, matching the
			// Quantity case on read.
			if(value is Quantity) {
				writer.WriteStartElement(QUANTITY, NAMESPACE);
				if(key != null)
					writer.WriteAttributeString(keyName, key);
				var qty = (Quantity)value;
				writer.WriteAttributeString(UNIT, qty.Unit.UnitSymbol);
				writer.WriteString(Convert.ToString(qty.ValueUnit, CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			} else if(value is IMachineObjectData) {
				writer.WriteStartElement(MACHINEDATA, NAMESPACE);
				if(key != null)
					writer.WriteAttributeString(keyName, key);
				((IXmlSerializable)value).WriteXml(writer);
				writer.WriteEndElement();
			} else if(value is IMachineObjectDescriptionData) {
				writer.WriteStartElement(MACHINEDATADESCRIPTION, NAMESPACE);
				if(key != null)
					writer.WriteAttributeString(keyName, key);
				((IXmlSerializable)value).WriteXml(writer);
				writer.WriteEndElement();
			} else if(value is IActivityData) {
				writer.WriteStartElement(ACTIVITY);
				if(key != null)
					writer.WriteAttributeString(keyName, key);
				((IXmlSerializable)value).WriteXml(writer);
				writer.WriteEndElement();
			} else if(value is MachineObjectReference) {
				writer.WriteStartElement(MACHINEREFERENCE);
				if(key != null)
					writer.WriteAttributeString(keyName, key);
				((IXmlSerializable)value).WriteXml(writer);
				writer.WriteEndElement();
			} else if(value is IParameterDescription) {
				writer.WriteStartElement(PARAMETER);
				if(key != null)
					writer.WriteAttributeString(keyName, key);
				ParameterDescriptionXmlSerializer.WriteXml(writer, (IParameterDescription)value);
				writer.WriteEndElement();
			} else if(value is IXmlSerializable) {
				writer.WriteStartElement(IXMLSERIALIZABLE);
				if(key != null)
					writer.WriteAttributeString(keyName, key);
				writer.WriteAttributeString(TYPE, value.GetType().FullName);
				((IXmlSerializable)value).WriteXml(writer);
				writer.WriteEndElement();
			} else if(value is XDocument) {
				writer.WriteStartElement(XDOCUMENT);
				if(key != null)
					writer.WriteAttributeString(keyName, key);
				var el = ((XDocument)value).Root;
				if(el != null)
					el.WriteTo(writer);
				writer.WriteEndElement();
			} else if(value is Uri) {
				writer.WriteStartElement(URI);
				if(key != null)
					writer.WriteAttributeString(keyName, key);
				writer.WriteString(value.ToString());
				writer.WriteEndElement();
			} else if(value is Enum) {
				writer.WriteStartElement(ENUM);
				if(key != null)
					writer.WriteAttributeString(keyName, key);
				writer.WriteAttributeString(TYPE, value.GetType().FullName);
				writer.WriteValue(value.ToString());
				writer.WriteEndElement();
			} else if(value is Guid) {
				writer.WriteStartElement(GUID);
				if(key != null)
					writer.WriteAttributeString(keyName, key);
				writer.WriteString(((Guid)value).ToString());
				writer.WriteEndElement();
			} else if(value is DateTime) {
				var dtValue = (DateTime)value;
				writer.WriteStartElement(DATETIME);
				if(key != null)
					writer.WriteAttributeString(keyName, key);
				writer.WriteValue(dtValue.ToString(DATETIMEPattern, CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			} else if(value is byte[]) {
				writer.WriteStartElement(BYTEARRAY);
				if(key != null)
					writer.WriteAttributeString(keyName, key);
				var base64Str = Convert.ToBase64String(((byte[])value));
				writer.WriteString(base64Str);
				writer.WriteEndElement();
			} else
					if(value is IConvertible || value is Guid) {
				WriteXmlConvertableObject(writer, value, value.GetType(), key, keyName);
			} else if(value is IDictionary) {
				WriteXmlDictionary(writer, (IDictionary)value, key, keyName);
			} else if(value is IList) {
				WriteXmlList(writer, (IList)value, key, keyName);
			} else {
				// Types the reflector recognises as contracts are written member by member; any
				// other value goes to XmlSerializer, and its errors are logged and rethrown.
				Dictionary<string, object> props = null;
				if(PalPlusDataContractReflector.TryGetDataMemberValuesForContract(value, out props)) {
					WriteXmlContract(writer, props, value.GetType(), key, keyName);
				} else {
					try {
						WriteXmlConvertableObject(writer, value, key);
					} catch(Exception ex) { //  debug log first, then pass the error on
						logger.DebugException(ex.Message, ex);
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Joins generic argument names with commas, e.g. Dictionary&lt;string,int&gt; gives
		/// "System.String,System.Int32", which ReadXmlObject splits again; a non-generic type
		/// writes its FullName.
		/// </summary>
		static void WriteTypeAttribute(XmlWriter writer, Type dictType) {
			if(dictType.IsGenericType) {
				var sb = new StringBuilder();

				var gArgTypes = dictType.GetGenericArguments();
				for(int i = 0;i < gArgTypes.Length;i++) {
					sb.Append(gArgTypes[i].FullName);

					if(i < gArgTypes.Length - 1)
						sb.Append(",");
				}
				writer.WriteAttributeString(TYPE, sb.ToString());
			} else
				writer.WriteAttributeString(TYPE, dictType.FullName);
		}

		/// <summary>
		/// Keys are written with ToString and converted back on read from the generic key type; a
		/// non-generic dictionary gets no Type attribute and is read back as Dictionary&lt;string,
		/// object&gt;.
		/// </summary>
		internal void WriteXmlDictionary(XmlWriter writer, IDictionary dictionary, string referencedDictionaryKey, string keyName) {
			writer.WriteStartElement(DICTIONARY, NAMESPACE);
			if(referencedDictionaryKey != null)
				writer.WriteAttributeString(keyName ?? "Key", referencedDictionaryKey);
			if(dictionary.GetType().IsGenericType)
				WriteTypeAttribute(writer, dictionary.GetType());

			foreach(var key in dictionary.Keys) {
				var value = dictionary[key];
				WriteXmlObject(writer, value, key.ToString(), null);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Null member values are skipped, so those members are not set on read.
		/// </summary>
		internal void WriteXmlContract(XmlWriter writer, IDictionary dictionary, Type memberType, string referencedDictionaryKey, string keyName) {
			if(memberType == null)
				throw new ArgumentNullException("memberType");

			writer.WriteStartElement(DATACONTRACT, NAMESPACE);
			if(referencedDictionaryKey != null)
				writer.WriteAttributeString(keyName ?? "Key", referencedDictionaryKey);
			WriteTypeAttribute(writer, memberType);

			foreach(var key in dictionary.Keys) {
				var value = dictionary[key];
				if(value != null)
					WriteXmlObject(writer, value, key.ToString(), "Member");
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Items are written without keys; an array records only its element type.
		/// </summary>
		internal void WriteXmlList(XmlWriter writer, IList list, string dictionaryKey, string keyName) {
			writer.WriteStartElement(LIST, NAMESPACE);
			if(dictionaryKey != null)
				writer.WriteAttributeString(keyName ?? "Key", dictionaryKey);
			var listType = list.GetType();
			if(listType.IsArray)
				writer.WriteAttributeString(TYPE, listType.GetElementType().FullName);
			else if(listType.IsGenericType)
				WriteTypeAttribute(writer, listType);

			foreach(var value in list)
				WriteXmlObject(writer, value);

			writer.WriteEndElement();
		}
		#endregion

		/// <summary>
		/// Reads the 4-byte length prefix written by Compress, in BitConverter byte order, then
		/// reads until that many bytes have arrived or the stream ends; e.g. a prefix of 1000 gives
		/// a 1000-byte result.
		/// </summary>
		internal static byte[] Decompress(byte[] buffer) {
			if(buffer == null)
				return null;

			using(var ms = new MemoryStream(buffer)) {
				using(var gZip = new GZipStream(ms, CompressionMode.Decompress)) {
					var bufferLength = new byte[4];
					gZip.Read(bufferLength, 0, 4);
					var dLength = BitConverter.ToInt32(bufferLength, 0);
					var data = new byte[dLength];
					int offset = 0;
					while(offset < dLength) {
						int read = gZip.Read(data, offset, dLength - offset);
						if(read <= 0)
							break;
						offset += read;
					}
					return data;
				}
			}
		}

		/// <summary>
		/// Writes the length prefix and then the data; ToArray runs after the gzip stream is
		/// disposed, so the compressed trailer is already flushed into the buffer.
		/// </summary>
		internal static byte[] Compress(byte[] data) {
			if(data == null)
				return null;

			using(var ms = new MemoryStream()) {
				using(var gZip = new GZipStream(ms, CompressionMode.Compress)) {
					var bufferLength = BitConverter.GetBytes(data.Length);
					gZip.Write(bufferLength, 0, 4);
					gZip.Write(data, 0, data.Length);
				}
				return ms.ToArray();
			}
		}

		private static Boolean HasDefaultConstructor(Type type) {
			return type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null;
		}

		/// <summary>
		/// Allows non-public parameterless constructors through bindings; value types get their
		/// default value.
		/// </summary>
		private static object CreateDataContractObject(Type type) {
			return Activator.CreateInstance(type, bindings, null, null, CultureInfo.InvariantCulture);
		}
	}
}
