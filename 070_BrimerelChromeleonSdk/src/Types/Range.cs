/*
 * Exposes a read-only minimum and maximum of a comparable value type as an SDK range. It either
 * wraps an existing data-layer range or builds a new one from two bounds.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
  using System;
using Brimerel.Torrerix.Sdk.Common;
  using Mivotor.Torrerix.Common.DataTypes;
  using Brimerel.Torrerix.Sdk.Interfaces.Types;

  internal class Range<T> : AdapterItem<Mivotor.Torrerix.Common.DataTypes.IRange<T>>, Interfaces.Types.IRange<T>
    where T : struct, IComparable<T>
  {
  public Range(Mivotor.Torrerix.Common.DataTypes.IRange<T> adaptee)
      : base(adaptee)
    {
    }


    public Range(T minimum, T maximum)
    {
      // Both bounds are handed unchanged to a new data-layer range, which becomes the adaptee that
      // Minimum and Maximum read from.
      Adaptee = new Mivotor.Torrerix.Common.DataTypes.Range<T>(minimum, maximum);
    }



    public T Minimum
    {
      get { return Adaptee.Minimum; }
    }


    public T Maximum
    {
      get { return Adaptee.Maximum; }
    }

  }
}
