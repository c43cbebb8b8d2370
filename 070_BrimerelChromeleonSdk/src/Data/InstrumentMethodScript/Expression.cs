/*
 * Adapts a value expression to the SDK expression interface: parsing text into it, formatting it
 * back, reading and writing constant double or string values, and reporting its validation state.
 * SDK parse and format flags are translated into the underlying library's flags before each call,
 * and only SkipTypeCheck and Inline carry over. Writes run through PerformExpressionAction, which
 * calls the privilege check and wraps ExpressionException in ScriptException. TrySet turns a parse
 * failure into an invalid result, while Set lets the ScriptException propagate.
 */
using System;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Common;
using Mivotor.Torrerix.Common.Symbols.Expressions;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    internal class Expression : ScriptAdapterItem<IValueExpression>,
             Interfaces.Data.InstrumentMethodScript.IExpression
    {
        public Expression(ScriptContext context, IValueExpression adaptee)
            : base(context, adaptee) { }

        public Interfaces.Data.InstrumentMethodScript.IValidationResult ValidationState
        {
            // A new result is built on each read from the adaptee's current ValueError, so a null
            // error reads as valid.
            get { return new ExpressionValidationResult(this.Adaptee.ValueError); }
        }

        public Interfaces.Data.InstrumentMethodScript.IValidationResult TrySet(string expression, Interfaces.Data.InstrumentMethodScript.ExpressionParseOptions parseOptions)
        {
            var cmOptions = GetCmParseOption(parseOptions);
            
            try
            {
                PerformExpressionAction(
                    () => this.Adaptee.Parse(expression, cmOptions)
                    );
            }
            catch (ExpressionException ex)
            {
                return new ExpressionValidationResult(ex);
            }
            catch (Interfaces.Data.InstrumentMethodScript.ScriptException ex)
            {
                // A ScriptException carrying an ExpressionException is a parse failure and becomes
                // an invalid result. Any other ScriptException is rethrown unchanged.
                var inner = ex.InnerException as ExpressionException;
                if (inner == null)
                {
                    throw;
                }
                return new ExpressionValidationResult(inner);
            }
            // Reached only when parsing raised nothing, giving a valid result with an empty
            // message.
            return new ExpressionValidationResult();
        }

        public void Set(string expression, Interfaces.Data.InstrumentMethodScript.ExpressionParseOptions parseOptions)
        {
            var cmOptions = GetCmParseOption(parseOptions);

            // Unlike TrySet, a parse failure here reaches the caller as a ScriptException with the
            // ExpressionException as its inner exception.
            PerformExpressionAction(
                () => this.Adaptee.Parse(expression, cmOptions)
                );
        }

        public string ToString(Interfaces.Data.InstrumentMethodScript.ExpressionFormatOptions formatOptions)
        {
            var cmOptions = GetCmFormatOption(formatOptions);

            // Formatting does not go through PerformExpressionAction, so it calls no privilege
            // check.
            return this.Adaptee.Format(cmOptions);
        }

        public double? ValueAsDouble
        {
            get
            {
                return this.Adaptee.ValueAsConstantDouble;
            }
            set
            {
                try
                {
                    // ExpressionException is already wrapped by PerformExpressionAction. The catch
                    // below also turns an ArgumentException from the adaptee into a
                    // ScriptException with the same message.
                    PerformExpressionAction(
                        () => this.Adaptee.ValueAsConstantDouble = value);
                }
                catch (ArgumentException ex)
                {
                    throw new Interfaces.Data.InstrumentMethodScript.ScriptException(ex.Message, ex);
                }
            }
        }

        public string ValueAsString
        {
            get
            {
                return this.Adaptee.ValueAsConstantString;
            }
            set
            {
                try
                {
                    // Same wrapping as the double setter: ArgumentException becomes a
                    // ScriptException keeping the original message and exception.
                    PerformExpressionAction(
                        () => this.Adaptee.ValueAsConstantString = value);
                }
                catch (ArgumentException ex)
                {
                    throw new Interfaces.Data.InstrumentMethodScript.ScriptException(ex.Message, ex);
                }
            }
        }

        public bool ValueIsDouble
        {
            // Decided by the result type's interface, so a result type that is neither numeric nor
            // string makes both this and ValueIsString false.
            get { return this.Adaptee.ResultType is Mivotor.Torrerix.Common.DataTypes.ITypeNumeric; }
        }

        public bool ValueIsString
        {
            get { return this.Adaptee.ResultType is Mivotor.Torrerix.Common.DataTypes.ITypeString; }
        }

        private static ExpressionParseOptions GetCmParseOption(Interfaces.Data.InstrumentMethodScript.ExpressionParseOptions sdkOptions)
        {
            // Starts from None and adds only the flags it knows. For example, SkipTypeCheck
            // combined with any other SDK flag yields just SkipTypeCheck.
            var cmOptions = ExpressionParseOptions.None;
            if ((sdkOptions & Interfaces.Data.InstrumentMethodScript.ExpressionParseOptions.SkipTypeCheck) == Interfaces.Data.InstrumentMethodScript.ExpressionParseOptions.SkipTypeCheck)
            {
                cmOptions = cmOptions | ExpressionParseOptions.SkipTypeCheck;
            }
            return cmOptions;
        }

        private static ExpressionFormatOptions GetCmFormatOption(Interfaces.Data.InstrumentMethodScript.ExpressionFormatOptions sdkOptions)
        {
            // Only Inline is carried over; every other SDK format flag is dropped.
            var cmOptions = ExpressionFormatOptions.None;
            if ((sdkOptions & Interfaces.Data.InstrumentMethodScript.ExpressionFormatOptions.Inline) == Interfaces.Data.InstrumentMethodScript.ExpressionFormatOptions.Inline )
            {
                cmOptions = cmOptions | ExpressionFormatOptions.Inline;                
            }
            return cmOptions;
        }
    }
}
