using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Extensions;


namespace CmHelpers
{
  /// <summary>
  /// Helpers that tag definition symbols with the attributes used for performance counters. Symbols
  /// that are not attribute definitions are left untouched.
  /// </summary>
  public class AttachCMPredPerformanceAttributes
  {
    /// <summary>
    /// Attribute ids are fixed numbers, so changing them changes how every tagged symbol is read
    /// back.
    /// </summary>
    private const short CounterTypeAttribute = 304;
    private const short DateFormatAttribute = 305;
    private const short IntervalFormatAttribute = 306;

    /// <summary>
    /// The enum value is stored as a single char through AddSmall, so the cast keeps only its low
    /// 16 bits.
    /// </summary>
    public static void AddCounterTypeAttribute(ISymbol sym,
      PredPerfCounterType type)
    {
      if (sym is IAttributeDefinition symDef)
      {
        // Add attributes only to symbol of a definition
        // (not to symbol derived from storage objects or traces).
        symDef.AddSmall(CounterTypeAttribute, (char)type);
      }
    }


    /// <summary>
    /// Add to a symbol denotation about the format for time stamps
    /// </summary>
    /// <param name="sym"></param>
    /// <param name="type"></param>
    public static void AddDateFormatAttribute(ISymbol sym, EDateFormat type)
    {
      if (sym is IAttributeDefinition symDef)
      {
        // Add attributes only to symbol of a definition
        // (not to symbol derived from storage objects or traces).
        symDef.AddSmall(DateFormatAttribute, (char)type);
      }
    }


    /// <summary>
    /// Add to a symbol denotation about the format for time intervals
    /// </summary>
    /// <param name="sym"></param>
    /// <param name="type"></param>
    public static void AddIntervalFormatAttribute(ISymbol sym, EIntervalFormat type)
    {
      if (sym is IAttributeDefinition symDef)
      {
        // Add attributes only to symbol of a definition
        // (not to symbol derived from storage objects or traces).
        symDef.AddSmall(IntervalFormatAttribute, (char)type);
      }
    }


  } // AttachCMPredPerformanceAttributes
}
