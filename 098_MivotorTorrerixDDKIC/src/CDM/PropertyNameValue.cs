/*
 * Holds one immutable pair of name and value strings. The constructor rejects null or empty input
 * for either one, so every instance has both set.
 */
namespace Mivotor.Torrerix.DDK.IC.CDM
{
  using System;

  internal class PropertyNameValue
  {
    public string Name { get; private set; }

    public string Value { get; private set; }

    public PropertyNameValue(string name, string value)
    {
      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException("name");
      }

      if (string.IsNullOrEmpty(value))
      {
        throw new ArgumentNullException("value");
      }

      Name = name;
      Value = value;
    }
  }
}
