/*
 * Exposes an optional filter setting and the two IIR coefficient arrays, A and B.
 */
using Mivotor.Torrerix.Symbols;

namespace Mivotor.DAD3000
{
    internal interface IFilterable
    {
        int? Filter { get; }
        IDoubleProperty[] IirCoefficientsA { get; }
        IDoubleProperty[] IirCoefficientsB { get; }
    }
}
