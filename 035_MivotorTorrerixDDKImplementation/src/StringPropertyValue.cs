/*
 * Pairs a string property with a value captured at construction. Both are read-only afterwards, so
 * later changes to the property do not alter Value.
 */
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
  internal class StringPropertyValue : IStringPropertyValue
  {
    private IStringProperty _iStringProperty;
    private string _value;

    internal StringPropertyValue(IStringProperty iStringProperty, string value)
    {
      _iStringProperty = iStringProperty;
      _value = value;
    }

    public string Value
    {
      get { return _value; }
    }

    public IProperty Property
    {
      get { return _iStringProperty; }
    }
  }
}
