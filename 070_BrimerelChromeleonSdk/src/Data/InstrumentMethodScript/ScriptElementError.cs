/*
 * Describes an error on a script element together with where on the element it sits. The factory
 * maps the syntax-node property named in a Torrerix error to an element location. When that
 * property has no location, it returns the default value instead of an error, and IsValid lets
 * callers tell the two apart.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    /// <summary>
    /// An implementation of <see cref="IScriptElementError"/>.
    /// </summary>
    internal struct ScriptElementError : IScriptElementError
    {
        #region Public

        public ScriptElementError(IScriptElement scriptElement, ScriptElementErrorLocation location, string errorMessage)
            : this()
        {
            ScriptElement = scriptElement;
            Location = location;
            ErrorMessage = errorMessage;
        }

        #endregion

        #region Internal

        /// <summary>
        /// A default instance has a null element, so this is false for the value the factory
        /// returns for unmapped properties, or when a null element was passed in.
        /// </summary>
        internal bool IsValid
        {
            get
            {
                return ScriptElement != null;
            }
        }

        #endregion

        #region IScriptElementError

        public IScriptElement ScriptElement { get; private set; }

        public ScriptElementErrorLocation Location { get; private set; }

        public string ErrorMessage { get; private set; }

        #endregion

        #region Helper functions

        private static ScriptElementErrorLocation MapPropertyToErrorLocation(SyntaxNodeProperty property)
        {
            // Map the parent property of the error to the ScriptElement location.
            // For command steps, the symbol and command list are mapped to the one property 'ParameterList'.
            switch (property)
            {
                // Condition and ParameterList errors are reported at their own locations.
                case SyntaxNodeProperty.Condition:
                    return ScriptElementErrorLocation.Condition;
                case SyntaxNodeProperty.ParameterList:
                    return ScriptElementErrorLocation.ParameterList;
                // A faulty property value is reported at the symbol location too, alongside symbol
                // and command errors.
                case SyntaxNodeProperty.PropertyValue:
                case SyntaxNodeProperty.Symbol:
                case SyntaxNodeProperty.Command:
                    return ScriptElementErrorLocation.Symbol;
                case SyntaxNodeProperty.Comment:
                    return ScriptElementErrorLocation.Comment;
                case SyntaxNodeProperty.SequenceElement:
                case SyntaxNodeProperty.SequenceElementList:
                    return ScriptElementErrorLocation.Sequence;
                // Any other property gets no location, which makes the factory discard the error.
                default:
                    return ScriptElementErrorLocation.None;
            }
        }

        #endregion

        #region Static factory method

        public static ScriptElementError CreateError(IScriptElement element, SyntaxNodeError cmError)
        {
            ScriptElementErrorLocation errorLocation = MapPropertyToErrorLocation(cmError.Property);
            // For example, an error on the Comment property yields a Comment-located error with
            // the node's message, while one on an unlisted property yields default, whose IsValid
            // is false.
            if (errorLocation == ScriptElementErrorLocation.None)
                return default(ScriptElementError);
            return new ScriptElementError(element, errorLocation, cmError.Message);
        }

        #endregion
    }
}
