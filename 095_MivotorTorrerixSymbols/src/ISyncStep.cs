using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// A step in a time based program at which the instrument synchronizes its devices.
    /// </summary>
    [CLSCompliant(true)]
    public interface ISyncStep : IProgramStep
    {
    }
}
