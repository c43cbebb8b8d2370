/*
 * Pairs an integer parameter with a possibly null value, and exposes both read-only through the
 * value and parameter interfaces, fixed at construction.
 */
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
  // ************************************************************
  internal class IntParameterValue : IIntParameterValue
  {
    private IIntParameter _iIntParameter;
    /// <summary>
    /// Null is kept as given and returned unchanged by Value, so a missing value reaches callers as
    /// null.
    /// </summary>
    private int? _value;

    // ************************************************************
    internal IntParameterValue(IIntParameter iIntParameter, int? value)
    {
      _iIntParameter = iIntParameter;
      _value = value;
    }
    // ************************************************************

    #region IIntParameterValue Members
    public int? Value
    {
      get { return _value; }
    }
    #endregion

    #region IParameterValue Members

    public IParameter Parameter
    {
      // Returned as the general IParameter, so callers needing integer-specific members must cast
      // back.
      get { return _iIntParameter; }
    }
    #endregion

  }// class
}
