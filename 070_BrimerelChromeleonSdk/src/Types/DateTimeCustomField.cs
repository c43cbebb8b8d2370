/*
 * Presents one date/time custom field value as an SDK object that raises change notifications.
 * Value reads and writes the underlying value, which must be an IDateTimeValue, and writes go
 * through SetPropertyValue from the notification base. Definition is looked up first from the
 * owning object by the field's short name, with an adapter generated from the field itself as the
 * fallback. Validate goes from that definition down to the internal date/time type and checks the
 * value against it. ToString formats with that type when it can.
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

    internal class DateTimeCustomField : Common.NotificationAdapterItem<Data.ICustomFieldValue>,
                                         SdkTypes.IDateTimeCustomField
    {
        /// <summary>
        /// Fallback definition built from the custom field. It is cleared on every Definition read
        /// while an owner is set.
        /// </summary>
        private SdkTypes.IFieldDefinition m_FieldDefinitionAdapter;
        /// <summary>
        /// May be null. In that case Definition skips the owner lookup and keeps reusing one
        /// generated adapter.
        /// </summary>
        readonly private SDKData.ISupportCustomFields m_SupportCustomFields;

        #region Constructors & Destructor

        public DateTimeCustomField(SDKData.ISupportCustomFields supportCustomFields, Data.ICustomFieldValue adaptee)
            : base(adaptee)
        {
            m_SupportCustomFields = supportCustomFields;
        }
        #endregion

        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(DateTimeCustomField));

        #region ICustomField Members

        public DateTime? Value
        {
            get
            {
                var typedValue = Adaptee.Value as DataTypes.IDateTimeValue;
                // An underlying value that is not a date/time value is reported as an
                // SdkException, never as a null result.
                if (typedValue == null)
                    throw new Sdk.Interfaces.Common.SdkException(Properties.ImplResources.InternalError);

                return typedValue.Value;
            }
            set
            {
                // SetPropertyValue gets the new value, an expression naming this property and a
                // delegate that does the write. The delegate checks the underlying type again at
                // the moment it writes.
                this.SetPropertyValue(value, () => Value, delegate(DateTime? newValue)
                                                              {
                                                                  var typedValue =
                                                                    Adaptee.Value as DataTypes.IDateTimeValue;
                                                                  if (typedValue == null)
                                                                      throw new Sdk.Interfaces.Common.SdkException(
                                                                          Properties.ImplResources.InternalError);

                                                                  typedValue.Value = value;
                                                              });
            }
        }

        /// <summary>
        /// Returns an unknown-error result and logs at each of three failure points: the definition
        /// is not a date/time definition, its CmType is not an ITypeAdapter, or that adapter's
        /// internal type is not ITypeDateTime.
        /// </summary>
        public SdkTypes.IValidationResult Validate(DateTime? value)
        {
            var definition = Definition as SdkTypes.IDateTimeFieldDefinition;
            {
                if (definition == null)
                {
                    s_Logger.Error("Wrong field definition - unable to validate");
                    return ValidationResult.FromUnknownError();
                }
            }
            var typeAdapter = definition.CmType as ITypeAdapter;
            {
                if (typeAdapter == null)
                {
                    s_Logger.Error("No type adapter - unable to validate");
                    return ValidationResult.FromUnknownError();
                }
            }
            var typeDateTime = typeAdapter.Adaptee as DataTypes.ITypeDateTime;
            {
                if (typeDateTime == null)
                {
                    s_Logger.Error("Invalid internal type - unable to validate");
                    return ValidationResult.FromUnknownError();
                }
            }
            // Unlike the numeric field, no format info is passed, and the helper's result is
            // wrapped as is.
            return new ValidationResult(DataTypes.TypeDateTimeHelper.CheckValue(typeDateTime, value));
        }

        public SdkTypes.IFieldDefinition Definition
        {
            get
            {
                if (m_SupportCustomFields != null)
                {
                    // The cache is cleared on each call while an owner exists. Example: the owner
                    // returns null twice in a row, so a new adapter is generated both times. Only
                    // with no owner does the cached adapter get reused.
                    m_FieldDefinitionAdapter = null;
                    // Adaptee.CustomField is used here without a null check, whereas ToString does
                    // check it.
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
            // Formats with the field's date/time type only when the field, its value and a
            // date/time type definition are all present. Otherwise it falls back to the base
            // ToString.
            if ((Adaptee.CustomField != null)
                && (Adaptee.Value != null)
                && (Adaptee.CustomField.TypeDefinition is DataTypes.ITypeDateTime dateTimeTypeDefinition))
            {
                return DataTypes.TypeDateTimeHelper.ToString(dateTimeTypeDefinition, Value, Adaptee.Value.DefaultFormatInfo);
            }
            return base.ToString();
        }
        #endregion
    }
}
