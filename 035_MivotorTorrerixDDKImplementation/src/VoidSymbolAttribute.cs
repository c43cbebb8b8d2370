/*
 * An attribute with only a category and flags and no value, so its base-class XML output is all it
 * writes.
 */
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
    internal class VoidSymbolAttribute : SymbolAttribute
    {
        internal VoidSymbolAttribute(short category, char flags)
            : base(EAttributeType.at_void, category, flags)
        {
        }
    }
}
