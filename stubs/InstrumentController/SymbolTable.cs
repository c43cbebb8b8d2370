// Stand-in for the instrument controller (see Program.cs): the symbol table as the controller reads it from the
// driver's <Driver> XML (posted by DDK.Submit). Devices are the children of <Driver>; their properties (also those
// inside <Struct> elements) are addressed by device index and offset, the offset being the running sum of the
// data sizes of the properties before them in document order; their commands by device index and position among
// the device's own <Command> elements.
namespace Stubs.InstrumentController
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml;

    internal sealed class SymbolTable
    {
        private readonly List<DeviceEntry> m_Devices = new List<DeviceEntry>();

        public IList<DeviceEntry> Devices
        {
            get { return m_Devices; }
        }

        /// <summary>The table as the driver posted it (the method editor builds its symbol tree from it).</summary>
        public string Xml { get; private set; }

        public static SymbolTable Parse(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            var table = new SymbolTable { Xml = xml };
            foreach (XmlElement element in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                var device = new DeviceEntry(element.GetAttribute("Name"), element.LocalName,
                    int.Parse(element.GetAttribute("Index"), CultureInfo.InvariantCulture));
                // a channel's block starts after the channel's own 56 bytes of common information (the DDK's Channel)
                int offset = element.LocalName.EndsWith("Channel", StringComparison.Ordinal) ? 56 : 0;
                AddSymbols(device, element, device.Name, ref offset, true);
                table.m_Devices.Add(device);
            }
            return table;
        }

        private static void AddSymbols(DeviceEntry device, XmlElement parent, string path, ref int offset, bool topLevel)
        {
            foreach (XmlElement element in parent.ChildNodes.OfType<XmlElement>())
            {
                string name = path + "." + element.GetAttribute("Name");
                switch (element.LocalName)
                {
                    case "Property":
                        var property = new PropertyEntry(name, device.Index, offset, element);
                        device.Properties.Add(property);
                        offset += property.DataSize;
                        break;
                    case "Struct":
                        AddSymbols(device, element, name, ref offset, false);
                        break;
                    case "Command":
                        // only the device's own commands can be run (the DDK finds a command by its device)
                        if (topLevel)
                            device.Commands.Add(new CommandEntry(name, device.Index, device.Commands.Count, element));
                        break;
                }
            }
        }

        public PropertyEntry FindProperty(string path)
        {
            return m_Devices.SelectMany(device => device.Properties)
                .FirstOrDefault(property => string.Equals(property.Path, path, StringComparison.OrdinalIgnoreCase));
        }

        public PropertyEntry FindProperty(int deviceIndex, int offset)
        {
            DeviceEntry device = m_Devices.FirstOrDefault(entry => entry.Index == deviceIndex);
            return device == null ? null : device.Properties.FirstOrDefault(property => property.Offset == offset);
        }

        public CommandEntry FindCommand(string path)
        {
            return m_Devices.SelectMany(device => device.Commands)
                .FirstOrDefault(command => string.Equals(command.Path, path, StringComparison.OrdinalIgnoreCase));
        }

        public string DeviceName(int deviceIndex)
        {
            DeviceEntry device = m_Devices.FirstOrDefault(entry => entry.Index == deviceIndex);
            return device == null ? null : device.Name;
        }
    }

    internal sealed class DeviceEntry
    {
        public DeviceEntry(string name, string kind, int index)
        {
            Name = name;
            Kind = kind;
            Index = index;
            Properties = new List<PropertyEntry>();
            Commands = new List<CommandEntry>();
        }

        public string Name { get; private set; }
        /// <summary>The element name: Device, Channel, ...</summary>
        public string Kind { get; private set; }
        public int Index { get; private set; }
        public List<PropertyEntry> Properties { get; private set; }
        public List<CommandEntry> Commands { get; private set; }
    }

    /// <summary>What a property or parameter declares about its values (attributes Type, Min, Max, Digits, Unit,
    /// Enums, Size).</summary>
    internal class ValueDeclaration
    {
        private readonly List<KeyValuePair<string, string>> m_NamedValues = new List<KeyValuePair<string, string>>();
        /// <summary>Every value that Enums lists, named or not (a legal value may have no name).</summary>
        private readonly List<double> m_ListedValues = new List<double>();

        public ValueDeclaration(XmlElement element)
        {
            TypeName = element.GetAttribute("Type");
            Unit = element.GetAttribute("Unit");
            Minimum = element.GetAttribute("Min");
            Maximum = element.GetAttribute("Max");
            int digits;
            Digits = int.TryParse(element.GetAttribute("Digits"), NumberStyles.Integer, CultureInfo.InvariantCulture, out digits) ? digits : 0;
            int size;
            Size = int.TryParse(element.GetAttribute("Size"), NumberStyles.Integer, CultureInfo.InvariantCulture, out size) ? size : 0;
            // Steps -2: only the listed values are allowed (the DDK's NamedValuesOnly)
            NamedValuesOnly = element.GetAttribute("Steps") == "-2";
            // "Enums": one "<value> <name>" per line
            foreach (string line in element.GetAttribute("Enums").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int space = line.IndexOf(' ');
                string value = space < 0 ? line : line.Substring(0, space);
                double listed;
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out listed))
                    m_ListedValues.Add(listed);
                string name = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
                if (name.Length > 0)
                    m_NamedValues.Add(new KeyValuePair<string, string>(name, value));
            }
        }

        public string TypeName { get; private set; }
        public string Unit { get; private set; }
        public string Minimum { get; private set; }
        public string Maximum { get; private set; }
        public int Digits { get; private set; }
        public int Size { get; private set; }
        public bool NamedValuesOnly { get; private set; }

        public bool IsDouble
        {
            get { return string.Equals(TypeName, "double", StringComparison.OrdinalIgnoreCase); }
        }

        public bool IsString
        {
            get { return string.Equals(TypeName, "string", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>A value as the user typed it, a named value given by its name.</summary>
        public string ValueOf(string text)
        {
            foreach (KeyValuePair<string, string> named in m_NamedValues)
            {
                if (string.Equals(named.Key, text, StringComparison.OrdinalIgnoreCase))
                    return named.Value;
            }
            return text;
        }

        /// <summary>
        /// The controller's check of a value before a driver sees it: a number (whole for an int), then one of the
        /// listed values, or, where not only those are allowed, one within Min..Max (a limit the DDK wrote as its
        /// invalid value, int.MaxValue or double.MaxValue, is no limit). Null when the value passes, else why not.
        /// </summary>
        public string Refusal(string text)
        {
            if (IsString)
                return null;
            double number;
            if (!double.TryParse(ValueOf(text), NumberStyles.Float, CultureInfo.InvariantCulture, out number) || (!IsDouble && number != Math.Truncate(number)))
                return string.Format("\"{0}\" is not a valid value ({1})", text, Describe());
            if (m_ListedValues.Contains(number))
                return null;
            if (NamedValuesOnly)
                return string.Format("{0} is not one of the allowed values ({1})", text, Describe());
            double minimum, maximum, noLimit = IsDouble ? 1e300 : int.MaxValue;
            bool hasMinimum = double.TryParse(Minimum, NumberStyles.Float, CultureInfo.InvariantCulture, out minimum) && Math.Abs(minimum) < noLimit;
            bool hasMaximum = double.TryParse(Maximum, NumberStyles.Float, CultureInfo.InvariantCulture, out maximum) && Math.Abs(maximum) < noLimit;
            if ((hasMinimum && number < minimum) || (hasMaximum && number > maximum))
                return string.Format("{0} is outside the limits {1}..{2}{3}", text, hasMinimum ? Minimum : string.Empty, hasMaximum ? Maximum : string.Empty, Unit.Length > 0 ? " " + Unit : string.Empty);
            return null;
        }

        public string NameOf(string value)
        {
            foreach (KeyValuePair<string, string> named in m_NamedValues)
            {
                double namedNumber, number;
                if (named.Value == value
                    || (double.TryParse(named.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out namedNumber)
                        && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                        && namedNumber == number))
                    return named.Key;
            }
            return null;
        }

        public string Describe()
        {
            string text = TypeName;
            if (!IsString && Minimum.Length > 0 && Maximum.Length > 0 && NameOf(Minimum) == null)
                text += " " + Minimum + ".." + Maximum;
            if (m_NamedValues.Count > 0)
                text += " {" + string.Join("|", m_NamedValues.Select(named => named.Key)) + "}";
            if (Unit.Length > 0)
                text += " " + Unit;
            return text;
        }
    }

    internal sealed class PropertyEntry : ValueDeclaration
    {
        public PropertyEntry(string path, int deviceIndex, int offset, XmlElement element)
            : base(element)
        {
            Path = path;
            DeviceIndex = deviceIndex;
            Offset = offset;
            ReadOnly = string.Equals(element.GetAttribute("Read-Only"), "true", StringComparison.OrdinalIgnoreCase);
        }

        public string Path { get; private set; }
        public int DeviceIndex { get; private set; }
        public int Offset { get; private set; }
        public bool ReadOnly { get; private set; }
        /// <summary>The last value the driver reported, as text; null while none came.</summary>
        public string Value { get; set; }

        /// <summary>The bytes the property takes in its device's property block (the DDK's DataTypeSize).</summary>
        public int DataSize
        {
            get
            {
                if (IsDouble)
                    return 8;
                if (IsString)
                    return (Size + 1) * 2;
                return 4;
            }
        }

        public string ShowValue()
        {
            if (Value == null)
                return "(no value)";
            string name = NameOf(Value);
            string text = name == null ? Value : Value + " (" + name + ")";
            return Unit.Length > 0 && name == null ? text + " " + Unit : text;
        }
    }

    internal sealed class CommandEntry
    {
        public CommandEntry(string path, int deviceIndex, int index, XmlElement element)
        {
            Path = path;
            DeviceIndex = deviceIndex;
            Index = index;
            Parameters = element.ChildNodes.OfType<XmlElement>()
                .Where(child => child.LocalName == "Parameter")
                .Select(child => new KeyValuePair<string, ValueDeclaration>(child.GetAttribute("Name"), new ValueDeclaration(child)))
                .ToList();
        }

        public string Path { get; private set; }
        public int DeviceIndex { get; private set; }
        public int Index { get; private set; }
        public List<KeyValuePair<string, ValueDeclaration>> Parameters { get; private set; }
    }
}
