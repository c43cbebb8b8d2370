/*
 * Wraps an IType, exposes it, and accepts another IType through Update.
 */
using Mivotor.Torrerix.Common.DataTypes;

namespace Brimerel.Torrerix.Sdk.Types
{
    internal interface ITypeAdapter
    {
        IType Adaptee { get; }
        void Update(IType otherType);
    }
}
