using System.Collections.Generic;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// A collection of command parameters. 
    /// </summary> 
    public interface ICommandParameterList : IEnumerable<IParameter>
    {
        /// <summary>
        /// Gets the number of parameters.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets the parameter with a name.
        /// </summary>
        /// <param name="index">The name.</param>
        /// <returns>The parameter with the specified name.</returns>
        IParameter this[string index] { get; }

        /// <summary>
        /// Gets the parameter with an index.
        /// </summary>
        /// <param name="index">Idx.</param>
        /// <returns>The parameter with the specified index.</returns>
        IParameter this[int index] { get; }
    }
}
