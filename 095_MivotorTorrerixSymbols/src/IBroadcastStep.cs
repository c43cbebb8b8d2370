using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This interface provides a single broadcast step in a time based program.
    /// </summary>    
    [CLSCompliant(true)]
    public interface IBroadcastStep : IProgramStep
    {
        /// <summary>
        /// Gets the broadcast enum.
        /// </summary>
        /// <value>The broadcast.</value>
        Broadcast Broadcast { get; }
    }
}
