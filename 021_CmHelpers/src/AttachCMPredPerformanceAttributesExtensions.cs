using Mivotor.Torrerix.Symbols;

namespace CmHelpers
{
  /// <summary>
  /// The attribute helpers of AttachCMPredPerformanceAttributes in the extension form that the Vanquish
  /// library (042) calls them in (symbol.AddDateFormatAttribute(...)).
  /// </summary>
  public static class AttachCMPredPerformanceAttributesExtensions
  {
    public static void AddDateFormatAttribute(this ISymbol sym, EDateFormat type)
    {
      AttachCMPredPerformanceAttributes.AddDateFormatAttribute(sym, type);
    }

    public static void AddIntervalFormatAttribute(this ISymbol sym, EIntervalFormat type)
    {
      AttachCMPredPerformanceAttributes.AddIntervalFormatAttribute(sym, type);
    }
  }
}
