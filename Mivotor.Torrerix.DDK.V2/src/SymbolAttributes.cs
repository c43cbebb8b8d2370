using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;

namespace Mivotor.Torrerix.DDK.V2.Symbols.Client
{
    /// <summary>The kind of a symbol's attribute: of the instrument as a whole, or of one device.</summary>
    public enum AttributeCategory
    {
        Instrument,
        Device
    }

    /// <summary>
    /// Named texts a symbol carries besides its children, e.g. the instrument's configuration XML
    /// ("ThirdPartyData"). In a symbol-table file: <c>&lt;Attribute Category="Instrument" Name="..."&gt;text&lt;/Attribute&gt;</c>.
    /// </summary>
    public static class SymbolAttributes
    {
        private static readonly ConditionalWeakTable<ISymbol, Dictionary<string, string>> s_attributes =
            new ConditionalWeakTable<ISymbol, Dictionary<string, string>>();

        /// <summary>The attribute of the symbol, or of the nearest parent that has it; null if none has.</summary>
        public static string GetAttribute(this ISymbol symbol, AttributeCategory category, string name)
        {
            for (ISymbol current = symbol; current != null; current = current.Parent)
            {
                Dictionary<string, string> attributes;
                string value;
                if (s_attributes.TryGetValue(current, out attributes) && attributes.TryGetValue(category + "." + name, out value))
                    return value;
            }
            return null;
        }

        internal static void Read(ISymbol symbol, XmlElement element)
        {
            foreach (XmlElement attribute in element.ChildNodes.OfType<XmlElement>().Where(child => child.LocalName == "Attribute"))
            {
                AttributeCategory category;
                if (!Enum.TryParse(attribute.GetAttribute("Category"), out category))
                    category = AttributeCategory.Instrument;
                s_attributes.GetOrCreateValue(symbol)[category + "." + attribute.GetAttribute("Name")] = attribute.InnerText;
            }
        }
    }
}
