using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This interface provides a single command step in a time based program.
    /// </summary>    
    [CLSCompliant(true)]
    public interface ICommandStep : IProgramStep
    {
        /// <summary>
        /// Gets the attached command.
        /// </summary>
        ICommand Command { get; }

        /// <summary>
        /// Gets the value of a given parameter of this command step.
        /// </summary>
        /// <returns>The value of the parameter or null if the parameter
        /// is not part of the step.</returns>
        IParameterValue ParameterValue(IParameter parameter);
    }
}
