/*
 * Runs an XPath query over the symbol tree. It builds an XML copy of the whole tree from the root,
 * with the given symbol's element as the query's context, and maps the selected elements back to
 * their symbols.
 */
namespace Mivotor.Torrerix.DDK.V2.Symbols.Client
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml;

    public partial interface INumericProperty
    {
        /// <summary>The value the running driver reports.</summary>
        double? OnlineValue { get; }
    }

    public static class SymbolSelection
    {
        /// <summary>
        /// The symbols an XPath selects, the symbol as the context node, over the whole tree in the form of the
        /// driver's symbol table (elements named by the symbols' types, attributes Name and, for properties, Value).
        /// </summary>
        public static IList<ISymbol> SelectSymbols(this ISymbol symbol, string xpath)
        {
            ISymbol root = symbol;
            // Starting from the root lets the query reach parents and siblings of the symbol.
            while (root.Parent != null)
                root = root.Parent;
            var doc = new XmlDocument();
            var symbols = new Dictionary<XmlNode, ISymbol>();
            XmlElement driver = doc.CreateElement("Driver");
            doc.AppendChild(driver);
            XmlElement context = null;
            AddElement(driver, root, symbols, symbol, ref context);
            // Relative paths start at the symbol's element. Selected nodes that are not symbol
            // elements, such as attributes or text, are dropped, so "@Name" returns nothing.
            return context.SelectNodes(xpath).Cast<XmlNode>().Where(symbols.ContainsKey).Select(node => symbols[node]).ToList();
        }

        private static void AddElement(XmlElement parent, ISymbol symbol, Dictionary<XmlNode, ISymbol> symbols, ISymbol contextSymbol, ref XmlElement context)
        {
            // Channel types are checked first, so a device of type Channel becomes a Channel
            // element.
            string type = symbol.Type == SymbolType.Channel || symbol.Type == SymbolType.DeviceChannel ? symbol.Type.ToString()
                : symbol is IDevice ? "Device" : symbol is ICommand ? "Command" : symbol is IProperty ? (symbol.Type == SymbolType.Parameter ? "Parameter" : "Property") : "Struct";
            XmlElement element = parent.OwnerDocument.CreateElement(type);
            element.SetAttribute("Name", symbol.Name);
            var numeric = symbol as INumericProperty;
            var text = symbol as IStringProperty;
            // Numbers are written in invariant culture, so XPath comparisons see "1.5"; a property
            // without a value gets no Value attribute.
            if (numeric != null && numeric.Value.HasValue)
                element.SetAttribute("Value", numeric.Value.Value.ToString(CultureInfo.InvariantCulture));
            else if (text != null && text.Value != null)
                element.SetAttribute("Value", text.Value);
            parent.AppendChild(element);
            symbols[element] = symbol;
            if (symbol == contextSymbol)
                context = element;
            foreach (ISymbol child in symbol.Children)
                AddElement(element, child, symbols, contextSymbol, ref context);
        }
    }
}
