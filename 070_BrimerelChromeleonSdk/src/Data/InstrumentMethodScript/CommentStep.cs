/*
 * Adapts a comment node as a step with no parameters and no symbol. Its parameter validation
 * always succeeds, and its Parameters come from the empty list shared by all steps.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    /// <summary>
    /// An implementation of <see cref="ICommentStep"/> based on the Torrerix InstrumentMethod adaptee.
    /// </summary>
    internal class CommentStep : Step
    {
        #region Ctor

        public CommentStep(ScriptContext context, ICommentNode adaptee)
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
                return StepType.Comment;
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
                // Because this list yields nothing, the value accessors of Step read null or false
                // here, and setting a value throws.
                return Step.EmptyParameterList;
            }
        }

        #endregion
    }
}
