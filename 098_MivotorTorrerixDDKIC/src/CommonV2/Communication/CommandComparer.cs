using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  /// <summary>
  /// Provides a default comparisons for firware commands.
  /// </summary>
  public class CommandComparer : IEqualityComparer<IFirmwareCommand>
  {
    /// <summary>
    /// Determines whether the specified objects are equal.
    /// </summary>
    /// <param name="x">The first object to compare.</param>
    /// <param name="y">The second object to compare.</param>
    /// <returns>
    /// True if the specified objects are equal; otherwise, false.
    /// </returns>
    public Boolean Equals(IFirmwareCommand x, IFirmwareCommand y)
    {
      if (x == null && y == null)
      {
        return true;
      }
      // A null and a non-null command are never equal; two nulls are.
      return x != null && y != null && x.Equals(y);
    }

    /// <summary>
    /// Gets the hash code for the specified object.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <returns><see cref="IFirmwareCommand"/> hash code</returns>
    public Int32 GetHashCode(IFirmwareCommand obj)
    {
      // Throws on a null command because it dereferences obj directly.
      return obj.GetHashCode();
    }
  }
}
