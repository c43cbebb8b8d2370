/*
 * Declares the SDK's read-only list contract: a count plus positional access, enumerable as a
 * standard generic sequence.
 */
using System;

namespace Brimerel.Torrerix.Sdk.Interfaces.Common.Collections
{
    /// <summary>SDK interface IReadOnlyList.</summary>
    public interface IReadOnlyList<T> : global::System.Collections.Generic.IEnumerable<T>
    {
        T this[int index] { get; }
        int Count { get; }
    }
}
