/*
 * Presents one numeric custom field value as an SDK object that raises change notifications. Value
 * reads and writes the underlying value, which must be an INumericValue, and writes go through
 * SetPropertyValue from the notification base. Definition is looked up first from the owning
 * object by the field's short name, with an adapter generated from the field itself as the
 * fallback. Validate goes from that definition down to the internal numeric type, checks the value
 * with the value's default format info, and reports an invalid value as out of boundary. ToString
 * formats with the numeric type when it can.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
    using System;
    using System.Linq.Expressions;
    using log4net;
    using Brimerel.Torrerix.Sdk.Utilities;
    using SdkTypes = Brimerel.Torrerix.Sdk.Interfaces.Types;
    using Data = Mivotor.Torrerix.Data;
    using DataTypes = Mivotor.Torrerix.Common.DataTypes;
    using Utilities = Brimerel.Torrerix.Sdk.Utilities;
    using Common = Brimerel.Torrerix.Sdk.Common;
    using SDKData = Brimerel.Torrerix.Sdk.Data;

    internal class NumericCustomField : Common.NotificationAdapterItem<Data.ICustomFieldValue>,
                                        SdkTypes.INumericCustomField
    {
        /// <summary>
        /// Fallback definition built from the custom field. It is reset on every Definition read
        /// while an owner is set.
        /// </summary>
        private SdkTypes.IFieldDefinition m_FieldDefinitionAdapter;
        /// <summary>
        /// May be null. Then Definition never asks an owner and keeps reusing one generated
        /// adapter.
        /// </summary>
        readonly private SDKData.ISupportCustomFields m_SupportCustomFields;

        #region Constructors & Destructor

        public NumericCustomField(SDKData.ISupportCustomFields supportCustomFields, Data.ICustomFieldValue adaptee)
            : base(adaptee)
        {
            m_SupportCustomFields = supportCustomFields;
        }
        #endregion

        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(NumericCustomField));

        #region ICustomField Members

        public double? Value
        {
            get
            {
                var typedValue = Adaptee.Value as DataTypes.INumericValue;
                // A non-numeric underlying value is raised as an SdkException rather than being
                // returned as null.
                if (typedValue == null)
                    throw new Sdk.Interfaces.Common.SdkException(Properties.ImplResources.InternalError);

                return typedValue.Value;
            }
            set
            {
                // SetPropertyValue gets the new value, an expression naming this property and a
                // delegate that writes it. The delegate repeats the type check at the moment of
                // writing.
                this.SetPropertyValue(value, () => Value, delegate(double? newValue)
                                                              {
                                                                  var typedValue =
                                                                    Adaptee.Value as DataTypes.INumericValue;
                                                                  if (typedValue == null)
                                                                      throw new Sdk.Interfaces.Common.SdkException(
                                                                          Properties.ImplResources.InternalError);

                                                                  typedValue.Value = value;
                                                              });
            }
        }

        public SdkTypes.IValidationResult Validate(double? value)
        {
            // The definition may come from the owner or from the generated adapter. Either way, it
            // must be numeric or the method logs and returns an unknown-error result.
            if (!(Definition is SdkTypes.INumericFieldDefinition numericDefinition))
            {
                s_Logger.Error("Wrong field definition - unable to validate");
                return ValidationResult.FromUnknownError();
            }

            // The SDK type must be an ITypeAdapter, because the internal numeric type is reached
            // only through its Adaptee.
            if (!(numericDefinition.CmType is ITypeAdapter typeAdapter))
            {
                s_Logger.Error("No type adapter - unable to validate");
                return ValidationResult.FromUnknownError();
            }

            if (!(typeAdapter.Adaptee is DataTypes.ITypeNumeric typeNumeric))
            {
                s_Logger.Error("Invalid internal type - unable to validate");
                return ValidationResult.FromUnknownError();
            }

            // do not check for limits, because the validate function is called from the defined custom fields user interface
            // (DefinedFieldSetForm.CustomFieldValueChanged) too, and this would show an error instead of the red color.
            // The purpuse of limits check is to limit editing of values in e.g. the integration parameters to values within
            // limits. 
            DataTypes.ParseResult result = DataTypes.TypeNumericHelper.CheckValue(typeNumeric, value, Adaptee.Value.DefaultFormatInfo);
            // Example: CheckValue reports InvalidValue, and the caller receives
            // ValueOutOfBoundary. Any other error, or success, passes through unchanged.
            if (result.Error == DataTypes.ParseError.InvalidValue)
            {
                result = DataTypes.ParseResult.FromError(DataTypes.ParseError.ValueOutOfBoundary);
            }
            return new ValidationResult(result);
        }

        public SdkTypes.IFieldDefinition Definition
        {
            get
            {
                if (m_SupportCustomFields != null)
                {
                    // With an owner present, the cache is cleared on each call. Example: two reads
                    // where the owner returns null both generate a new adapter. An owner result is
                    // returned without touching the cache.
                    m_FieldDefinitionAdapter = null;
                    // Adaptee.CustomField is dereferenced here without the null check that
                    // ToString makes.
                    SdkTypes.IFieldDefinition fieldDefinition = m_SupportCustomFields.GetFieldDefinition(Adaptee.CustomField.ShortName);
                    if (fieldDefinition != null)
                    {
                        return fieldDefinition;
                    }
                }
                if (m_FieldDefinitionAdapter == null)
                {
                    m_FieldDefinitionAdapter = Adaptee.CustomField.GenerateAdapter();
                }
                return m_FieldDefinitionAdapter;
            }
        }
        #endregion

        #region Object overrides

        public override string ToString()
        {
            // Formats with the numeric type and the value's default format info only when the
            // field, its value and a numeric type definition all exist. Otherwise it falls back to
            // the base ToString.
            if ((Adaptee.CustomField != null)
                && (Adaptee.Value != null)
                && (Adaptee.CustomField.TypeDefinition is DataTypes.ITypeNumeric numericTypeDefinition))
            {
                return DataTypes.TypeNumericHelper.ToString(numericTypeDefinition, Value, Adaptee.Value.DefaultFormatInfo);
            }
            return base.ToString();
        }
        #endregion
    }
}
