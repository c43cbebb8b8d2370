/*
 * Forms the shared base of the script step adapters. It wraps a syntax node, turns the node's
 * children into a nested step list, and leaves the step type, parameter list and parameter
 * validation to each subclass. The value accessors work through the first entry of the subclass's
 * parameter list, so steps without parameters read as null or false and refuse writes. Comments
 * are read from and written to the wrapped node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;
using Brimerel.Torrerix.Sdk.Properties;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    /// <summary>
    /// The base class of all steps, based on the Torrerix InstrumentMethod adaptee.
    /// </summary>
    internal abstract class Step : ScriptElement, IStep
    {
        /// <summary>
        /// One instance is shared by all parameterless steps; it holds no per-step state, only a
        /// lazily made empty sequence.
        /// </summary>
        protected static readonly IStepParameterList EmptyParameterList = new EmptyStepParameterList();

        #region Ctor

        public Step(ScriptContext context, ISyntaxNode adaptee)
                : base(context, adaptee)
        {
            this.Elements = new StepList(context, adaptee.Children);
        }

        #endregion

        #region Abstract members

        public abstract StepType StepType { get; }

        public abstract IValidationResult ParameterValidationState { get; }

        public abstract IStepParameterList Parameters { get; }

        #endregion

        #region IStep

        public IList<IStep> Steps
        {
            get
            {
                // Yields null if Elements is not a StepList.
                return this.Elements as StepList;
            }
        }

        public bool Disabled
        {
            get
            {
                return false;
            }
        }

        public virtual ISymbol Symbol
        {
            get
            {
                // Null unless a subclass overrides it, as command and property steps do.
                return null;
            }
        }

        public virtual string Comment
        {
            get
            {
                return this.Adaptee.Comment;
            }
            set
            {
                // A null comment is rejected before the node is touched.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                this.Adaptee.Comment = value;
            }
        }

        public double? ValueAsDouble
        {
            get
            {
                IStepParameter parameter = FirstParameter;
                return parameter != null ? parameter.Expression.ValueAsDouble : null;
            }
            set
            {
                IStepParameter parameter = FirstParameter;
                // For example, a comment or else step has an empty parameter list, so writing its
                // value throws instead of being ignored.
                if (parameter == null)
                {
                    throw new ScriptException(ImplResources.ScriptErrorCannotSetValue);
                }
                parameter.Expression.ValueAsDouble = value;
            }
        }

        public string ValueAsString
        {
            get
            {
                IStepParameter parameter = FirstParameter;
                return parameter != null ? parameter.Expression.ValueAsString : null;
            }
            set
            {
                IStepParameter parameter = FirstParameter;
                if (parameter == null)
                {
                    throw new ScriptException(ImplResources.ScriptErrorCannotSetValue);
                }
                parameter.Expression.ValueAsString = value;
            }
        }

        public bool ValueIsDouble
        {
            get
            {
                IStepParameter parameter = FirstParameter;
                // False, rather than an exception, when the step has no parameters.
                return parameter != null && parameter.Expression.ValueIsDouble;
            }
        }

        public bool ValueIsString
        {
            get
            {
                IStepParameter parameter = FirstParameter;
                return parameter != null && parameter.Expression.ValueIsString;
            }
        }

        #endregion

        #region Internal helper

        private IStepParameter FirstParameter
        {
            get
            {
                // Reads the parameter list on each call. For if, else-if and property steps this
                // is their single parameter, and for empty lists it is null.
                return Parameters.FirstOrDefault();
            }
        }

        #endregion
    }
}
