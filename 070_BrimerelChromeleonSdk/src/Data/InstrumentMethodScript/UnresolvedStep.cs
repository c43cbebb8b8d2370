/*
 * Adapts an IUnresolvedStepNode as a step of type Unresolved. It has no parameters, since
 * Parameters returns the shared EmptyParameterList, and it always reports
 * ExpressionValidationResult.Success.
 */
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    internal class UnresolvedStep : Step
    {
        /// <summary>
        /// Unlike the trigger and while steps, this constructor creates no StepList for child
        /// nodes.
        /// </summary>
        public UnresolvedStep(ScriptContext context, IUnresolvedStepNode adaptee)
            : base(context, adaptee)
        {
        }

        public override StepType StepType
        {
            get { return StepType.Unresolved; }
        }

        public override IStepParameterList Parameters
        {
            get { return EmptyParameterList; }
        }

        public override IValidationResult ParameterValidationState
        {
            get { return ExpressionValidationResult.Success; }
        }
    }
}
