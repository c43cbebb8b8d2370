namespace Brimerel.Torrerix.Sdk.Types
{
    using System;
    using System.Linq.Expressions;
    using log4net;
    using SdkTypes = Brimerel.Torrerix.Sdk.Interfaces.Types;
    using Data = Mivotor.Torrerix.Data;
    using DataTypes = Mivotor.Torrerix.Common.DataTypes;
    using Common = Brimerel.Torrerix.Sdk.Common;

    /// <summary>
    /// Numeric value of one concentration level, held in a custom field value. Its definition comes
    /// from the collection passed in, looked up by the field's short name.
    /// </summary>
    internal class ConcentrationLevel : Common.NotificationAdapterItem<Data.ICustomFieldValue>, SdkTypes.IConcentrationLevel
    {
        private readonly SdkTypes.Collections.IConcentrationLevelDefinitionCollection m_ConcentrationLevelDefinitionCollection;
        private SdkTypes.IConcentrationLevelDefinition m_ConcentrationLevelDefinitionAdapter;

        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(ConcentrationLevel));

        public ConcentrationLevel(SdkTypes.Collections.IConcentrationLevelDefinitionCollection concLevelDefinitionCollection, Data.ICustomFieldValue adaptee) : base(adaptee)
        {
            m_ConcentrationLevelDefinitionCollection = concLevelDefinitionCollection;
        }

        public SdkTypes.IConcentrationLevelDefinition Definition
        {
            get
            {
                // The definition is cached only once it has been found. A null lookup result is
                // looked up again on the next read.
                if (m_ConcentrationLevelDefinitionAdapter == null)
                {
                    // we need to find the correct definition in the concentraionlevels defined in the method.
                    m_ConcentrationLevelDefinitionAdapter = m_ConcentrationLevelDefinitionCollection[Adaptee.CustomField.ShortName];
                }
                return m_ConcentrationLevelDefinitionAdapter;
            }
        }

        public double? Value
        {
            get
            {
                // The stored value must be numeric. Anything else raises InvalidOperationException
                // rather than returning null.
                if (!(Adaptee.Value is DataTypes.INumericValue adaptee))
                {
                    // will only happen in case of an internal error
                    throw new InvalidOperationException();
                }
                return adaptee.Value;
            }
            set
            {
                SetPropertyValue(value, () => Value, delegate (double? newValue)
                {
                    if (!(Adaptee.Value is DataTypes.INumericValue adaptee))
                    {
                        // will only happen in case of an internal error
                        throw new InvalidOperationException();
                    }
                    adaptee.Value = value;
                });
            }
        }

        public SdkTypes.IValidationResult Validate(double? value)
        {
            // Definition is cast here, not tested, so a definition that is not numeric throws
            // instead of giving an unknown-error result. Only the two checks after it log and
            // return that result.
            if (!(((SdkTypes.INumericFieldDefinition) Definition).CmType is ITypeAdapter typeAdapter))
            {
                s_Logger.Error("No type adapter - unable to validate");
                return ValidationResult.FromUnknownError();
            }

            if (!(typeAdapter.Adaptee is DataTypes.ITypeNumeric numericType))
            {
                s_Logger.Error("Invalid internal type - unable to validate");
                return ValidationResult.FromUnknownError();
            }

            // do not check for limits, because the validate function is called from the defined banded fields user interface
            // (BandFieldNumericValueEdit.CheckText) too, and this would show an error for all band values while editing.
            // The purpuse of limits check is to limit editing of values in e.g. the integration parameters to values within
            // limits. 
            DataTypes.ParseResult result = (DataTypes.TypeNumericHelper.CheckValue(numericType, value, Adaptee.Value.DefaultFormatInfo));

            // A parse error of kind InvalidValue is reported as ValueOutOfBoundary. Success and
            // all other errors pass through unchanged.
            if(result.Error == DataTypes.ParseError.InvalidValue)
            {
                result = DataTypes.ParseResult.FromError(DataTypes.ParseError.ValueOutOfBoundary);
            }
            return new ValidationResult(result);
        }
    }
}
