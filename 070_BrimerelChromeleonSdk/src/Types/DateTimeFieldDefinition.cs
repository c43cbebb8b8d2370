/*
 * Presents an underlying custom field as an SDK date/time field definition. Name and Description
 * come from the field's short name and description. CmType maps the field's type definition
 * through TypeCache to a date/time SDK type. Context converts between the field's value item type
 * and the SDK context enum.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
    using Brimerel.Torrerix.Sdk.Utilities;
    using SdkTypes = Brimerel.Torrerix.Sdk.Interfaces.Types;
    using Data = Mivotor.Torrerix.Data;
    using Utilities = Brimerel.Torrerix.Sdk.Utilities;
    using Common = Brimerel.Torrerix.Sdk.Common;
    

    internal class DateTimeFieldDefinition : Common.AdapterItem<Data.ICustomField>, SdkTypes.IDateTimeFieldDefinition
    {
        #region Constructors & Destructor

        public DateTimeFieldDefinition(Data.ICustomField adaptee) : base(adaptee)
        {}

        #endregion

        #region Sdk.Interfaces.Types.IDateTimeFieldDefinition Implementation

        public SdkTypes.ITypeDateTime CmType
        {
            get
            {
                // Null when the field has no type definition, or when the wrapper TypeCache
                // returns is not an ITypeDateTime.
                return (Adaptee.TypeDefinition != null) ? TypeCache.GetSdkWrapper(Adaptee.TypeDefinition) as SdkTypes.ITypeDateTime : null;
            }
        }

        public string Description
        {
            get { return Adaptee.Description; }
        }

        public string Name
        {
            get { return Adaptee.ShortName; }
        }

        public SdkTypes.FieldDefinitionContext Context
        {
            get { return Adaptee.ValueItemType.TryGetFieldDefinitionContext(); }
            set
            {
                // AuditTrail can be read back from the getter but cannot be assigned. It throws
                // before the adaptee changes.
                if (value == SdkTypes.FieldDefinitionContext.AuditTrail)
                    throw new System.ArgumentException(Properties.ImplResources.InvalidFieldDefinitionContext);

                Adaptee.ValueItemType = value.GetValueItemType();
            }
        }

        public bool Hidden
        {
            // Settable only inside this assembly. The underlying field does not hold it.
            get; internal set;
        }
        #endregion
    }
}
