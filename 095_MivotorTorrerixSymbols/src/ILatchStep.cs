using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// A step in a time based program at which the property values assigned so far are latched.
    /// </summary>
    [CLSCompliant(true)]
    public interface ILatchStep : IProgramStep
    {
    }
}
