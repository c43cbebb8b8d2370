using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This interface provides access to custom variables.
    /// </summary>
    public interface ICustomVariable
    {
        /// <summary>
        /// Gets the variable name.
        /// </summary>
        /// <returns>The variable name.</returns>
        string Name { get; }

        /// <summary>
        /// Gets the variable type.
        /// </summary>
        /// <returns>The variable type.</returns>
        CustomVariableType Type { get; }

        /// <summary>
        /// Gets the variable's numeric data.
        /// </summary>
        /// <returns>The variable's numeric data.</returns>
        double? Number { get; }

        /// <summary>
        /// Gets the variable's string data.
        /// </summary>
        /// <returns>The variable's string data.</returns>
        string Text { get; }
    }
}
