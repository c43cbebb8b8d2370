/*
 * Validates the pulse mode rule that the acquisition delay sits at least 5 units below the first
 * pulse width, and marks both values with a constraint error when the rule is broken.
 */
using Mivotor.Torrerix.DDK.V2.Symbols;

namespace Mivotor.DDK.V2.ECD3000RS.EditorPlugIn
{
  internal static class PulseModeConstraintChecker
  {
    public static bool CheckAcquisitionDelay(INumericSymbolValue symvalPulseWidth1, INumericSymbolValue symvalAcqusitionDelay)
    {
      // Stale errors are cleared first, so a value that now passes, or is missing, ends up without
      // an error.
      if (symvalPulseWidth1 != null)
        symvalPulseWidth1.ConstraintError.ResetError();
      if (symvalAcqusitionDelay != null)
        symvalAcqusitionDelay.ConstraintError.ResetError();

      // A missing symbol or an empty value counts as passing.
      if (
        (symvalPulseWidth1 == null) ||
        (symvalAcqusitionDelay == null) ||
        !symvalPulseWidth1.Value.HasValue ||
        !symvalAcqusitionDelay.Value.HasValue ||
        AcquisitionDelayConstraint(symvalPulseWidth1.Value.Value, symvalAcqusitionDelay.Value.Value)
        )
        return true;

      string strError = Properties.Resources.ErrorPulseModeAcquisitionDelay;
      symvalPulseWidth1.ConstraintError.SetError(strError);
      symvalAcqusitionDelay.ConstraintError.SetError(strError);

      return false;
    }

    /// <summary>
    /// Passes when the first argument exceeds the second by 5 or more, e.g. width 100 with delay 95
    /// passes (difference 5) and delay 96 fails.
    /// </summary>
    public static bool AcquisitionDelayConstraint(double first, double second)
    {
      if ((first - second) >= 5)
        return true;
      else
        return false;
    }
  }
}
