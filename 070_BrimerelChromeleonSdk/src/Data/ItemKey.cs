/*
 * Defines an immutable key of a non-empty GUID and a transaction number. Two keys are equal only
 * when both parts match, and the hash combines both parts, so keys work in hash-based collections.
 */
using System;

namespace Brimerel.Torrerix.Sdk.Data
{
  internal sealed class ItemKey : IEquatable<ItemKey>
  {
    #region Construction

    public ItemKey(Guid id, long transactionNumber)
    {
      // Only the GUID is checked; any transaction number, including zero or negative, is accepted.
      if (id == Guid.Empty)
      {
        throw new ArgumentException("The unique ID must not be empty.", "id");
      }

      Identifier = id;
      TransactionNumber = transactionNumber;
    }

    #endregion

    #region Public Properties

    public Guid Identifier { get; }

    public long TransactionNumber { get; }

    #endregion

    #region Overriden Methods

    public override string ToString()
    {
      return string.Format("Guid: {0}, Transaction number: {1}", Identifier, TransactionNumber);
    }

    #endregion

    #region IEquatable methods

    public bool Equals(ItemKey other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return Identifier.Equals(other.Identifier) && (TransactionNumber == other.TransactionNumber);
    }

    public override bool Equals(object obj)
    {
      var item = obj as ItemKey;
      return item != null && Equals(item);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Multiplication binds tighter than XOR, so the GUID hash is scaled by 397 before mixing;
        // unchecked lets the product wrap rather than throw.
        return Identifier.GetHashCode() * 397 ^ TransactionNumber.GetHashCode();
      }
    }
    #endregion
  }
}
