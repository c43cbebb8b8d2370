/*
 * Pairs a string parameter with its value, both fixed at construction and exposed read-only
 * through the value and general parameter interfaces.
 */
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
  // ************************************************************
  internal class StringParameterValue : IStringParameterValue
  {
    private IStringParameter _iStringParameter;
    private string _value;

    // ************************************************************
    internal StringParameterValue(IStringParameter iStringParameter, string value)
    {
      _iStringParameter = iStringParameter;
      // Stored as given, so Value returns a null or empty value unchanged.
      _value = value;
    }
    // ************************************************************

    #region IStringParameterValue Members
    public string Value
    {
      get { return _value; }
    }
    #endregion
    #region IParameterValue Members

    public IParameter Parameter
    {
      // Returned as IParameter, so callers needing string-specific members must cast back.
      get { return _iStringParameter; }
    }
    #endregion

  }// clas
}
