/*
 * Wraps a Mivotor component record as an SDK component, exposing its identifier, text fields,
 * retention settings, custom fields and concentration levels. Each sub-object is built from the
 * adaptee on first read and cached in its field. The string, settings and custom field adapters
 * are registered with the base class notification hooks against their own property. Concentration
 * levels and custom field definitions both depend on the owning ComponentList, which supplies
 * their definitions.
 */
using System;
using System.Linq.Expressions;
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.Types.Collections;
using Brimerel.Torrerix.Sdk.Types;
using Brimerel.Torrerix.Sdk.Types.Collections;
using IComponent = Mivotor.Torrerix.Data.IComponent;
using ICustomFieldCollection = Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.ICustomFieldCollection;
using IConcentrationLevelCollection = Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.IConcentrationLevelCollection;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal class Component: NotificationAdapterItem<IComponent>, Interfaces.Data.IComponent, ISupportCustomFields
    {
        /// <summary>
        /// Source of the concentration level and custom field definitions. ConcentrationLevels and
        /// GetFieldDefinition dereference it without a null check, so a null list passed to the
        /// constructor only fails when one of those is first used.
        /// </summary>
        internal ComponentList ComponentList { get; private set; }

        public Component( ComponentList componentList, IComponent adaptee ) : base( adaptee )
        {
            ComponentList = componentList;
        }

        public Guid Id
        {
            get { return Adaptee.Id; }
        }

        private StringValue m_ChannelAdapter;
        public IStringValue Channel
        {
            get
            {
                // The adapter is created on the first read and then reused, so the notification
                // hook is registered once per property rather than on every access.
                if( m_ChannelAdapter == null )
                {
                    m_ChannelAdapter = new StringValue( Adaptee.Channel );
                    HookChildPropertyNotification( m_ChannelAdapter, () => Channel );
                }

                return m_ChannelAdapter;
            }
        }

        private StringValue m_CommentAdapter;
        public IStringValue Comment
        {
            get
            {
                if( m_CommentAdapter == null )
                {
                    m_CommentAdapter = new StringValue( Adaptee.Comment );
                    HookChildPropertyNotification( m_CommentAdapter, () => Comment );
                }

                return m_CommentAdapter;
            }
        }

        private StringValue m_NameAdapter;
        public IStringValue Name
        {
            get
            {
                if( m_NameAdapter == null )
                {
                    m_NameAdapter = new StringValue( Adaptee.Name );
                    HookChildPropertyNotification( m_NameAdapter, () => Name );
                }

                return m_NameAdapter;
            }
        }

        private IRetentionTimeSettings m_RetentionTimeSettingsAdapter;
        public IRetentionTimeSettings RetentionTimeSettings
        {
            get
            {
                if( m_RetentionTimeSettingsAdapter == null )
                {
                    // Unlike the string adapters, the settings adapter is given this component as
                    // well as the adaptee's Retention object.
                    m_RetentionTimeSettingsAdapter = new RetentionTimeSettings( this, Adaptee.Retention );
                    HookChildPropertyNotification( m_RetentionTimeSettingsAdapter, () => RetentionTimeSettings );
                }

                return m_RetentionTimeSettingsAdapter;
            }
        }

        private CustomFieldCollection m_CustomFieldCollectionAdapter;
        public ICustomFieldCollection CustomFields
        {
            get
            {
                if( m_CustomFieldCollectionAdapter == null )
                {
                    // Receives this component, whose ISupportCustomFields implementation below
                    // maps short names to definitions. A collection uses the list hook instead of
                    // the property hook.
                    m_CustomFieldCollectionAdapter = new CustomFieldCollection( this, Adaptee.CustomFieldValues );
                    HookChildListNotification( m_CustomFieldCollectionAdapter, () => CustomFields );
                }

                return m_CustomFieldCollectionAdapter;
            }
        }

        private ConcentrationLevelCollection m_ConcentrationLevelCollectionAdapter;
        public IConcentrationLevelCollection ConcentrationLevels
        {
            get
            {
                // Built from the list's definitions paired with this component's values, so two
                // components in the same list share definitions but not values.
                if( m_ConcentrationLevelCollectionAdapter == null )
                {
                    // Concentration levels are defined by the components list and custom fields by components, so those are the 2 needed items.
                    m_ConcentrationLevelCollectionAdapter = new ConcentrationLevelCollection( ComponentList.ConcentrationLevelDefinitions, Adaptee.ConcentrationValues );
                    // No need to hook notifications since concentrations are read only
                }
                return m_ConcentrationLevelCollectionAdapter;
            }
        }

        /// <summary>
        /// Explicit implementation, so it is reachable only through an ISupportCustomFields
        /// reference. An unknown short name returns null instead of letting the indexer throw.
        /// </summary>
        IFieldDefinition ISupportCustomFields.GetFieldDefinition( string shortName )
        {
            if( ComponentList.CustomFieldDefinitions.Contains( shortName ) )
                return ComponentList.CustomFieldDefinitions[shortName];

            return null;
        }
    }
}
