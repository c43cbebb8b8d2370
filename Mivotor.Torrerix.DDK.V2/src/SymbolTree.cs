/*
 * Turns a driver's symbol-table XML into a tree of symbol objects for the editor. Load parses the
 * text and walks it with Children, which recursively maps each recognised element to a Symbol
 * subclass chosen by Create, fills in the common attributes, attaches the children and yields the
 * symbol. An unrecognised element is skipped together with everything beneath it. Property and
 * Parameter elements become string or numeric properties; a numeric one wraps a client type, built
 * from the same element, in NumericType, which supplies range, unit, named values, formatting and
 * parsing. SetValue is the one way a start value gets in, used both by Create and by outside
 * callers.
 */
namespace Mivotor.Torrerix.DDK.V2.Symbols.Client
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml;

    /// <summary>
    /// Builds the editor's symbol tree from a driver's symbol table: the &lt;Driver&gt; XML that the driver posts
    /// (DDK.Submit), or a file in the same form. Each element whose name is a <see cref="SymbolType"/> becomes a
    /// symbol (Struct as a structure); attributes Name, Description, Level, and for properties Type, Min, Max, Unit,
    /// Enums ("value name" per line), Read-Only and Value (a value to start with).
    /// </summary>
    public static class SymbolTree
    {
        /// <summary>The top-level symbols (the devices) of a symbol table.</summary>
        public static IList<ISymbol> Load(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            // Children is lazy, so ToList here drives the whole recursive walk: the tree is
            // complete, and any attribute or type error surfaces, before Load returns. Top-level
            // symbols get a null parent, so their Path is just their Name.
            return Children(doc.DocumentElement, null).Cast<ISymbol>().ToList();
        }

        /// <summary>Sets the value a property starts with, as text (a number, a named value, or a string).</summary>
        public static void SetValue(ISymbol property, string text)
        {
            // A property that is neither numeric nor string is left unchanged. For a numeric
            // property, text that is neither a named value nor a number sets Value to null instead
            // of throwing (see NumericType.Parse).
            var numeric = property as NumericProperty;
            if (numeric != null)
                numeric.Value = numeric.NumericType.Parse(text);
            var stringProperty = property as StringProperty;
            if (stringProperty != null)
                stringProperty.Value = text;
        }

        /// <summary>
        /// Yields the symbols for the direct child elements of parent in document order, each
        /// already carrying its whole subtree; text, comments and other non-element nodes are
        /// ignored.
        /// </summary>
        private static IEnumerable<Symbol> Children(XmlElement parent, Symbol parentSymbol)
        {
            foreach (XmlElement element in parent.ChildNodes.OfType<XmlElement>())
            {
                SymbolType type;
                // Element names must match a SymbolType member exactly, case included, because
                // ignoreCase is false; a non-matching element such as <struct> is dropped with
                // everything inside it. System elements are never turned into symbols.
                if (!Enum.TryParse(element.LocalName, false, out type) || type == SymbolType.System)
                    continue;
                // Create runs first so that the concrete class, and for properties the type and
                // the start value, is fixed before the common fields are filled in.
                Symbol symbol = Create(type, element);
                symbol.Name = element.GetAttribute("Name");
                symbol.Parent = parentSymbol;
                symbol.Type = type;
                symbol.HelpText = element.GetAttribute("Description");
                // True only for the text "true" in any case; a missing attribute reads as an empty
                // string and so gives false.
                symbol.IsRampSyntax = string.Equals(element.GetAttribute("RampSyntax"), "true", StringComparison.OrdinalIgnoreCase);
                AuditLevel level;
                // Only the first comma-separated entry counts: Level="A, B" is parsed from "A"
                // alone. A missing Level reads as "", which fails to parse and falls back to
                // Normal; Enum.TryParse also accepts a bare number such as "3".
                symbol.AuditLevel = Enum.TryParse(element.GetAttribute("Level").Split(',')[0].Trim(), out level) ? level : AuditLevel.Normal;
                // AddRange enumerates the recursive call right here, with this symbol as the
                // parent, so the children exist and can reach their Path before
                // SymbolAttributes.Read runs on the next line.
                symbol.ChildList.AddRange(Children(element, symbol));
                SymbolAttributes.Read(symbol, element);
                yield return symbol;
            }
        }

        /// <summary>
        /// Several element types share one class, so a Detector and a Channel differ only in Type,
        /// not in class; a type not listed here falls through to a plain Symbol.
        /// </summary>
        private static Symbol Create(SymbolType type, XmlElement element)
        {
            switch (type)
            {
                case SymbolType.Channel:
                case SymbolType.DeviceChannel:
                case SymbolType.Detector:
                    return new Channel();
                case SymbolType.Device:
                case SymbolType.DeviceController:
                case SymbolType.Module:
                case SymbolType.Other:
                    return new Device();
                case SymbolType.Struct:
                    return new Struct();
                case SymbolType.Command:
                    return new Command();
                case SymbolType.Property:
                case SymbolType.Parameter:
                    Symbol property;
                    // Only Type="string" in any case makes a string property; every other or
                    // missing Type gives a NumericProperty whose NumericType builds its client
                    // type from this same element.
                    if (string.Equals(element.GetAttribute("Type"), "string", StringComparison.OrdinalIgnoreCase))
                        property = new StringProperty();
                    else
                        property = new NumericProperty(new NumericType(element));
                    ((IPropertySymbol)property).Writeable = !string.Equals(element.GetAttribute("Read-Only"), "true", StringComparison.OrdinalIgnoreCase);
                    // HasAttribute rather than an empty check, so Value="" is still applied: a
                    // numeric property's Value becomes null and a string property's Value empty.
                    // SetValue does not look at Writeable, so a read-only property can still start
                    // with a value.
                    if (element.HasAttribute("Value"))
                        SetValue((ISymbol)property, element.GetAttribute("Value"));
                    return property;
                default:
                    return new Symbol();
            }
        }

        /// <summary>
        /// Lets Create set Writeable on either property class through a single cast.
        /// </summary>
        private interface IPropertySymbol
        {
            bool Writeable { set; }
        }

        /// <summary>
        /// Base of every node: holds the common fields that Children fills and the child list it
        /// appends to; the subclasses only add their marker interfaces or a value.
        /// </summary>
        private class Symbol : ISymbol
        {
            /// <summary>
            /// Filled once by Children in document order and read through Children, Child and
            /// ChildrenOfType.
            /// </summary>
            public readonly List<ISymbol> ChildList = new List<ISymbol>();

            public string Name { get; set; }
            public ISymbol Parent { get; set; }
            public SymbolType Type { get; set; }
            public AuditLevel AuditLevel { get; set; }
            public string HelpText { get; set; }
            public bool IsRampSyntax { get; set; }

            public string Path
            {
                // Rebuilt from the parents on every call, e.g. a property Flow under a device Pump
                // gives "Pump.Flow".
                get { return Parent == null ? Name : Parent.Path + "." + Name; }
            }

            public IEnumerable<ISymbol> Children
            {
                get { return ChildList; }
            }

            /// <summary>
            /// Resolves a dotted path relative to this symbol, one segment per level, matching
            /// names exactly and case-sensitively and taking the first match when names repeat: on
            /// Pump, "Flow.Nominal" finds the child Flow, then its child Nominal. Null, empty, or
            /// any segment that matches nothing gives null; the path does not begin with this
            /// symbol's own name.
            /// </summary>
            public ISymbol Child(string name)
            {
                if (string.IsNullOrEmpty(name))
                    return null;
                ISymbol symbol = this;
                foreach (string part in name.Split('.'))
                {
                    symbol = symbol.Children.FirstOrDefault(child => child.Name == part);
                    if (symbol == null)
                        return null;
                }
                return symbol;
            }

            public IEnumerable<ISymbol> ChildrenOfType(SymbolType type)
            {
                // System (SysController) stands for every device and channel the driver controls.
                if (type == SymbolType.System)
                    return ChildList.Where(child => child is IDevice);
                // Only direct children are searched; for System this means every child whose class
                // is Device, which Create uses for Device, DeviceController, Module and Other
                // elements.
                return ChildList.Where(child => child.Type == type);
            }

            public override string ToString()
            {
                return Path;
            }
        }

        private sealed class Device : Symbol, IDevice
        {
        }

        private sealed class Channel : Symbol, IChannel
        {
        }

        private sealed class Struct : Symbol, IStruct
        {
        }

        private sealed class Command : Symbol, ICommand
        {
        }

        /// <summary>
        /// A property with Type="string": its value is the text as given, and it reports no value
        /// type.
        /// </summary>
        private sealed class StringProperty : Symbol, IStringProperty, IPropertySymbol
        {
            public bool Writeable { get; set; }
            public string Value { get; set; }

            public string OnlineValue
            {
                // Mirrors Value; nothing in this tree sets an online value of its own.
                get { return Value; }
            }

            public object ValueType
            {
                get { return null; }
            }
        }

        /// <summary>
        /// Its NumericType serves as the value type behind all three interface members, so callers
        /// get the same object whichever one they use.
        /// </summary>
        private sealed class NumericProperty : Symbol, INumericProperty, IPropertySymbol
        {
            public NumericProperty(NumericType type)
            {
                NumericType = type;
            }

            public NumericType NumericType { get; private set; }
            public bool Writeable { get; set; }
            public double? Value { get; set; }

            public double? OnlineValue
            {
                get { return Value; }
            }

            /// <summary>
            /// The untyped IProperty member is implemented explicitly so that the public ValueType
            /// can return ITypeNumeric.
            /// </summary>
            object IProperty.ValueType
            {
                get { return NumericType; }
            }

            public ITypeNumeric DataType
            {
                get { return NumericType; }
            }

            public ITypeNumeric ValueType
            {
                get { return NumericType; }
            }
        }

        private sealed class DiscreteValue : IDiscreteValue<double>
        {
            public double Value { get; set; }
            public string Name { get; set; }
        }

        private sealed class Range : IRange<double>
        {
            public double Minimum { get; set; }
            public double Maximum { get; set; }
        }

        /// <summary>The client type (087) of a numeric property of the table; null for another type.</summary>
        internal static Mivotor.Torrerix.Symbols.IType ClientTypeOf(ITypeNumeric type)
        {
            var numeric = type as NumericType;
            // Anything not built by this class, null included, gives null, because the as-cast
            // yields null instead of throwing.
            return numeric == null ? null : numeric.ClientType;
        }

        /// <summary>A numeric property's type: the client type that 087 reads from the property's element.</summary>
        private sealed class NumericType : ITypeNumeric
        {
            /// <summary>
            /// Everything the editor needs is copied out of the client type once, here. A client
            /// type with no Minimum or Maximum gets double.MinValue or double.MaxValue, so a type
            /// with only a maximum of 100 gives the range [double.MinValue, 100]. The double view
            /// is used where present; otherwise the int view is used, with its named values widened
            /// to double.
            /// </summary>
            public NumericType(XmlElement element)
            {
                ClientType = Mivotor.Torrerix.Symbols.Implementation.ClientType.CreateNumeric(element);
                var typeDouble = ClientType as Mivotor.Torrerix.Symbols.ITypeDouble;
                var typeInt = ClientType as Mivotor.Torrerix.Symbols.ITypeInt;
                Range = new Range
                {
                    Minimum = (typeDouble != null ? typeDouble.Minimum : typeInt.Minimum) ?? double.MinValue,
                    Maximum = (typeDouble != null ? typeDouble.Maximum : typeInt.Maximum) ?? double.MaxValue,
                };
                Unit = typeDouble != null ? typeDouble.Unit : typeInt.Unit;
                DiscreteValues = typeDouble != null
                    ? typeDouble.NamedValues.Select(named => (IDiscreteValue<double>)new DiscreteValue { Value = named.Value, Name = named.Name }).ToList()
                    : typeInt.NamedValues.Select(named => (IDiscreteValue<double>)new DiscreteValue { Value = named.Value, Name = named.Name }).ToList();
            }

            public Mivotor.Torrerix.Symbols.IType ClientType { get; private set; }
            public IRange<double> Range { get; private set; }
            public string Unit { get; private set; }
            public IList<IDiscreteValue<double>> DiscreteValues { get; private set; }

            public string ToString(double value)
            {
                var typeDouble = ClientType as Mivotor.Torrerix.Symbols.ITypeDouble;
                // An int client type gets the value rounded to the nearest int first; Math.Round
                // uses banker's rounding, so 2.5 prints as 2 and 3.5 as 4.
                return typeDouble != null ? typeDouble.ToString(value) : ((Mivotor.Torrerix.Symbols.ITypeInt)ClientType).ToString((int)Math.Round(value));
            }

            /// <summary>A number, or the name of a discrete value; null for an empty or unreadable text.</summary>
            public double? Parse(string text)
            {
                // Named values win over numbers and match case-insensitively after trimming: with
                // a named value 1 called "On", " on " gives 1. Otherwise the text must be an
                // invariant-culture number, so "2.5" and "1e3" parse, while "2,5", an empty text
                // or null give null.
                text = (text ?? string.Empty).Trim();
                IDiscreteValue<double> named = DiscreteValues.FirstOrDefault(discrete => string.Equals(discrete.Name, text, StringComparison.OrdinalIgnoreCase));
                if (named != null)
                    return named.Value;
                double value;
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (double?)null;
            }
        }
    }
}
