using System;

namespace Brimerel.Torrerix.Sdk.Interfaces.Common
{
    /// <summary>Home of the SDK's enumerable helpers (070 names it through a using alias only; it calls none).</summary>
    public static class EnumerableExtensions
    {
    }
}
