/*
 * Adapts an else node as a step with nested child steps but no condition. Its parameter validation
 * always succeeds and it exposes the shared empty parameter list.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    /// <summary>
    /// An implementation of <see cref="IElseStep"/> based on the Torrerix InstrumentMethod adaptee.
    /// </summary>
    internal class ElseStep : Step
    {
        #region Ctor

        public ElseStep(ScriptContext context, IElseNode adaptee)
                : base(context, adaptee)
        {
            this.Elements = new StepList(context, adaptee.Children);
        }

        #endregion

        #region Step members

        public override StepType StepType
        {
            get
            {
                return StepType.Else;
            }
        }

        public override IValidationResult ParameterValidationState
        {
            get
            {
                return ExpressionValidationResult.Success;
            }
        }

        public override IStepParameterList Parameters
        {
            get
            {
                // With no parameters, the value accessors of Step return null or false for this
                // step and throw when set.
                return Step.EmptyParameterList;
            }
        }

        #endregion
    }
}
