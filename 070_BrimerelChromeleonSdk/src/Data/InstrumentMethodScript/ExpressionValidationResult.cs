/*
 * A small value holding the ExpressionException, if any, from an expression check. It is valid
 * exactly when no exception is held, and its message is that exception's message.
 */
using System;
using Mivotor.Torrerix.Common.Symbols.Expressions;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    using Sdk = Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;

    internal struct ExpressionValidationResult : Sdk.IValidationResult
    {
        private ExpressionException Adaptee { get; set; }

        public ExpressionValidationResult(ExpressionException adaptee)
            : this()
        {
            Adaptee = adaptee;
        }       

        #region IValidationResult Members

        public bool IsValid
        {
            get { return Adaptee == null; }
        }

        public string ErrorMessage
        {
            // A valid result reports an empty string, never null.
            get { return Adaptee == null ? String.Empty : Adaptee.Message; }
        }
        #endregion

        public override string ToString()
        {
            return IsValid ? "Valid" : ErrorMessage;
        }

        /// <summary>
        /// Left at its default, so Adaptee is null, IsValid is true and ErrorMessage is empty.
        /// </summary>
        public static readonly ExpressionValidationResult Success;

    }
}
