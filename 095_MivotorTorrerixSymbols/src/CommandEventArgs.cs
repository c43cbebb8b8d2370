using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for an event that is triggered when a command is issued.
    /// </summary>
    [CLSCompliant(true)]
    public class CommandEventArgs : EventArgs
    {
        private readonly IRunContext m_RunContext;
        private readonly ICommand m_Command;
        private readonly RetentionTime m_Retention;
        /// <summary>
        /// Keyed by parameter; it stays empty when the first constructor is used, so every lookup
        /// returns null.
        /// </summary>
        private readonly Dictionary<IParameter, IParameterValue> m_ParameterValues =
            new Dictionary<IParameter, IParameterValue>();

        /// <summary>
        /// Initializes an object based on the given arguments.
        /// </summary>        
        /// <param name="command">The issued command.</param>
        /// <param name="runContext">The run context in which the command
        /// happens.</param>
        /// <param name="retention">The retention time for which the command
        /// is issued.</param>
        public CommandEventArgs(ICommand command, IRunContext runContext, RetentionTime retention)
        {
            m_Command = command;
            m_RunContext = runContext;
            m_Retention = retention;
        }

        /// <summary>
        /// Initializes an object based on the given arguments.
        /// </summary>        
        /// <param name="command">The issued command.</param>
        /// <param name="parameterValues">The parameter values the command was issued with.</param>
        /// <param name="runContext">The run context in which the command
        /// happens.</param>
        /// <param name="retention">The retention time for which the command
        /// is issued.</param>
        public CommandEventArgs(ICommand command, IParameterValue[] parameterValues,
                                IRunContext runContext, RetentionTime retention)
        {
            m_Command = command;
            // A null array is treated as no parameters.
            if (parameterValues != null)
                foreach (IParameterValue parameterValue in parameterValues)
                    m_ParameterValues.Add(parameterValue.Parameter, parameterValue);
            m_RunContext = runContext;
            m_Retention = retention;
        }

        /// <summary>
        /// Gets the command.
        /// </summary>
        public ICommand Command
        {
            get { return m_Command; }
        }

        /// <summary>
        /// Gets the parameter value.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>The parameter value or null, if unknown.</returns>
        public IParameterValue ParameterValue(IParameter parameter)
        {
            // A missing key returns null rather than throwing KeyNotFoundException.
            if (!m_ParameterValues.ContainsKey(parameter))
                return null;
            return m_ParameterValues[parameter];
        }

        /// <summary>
        /// Gets the run context.
        /// </summary>
        public IRunContext RunContext
        {
            get { return m_RunContext; }
        }

        /// <summary>
        /// Gets the retention.
        /// </summary>
        public RetentionTime RetentionTime
        {
            get { return m_Retention; }
        }
    }
}
