/*
 * Stores a tray description as a string attribute on symbols that are attribute definitions,
 * skipping other symbols and null or empty descriptions.
 */
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Extensions;

namespace CmHelpers
{
  /// <summary>
  /// Centralize setting of symbol attributes for trays.
  /// </summary>
  public class AttachTrayAttributes
  {
    /// <summary>
    /// Key under which AddTrayDescription stores the description string.
    /// </summary>
    private const short TrayDescriptionAttribute = 258;


    public static void AddTrayDescription(ISymbol sym, string description)
    {
      if (!string.IsNullOrEmpty(description) && (sym is IAttributeDefinition symDef))
        symDef.AddString(TrayDescriptionAttribute, description);
    }
  }
}
