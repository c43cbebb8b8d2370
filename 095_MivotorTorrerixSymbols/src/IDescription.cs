using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This interface cumulates functions to describe a device.
    /// </summary>
    /// <remarks>The description is shown in diagnostics pages, column info pages etc.</remarks>
    [CLSCompliant(true)]
    public interface IDescription
    {
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; }
    }
}
