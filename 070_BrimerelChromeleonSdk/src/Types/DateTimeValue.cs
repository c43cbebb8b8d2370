/*
 * Wraps an internal date/time value for the SDK, with change notification. Value passes through to
 * the underlying value, and writes go through SetPropertyValue. CmType maps the internal type
 * through TypeCache to an SDK date/time type. Validate checks a candidate value against the
 * internal type directly rather than through CmType.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
    using System;
    using System.Linq.Expressions;
    using log4net;
    using SdkTypes = Brimerel.Torrerix.Sdk.Interfaces.Types;
    using DataTypeInterfaces = Mivotor.Torrerix.Common.DataTypes;
    using Common = Brimerel.Torrerix.Sdk.Common;

    internal class DateTimeValue :  Common.NotificationAdapterItem<DataTypeInterfaces.IDateTimeValue>, SdkTypes.IDateTimeValue
    {
        #region Constructors & Destructor

        public DateTimeValue(DataTypeInterfaces.IDateTimeValue adaptee): base(adaptee)
        {}

        #endregion
        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(DateTimeValue));

        #region Sdk.Interfaces.Types.IDateTimeValue Implementation

        public DateTime? Value
        {
            get
            {
                return Adaptee.Value;
            }
            set
            {
                // SetPropertyValue receives an expression naming this property along with a lambda
                // that assigns the underlying value.
                this.SetPropertyValue(value, () => Value, newValue => { Adaptee.Value = newValue; });
            }
        }

        public SdkTypes.ITypeDateTime CmType
        {
            // Null when there is no internal type, or when the wrapper TypeCache returns is not an
            // ITypeDateTime.
            get { return (Adaptee.TorrerixType != null) ? TypeCache.GetSdkWrapper(Adaptee.TorrerixType) as SdkTypes.ITypeDateTime : null; }
        }

        public SdkTypes.IValidationResult Validate(DateTime? value)
        {
            // A missing internal type also fails this match, so both cases log and return an
            // unknown-error result.
            if (!(Adaptee.TorrerixType is DataTypeInterfaces.ITypeDateTime typeDateTime))
            {
                s_Logger.Error("Invalid internal type - unable to validate");
                return ValidationResult.FromUnknownError();
            }

            return new ValidationResult(DataTypeInterfaces.TypeDateTimeHelper.CheckValue(typeDateTime, value));
        }
        #endregion

        #region Object overrides

        public override string ToString()
        {
            // Text formatting is left entirely to the underlying value.
            return Adaptee.ToString();
        }
        #endregion
    }
}
