/*
 * Compares internal types by reference identity only. Equals uses == on the interface type, and
 * GetHashCode uses the runtime's identity hash, so two distinct instances never count as the same
 * key even if their own equality says they match.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using DataTypes = Mivotor.Torrerix.Common.DataTypes;

    internal class IdentityComparer : IEqualityComparer<DataTypes.IType>
    {
        public IdentityComparer()
        { }

        public bool Equals(DataTypes.IType x, DataTypes.IType y)
        {
            return x == y;
        }

        public int GetHashCode(DataTypes.IType obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }

    }
}
