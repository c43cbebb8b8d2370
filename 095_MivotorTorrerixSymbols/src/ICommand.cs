using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This interface provides functionality available for actual commands. 
    /// </summary> 
    [CLSCompliant(true)]
    public interface ICommand : ISymbol
    {
        /// <summary>
        /// Gets the device attached to the command.
        /// </summary>
        IDevice Device { get; }

        /// <summary>
        /// Adds an integer parameter that may be associated with the
        /// command.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="helpText">The help text to describe the parameter.</param>
        /// <param name="symType">The parameter type.</param>
        /// <returns>The created parameter.</returns>
        IIntParameter AddParameter(string name, string helpText, ITypeInt symType);

        /// <summary>
        /// Adds a double parameter that may be associated with the
        /// command.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="helpText">The help text to describe the parameter.</param>
        /// <param name="symType">The parameter type.</param>
        /// <returns>The created parameter.</returns>
        IDoubleParameter AddParameter(string name, string helpText, ITypeDouble symType);

        /// <summary>
        /// Adds a string parameter that may be associated with the
        /// command.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="helpText">The help text to describe the parameter.</param>
        /// <param name="symType">The parameter type.</param>
        /// <returns>The created parameter.</returns>
        IStringParameter AddParameter(string name, string helpText, ITypeString symType);

        /// <summary>
        /// Finds a parameter by its name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The parameter or null, if the parameter was not found.</returns>
        IParameter FindParameter(string name);

        /// <summary>
        /// The event raised when the command is to be executed.
        /// </summary>
        event CommandEventHandler OnCommand;

        /// <summary>
        /// The event raised when the command is pre-flighted.
        /// </summary>
        event CommandEventHandler OnPreflightCommand;
    }
}
