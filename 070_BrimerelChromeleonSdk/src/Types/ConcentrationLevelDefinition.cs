/*
 * Presents an underlying custom field as an SDK concentration level definition. Name and
 * Description read the field's short name and description. CmType maps the field's type definition
 * through TypeCache to a numeric SDK type. Context converts between the field's value item type
 * and the SDK context enum. Hidden is a plain auto-property that only this assembly can set.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
    using Brimerel.Torrerix.Sdk.Utilities;
    using SdkTypes = Brimerel.Torrerix.Sdk.Interfaces.Types;
    using Data = Mivotor.Torrerix.Data;
    using Utilities = Brimerel.Torrerix.Sdk.Utilities;
    using Common = Brimerel.Torrerix.Sdk.Common;

    internal class ConcentrationLevelDefinition : Common.AdapterItem<Data.ICustomField>,
                                                  SdkTypes.IConcentrationLevelDefinition
    {
        #region Constructors & Destructor

        public ConcentrationLevelDefinition(Data.ICustomField adaptee): base(adaptee)
        {}

        #endregion

        #region Sdk.Interfaces.Types.IConcentrationLevelDefinition Implementation

        public SdkTypes.ITypeNumeric CmType
        {
            get 
            {
                // Yields null when the field has no type definition, and also when the cached
                // wrapper is not an ITypeNumeric, because the as cast fails quietly.
                return (Adaptee.TypeDefinition != null) ? TypeCache.GetSdkWrapper(Adaptee.TypeDefinition) as SdkTypes.ITypeNumeric : null; 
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
                // AuditTrail is rejected before anything is written, so the field's value item
                // type stays as it was.
                if (value == SdkTypes.FieldDefinitionContext.AuditTrail)
                    throw new System.ArgumentException(Properties.ImplResources.InvalidFieldDefinitionContext);

                Adaptee.ValueItemType = value.GetValueItemType();
            }
        }

        public bool Hidden
        {
            get; internal set;
        }
        #endregion
    }
}
