/*
 * Converts the SDK parser-localization setting into a formula-engine localization object, and runs
 * actions inside a side-by-side activation scope for the spreadsheet formula engine.
 */
using System;
using Mivotor.Common.Controls.SpreadsheetControl;
using Mivotor.Common.ReportFormula;
using Brimerel.Torrerix.Sdk.Interfaces.Evaluation;
using ParserLocalization = Brimerel.Torrerix.Sdk.Interfaces.Evaluation.ParserLocalization;

namespace Brimerel.Torrerix.Sdk.Utilities
{
  internal static class ReportingExtensions
  {
    public static IParserLocalization CreateLocalizationContext(this ParserLocalization localization)
    {
      // Invariant returns a shared instance, and CurrentThread creates a new one on each call. Any
      // other value throws.
      switch (localization)
      {
        case ParserLocalization.Invariant:
          return ReportFormula.InvariantParserLocalization;
        case ParserLocalization.CurrentThread:
          return ReportFormula.CreateCurrentThreadParserLocalization();
        default:
          throw new ArgumentOutOfRangeException("localization");
      }
    }

    public static void PerformSideBySideAction(Action invoker)
    {
      // The scope is disposed even when the invoker throws.
      using (new FormulaOneSideBySideActivationContextScope())
      {
        invoker();
      }
    }
  }
}
