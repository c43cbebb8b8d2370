/*
 * Adapts a command step node from the instrument method script to the SDK step interface,
 * reporting itself as a command step. The symbol is resolved through the context's symbol adapters
 * on each read. The parameter list is built once from the node's step parameters and then reused.
 * The validation result is rebuilt from the node's parameter list expression each time it is asked
 * for.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    /// <summary>
    /// An implementation of <see cref="ICommandStep"/> based on the Torrerix InstrumentMethod adaptee.
    /// </summary>
    internal class CommandStep : Step
    {
        /// <summary>
        /// Built on the first read of Parameters and kept for the lifetime of the step.
        /// </summary>
        private IStepParameterList m_StepParameters;

        #region Ctor

        public CommandStep(ScriptContext context, ICommandStepNode adaptee)
                : base(context, adaptee)
        {
            // no implementation
        }

        #endregion

        #region Step members

        public override StepType StepType
        {
            get
            {
                return StepType.Command;
            }
        }

        public override ISymbol Symbol
        {
            get
            {
                return Context.Symbols.GetSymbolAdapter(CommandStepAdaptee.Symbol);
            }
        }

        public override IStepParameterList Parameters
        {
            get
            {
                if (m_StepParameters == null)
                {
                    m_StepParameters = new CommandStepParameterList(Context, CommandStepAdaptee.StepParameters);
                }
                return m_StepParameters;
            }
        }

        public override IValidationResult ParameterValidationState
        {
            get
            {
                // A new result is made on each call, so it follows the current error of the
                // parameter list expression.
                return new ExpressionValidationResult(CommandStepAdaptee.ParameterListExpression.ValueError);
            }
        }

        #endregion

        #region Internal helper

        private ICommandStepNode CommandStepAdaptee
        {
            get
            {
                return this.Adaptee as ICommandStepNode;
            }
        }

        #endregion
    }
}
