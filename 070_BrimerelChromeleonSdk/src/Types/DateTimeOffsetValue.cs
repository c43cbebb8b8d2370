/*
 * Wraps an internal date/time-with-offset value for the SDK, with change notification. Value
 * passes through to the underlying value, and writes go through SetPropertyValue. CmType maps the
 * internal type through TypeCache to an SDK offset type. Validate checks a candidate value against
 * the internal type directly, without going through CmType.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
    using System;
    using System.Linq.Expressions;
    using log4net;
    using SdkTypes = Brimerel.Torrerix.Sdk.Interfaces.Types;
    using DataTypeInterfaces = Mivotor.Torrerix.Common.DataTypes;
    using Common = Brimerel.Torrerix.Sdk.Common;

    internal class DateTimeOffsetValue :  Common.NotificationAdapterItem<DataTypeInterfaces.IDateTimeOffsetValue>, SdkTypes.IDateTimeOffsetValue
    {
        #region Constructors & Destructor

        public DateTimeOffsetValue(DataTypeInterfaces.IDateTimeOffsetValue adaptee): base(adaptee)
        {}

        #endregion

        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(DateTimeOffsetValue));

        #region Sdk.Interfaces.Types.IDateTimeOffsetValue Implementation

        public DateTimeOffset? Value
        {
            get
            {
                return Adaptee.Value;
            }
            set
            {
                // The lambda is the only place the underlying value is written. SetPropertyValue
                // is also given an expression naming this property.
                this.SetPropertyValue(value, () => Value, newValue => { Adaptee.Value = newValue; });
            }
        }

        public SdkTypes.ITypeDateTimeOffset CmType
        {
            // Null when the value has no internal type, or when the wrapper is not an
            // ITypeDateTimeOffset.
            get { return (Adaptee.TorrerixType != null) ? TypeCache.GetSdkWrapper(Adaptee.TorrerixType) as SdkTypes.ITypeDateTimeOffset : null; }
        }

        public SdkTypes.IValidationResult Validate(DateTimeOffset? value)
        {
            // Logs and returns an unknown-error result when the internal type is missing or of
            // another kind. A null type fails this pattern match the same way.
            if (!(Adaptee.TorrerixType is DataTypeInterfaces.ITypeDateTimeOffset typeDateTimeOffset))
            {
                s_Logger.Error("Invalid internal type - unable to validate");
                return ValidationResult.FromUnknownError();
            }

            return new ValidationResult(DataTypeInterfaces.TypeDateTimeHelper.CheckValue(typeDateTimeOffset, value));
        }
        #endregion

        #region Object overrides

        public override string ToString()
        {
            // The text comes from the underlying value, not from CmType.
            return Adaptee.ToString();
        }
        #endregion
    }
}
